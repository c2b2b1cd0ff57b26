using Xunit;

public class LanguageTests
{
	[Fact]
	public void HindiFixerPutsTheShortISignBeforeItsLetter()
	{
		// कि, लि and नि at a word's end: the sign U+093F comes after its consonant in the text and before it on screen.
		Assert.Equal("\u093F\u0915\u0924\u093E\u092C \u093F\u0932\u0916\u094B \u0927\u094D\u0935\u093F\u0928", LanguageManager.HindiFixer("\u0915\u093F\u0924\u093E\u092C \u0932\u093F\u0916\u094B \u0927\u094D\u0935\u0928\u093F"));
	}
}
