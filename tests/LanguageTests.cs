using Xunit;

public class LanguageTests
{
	[Fact]
	public void HindiFixerPutsTheShortISignBeforeItsLetter()
	{
		// कि and लि: the sign U+093F comes after its consonant in the text and before it on screen.
		Assert.Equal("\u093F\u0915\u0924\u093E\u092C \u093F\u0932\u0916\u094B", LanguageManager.HindiFixer("\u0915\u093F\u0924\u093E\u092C \u0932\u093F\u0916\u094B"));
	}
}
