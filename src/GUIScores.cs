/*
 * Shows a score screen with two tabs: a global list downloaded from a web script and a local top
 * ten kept in PlayerPrefs. Start copies the finished game's score and starts getScores. It also
 * loads the ten saved scores with their dates, and when a new game beats the lowest saved one it
 * inserts the score through sortScoreArrays and writes all twenty keys back. getScores turns the
 * downloaded text into three newline-joined columns plus the lowest global score, which OnGUI
 * compares with FinalScore to decide whether to offer a name box. The Post button runs postScore,
 * which checks the name with one request, sends the hashed score with a second and then reloads
 * the list, while Update and OnGUI share the scroll state and GUISettingss.scoresList picks the
 * tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class GUIScores:MonoBehaviour
{
	/// <summary>
	/// Appended to the name and score before hashing in postScore and postWinner; only the
	/// resulting hash goes into the query string.
	/// </summary>
	String secretKey = "YOUR_SECRET_KEY";
	string addScoreUrl = "http://www.mahjong-scores.example/MahJong/addscore.php?";
	
	string highscoreUrl = "http://www.mahjong-scores.example/MahJong/display.php";
	
	string addWinnerUrl = "http://www.mahjong-scores.example/MahJong/addwinner.php?";
	
	string validateUrl = "http://www.mahjong-scores.example/forum/validuser.php?";
	private string puntajes;

	/// <summary>
	/// Static, so it outlives this component; after a successful post the name box stays hidden,
	/// and nothing in this class resets it.
	/// </summary>
	[NonSerialized]
	public static bool posted=false;
	/// <summary>
	/// Set once Start has saved FinalScore, so a later Start with the same score does not insert it
	/// a second time.
	/// </summary>
	[NonSerialized]
	public static bool localPosted=false;

	Vector2 scrollViewVector = Vector2.zero;
	string [] lines = new string[]{""};
	string [] words = new string[]{""};
	/// <summary>
	/// Number of counted entries in the global list; it starts at 3 until a download replaces it,
	/// and both the scroll content height and the touch clamp are derived from it.
	/// </summary>
	int linecount = 3;

	public GUISkin skinleft;
	public GUISkin skinright;
	public GUISkin skinrest;
	string errormsg = "";
	string numberlist = "";
	string playerlist = "";
	string scorelist = "";
	[NonSerialized]
	public static int FinalScore = 0;
	/// <summary>
	/// Score on the last counted line of the global list; before any download the default 10 stands
	/// in, so a FinalScore above 10 already shows the name box.
	/// </summary>
	private int lastscore = 10;
	private int secondscore = 20;
	private string[] ScoresList = new string[]{LanguageManager.GetText("Global"), LanguageManager.GetText("Local")};
	private int toplist;
	/// <summary>
	/// View height of the global scroll area; OnGUI sets it each frame, and Update uses it to clamp
	/// touch scrolling.
	/// </summary>
	private int heightlist;
	private float textscroll;
	/// <summary>
	/// Parallel to dscores, with index 0 holding the lowest score and index 9 the highest; keys
	/// that are missing read as score 0 and an empty date.
	/// </summary>
	private List<int> pscores;
	private List<string> dscores;
	
	public void  Start ()
	{
		FinalScore = CreateTiles.score;
		
		StartCoroutine(getScores());
		
		errormsg = LanguageManager.GetText("ScoresInternetToPost");
		
		pscores = new List<int>();
		pscores.Add(PlayerPrefs.GetInt("MyScore0",0));
		pscores.Add(PlayerPrefs.GetInt("MyScore1",0));
		pscores.Add(PlayerPrefs.GetInt("MyScore2",0));
		pscores.Add(PlayerPrefs.GetInt("MyScore3",0));
		pscores.Add(PlayerPrefs.GetInt("MyScore4",0));
		pscores.Add(PlayerPrefs.GetInt("MyScore5",0));
		pscores.Add(PlayerPrefs.GetInt("MyScore6",0));
		pscores.Add(PlayerPrefs.GetInt("MyScore7",0));
		pscores.Add(PlayerPrefs.GetInt("MyScore8",0));
		pscores.Add(PlayerPrefs.GetInt("MyScore9",0));
		
		dscores = new List<string>();
		dscores.Add(PlayerPrefs.GetString("DateScore0",""));
		dscores.Add(PlayerPrefs.GetString("DateScore1",""));
		dscores.Add(PlayerPrefs.GetString("DateScore2",""));
		dscores.Add(PlayerPrefs.GetString("DateScore3",""));
		dscores.Add(PlayerPrefs.GetString("DateScore4",""));
		dscores.Add(PlayerPrefs.GetString("DateScore5",""));
		dscores.Add(PlayerPrefs.GetString("DateScore6",""));
		dscores.Add(PlayerPrefs.GetString("DateScore7",""));
		dscores.Add(PlayerPrefs.GetString("DateScore8",""));
		dscores.Add(PlayerPrefs.GetString("DateScore9",""));
		
		// Only a score above the lowest saved one gets in: it overwrites slot 0 with today's short
		// date and is then moved up to its place.
		if(FinalScore>pscores[0] && GUISettingss.startNewGame && !localPosted)
		{
			pscores[0]=FinalScore;
			String dscore=DateTime.Now.ToShortDateString();
			dscores[0]=dscore;
			// Sort array with sscores as index
			sortScoreArrays(pscores, dscores);
			// Save player prefs
			PlayerPrefs.SetInt("MyScore0",pscores[0]);
			PlayerPrefs.SetInt("MyScore1",pscores[1]);
			PlayerPrefs.SetInt("MyScore2",pscores[2]);
			PlayerPrefs.SetInt("MyScore3",pscores[3]);
			PlayerPrefs.SetInt("MyScore4",pscores[4]);
			PlayerPrefs.SetInt("MyScore5",pscores[5]);
			PlayerPrefs.SetInt("MyScore6",pscores[6]);
			PlayerPrefs.SetInt("MyScore7",pscores[7]);
			PlayerPrefs.SetInt("MyScore8",pscores[8]);
			PlayerPrefs.SetInt("MyScore9",pscores[9]);
			PlayerPrefs.SetString("DateScore0",dscores[0]);
			PlayerPrefs.SetString("DateScore1",dscores[1]);
			PlayerPrefs.SetString("DateScore2",dscores[2]);
			PlayerPrefs.SetString("DateScore3",dscores[3]);
			PlayerPrefs.SetString("DateScore4",dscores[4]);
			PlayerPrefs.SetString("DateScore5",dscores[5]);
			PlayerPrefs.SetString("DateScore6",dscores[6]);
			PlayerPrefs.SetString("DateScore7",dscores[7]);
			PlayerPrefs.SetString("DateScore8",dscores[8]);
			PlayerPrefs.SetString("DateScore9",dscores[9]);
			PlayerPrefs.Save();
			// Keeps this score from being inserted again when the screen is opened a second time
			// in the same session.
			localPosted=true;
		}
	}
		
	/// <summary>
	/// Walks from the top index down and swaps any entry smaller than slot 0 into slot 0, carrying
	/// its date along; for a list ascending apart from slot 0, the new value moves up one place per
	/// swap. Example: [55,20,30,40,50,60,…] swaps at i=4,3,2,1 and becomes [20,30,40,50,55,60,…].
	/// </summary>
	public void sortScoreArrays(List<int> pscores, List<string> dscores){
		for(int i=pscores.Count-1;i>0;i--){
			if(pscores[i]<pscores[0]){
				int temp=pscores[i];
				pscores[i]=pscores[0];
				pscores[0]=temp;
				string tempd=dscores[i];
				dscores[i]=dscores[0];
				dscores[0]=tempd;
			}
		}
	}
	
	public IEnumerator  postScore (int score){
        //This connects to a server side php script that will add the name and score.
        // Supply it with a string representing the players name and the players score.
	
		WWWForm form=new WWWForm();
		// First request posts only the name, so the server's reply decides whether the score is
		// sent at all.
		form.AddField("forum_user",(GUISettingss.username));

		WWW valid=new WWW(validateUrl,form);
		yield return valid;
			
		// Only the reply text EXISTS, with no network error, goes on to the score request.
		if(string.IsNullOrEmpty(valid.error) && valid.text=="EXISTS"){
			WWW hs_post;
			// The hash covers the name, the score and the key in that order, and the escaped name
			// and plain score are sent beside it.
			string hash = Md5.Md5Sum(GUISettingss.username + score + secretKey);
			string highscore_url = addScoreUrl + "name=" +WWW.EscapeURL(GUISettingss.username)+ "&score="+ score + "&hash=" + hash;
			
			// Post the URL to the site and create a download object to get the result.
			hs_post = new WWW(highscore_url);
				
			yield return hs_post; // Wait until the download is done
			if(!string.IsNullOrEmpty(hs_post.error))
			{
				errormsg = LanguageManager.GetText("ScoresInternetToPost");
			}
			else
			{
				posted = true;
				PlayerPrefs.SetString("Username", GUISettingss.username);
				// Pause one second before reloading, so the refreshed list is fetched after the
				// post request has completed.
				yield return new WaitForSeconds(1);
				StartCoroutine(getScores());
			}
		}
		else{ 
			// A network error shows the connection message, and a CLEAR reply shows the
			// registration prompt instead; any other reply leaves errormsg as it was.
			if(!string.IsNullOrEmpty(valid.error))
			{
				errormsg = LanguageManager.GetText("ScoresInternetToPost");
			}
			if(valid.text=="CLEAR")
			errormsg = LanguageManager.GetText("ScoresRegister");
		}
	}
		
	/// <summary>
	/// Same hashing as postScore, but the email is not part of the hash and the server's reply is
	/// never read.
	/// </summary>
	public IEnumerator  postWinner (String email, String name, int score){
        // Supply it with a string representing the email of the winner.
	
		string hash = Md5.Md5Sum(name + score.ToString() + secretKey);
				
		string winscore_url = addWinnerUrl + "email="+ WWW.EscapeURL(email) + "&name=" +WWW.EscapeURL(name)+ "&score="+ score + "&hash=" + hash;
			
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(winscore_url);
				
		yield return hs_post; // Wait until the download is done
	}

	public IEnumerator getScores(){
		WWW hs_get;
		// Shown until the download ends; it is cleared only when the reply has more than one line.
		errormsg = LanguageManager.GetText("Loading Scores");
		hs_get = new WWW(highscoreUrl);
		yield return hs_get;
		
		if(!string.IsNullOrEmpty(hs_get.error)){
			errormsg = LanguageManager.GetText("ScoresInternetToGet");
		}
		else{
		//Get text here!
			puntajes=hs_get.text;
	        lines = (puntajes.Split(new Char[] {'\n'}));
			// The last piece after the final newline is not counted, so "1 Ann 900\n2 Bob 800\n"
			// gives linecount 2.
			linecount = lines.Length-1;
			
			// get the LAST score in the list to compare used for GUIScore
			if(linecount>0){
				// The last word of the last counted line is parsed as the lowest score; for the
				// example above, lastscore becomes 800.
				words = lines[linecount-1].Split(new Char[] {' '});
				int i=words.Length-1;
				lastscore = int.Parse(words[i]);
			}
			
			// get the SECOND score in the list to compare used for GUIScore
			if(lines.Length>9)
			secondscore =int.Parse(lines[9].Split(new Char[] {' '})[lines[9].Split(new Char[] {' '}).Length -1]);
			
			if(lines.Length>1){
				errormsg ="";
				numberlist = "";
				playerlist = "";
				scorelist = "";
				// Each line is read as rank, then name, then score, with the name being everything
				// between the first and last words.
				for (int j=0; j<lines.Length -1; j++) {
					words = lines[j].Split(new Char[] {' '});
					
					numberlist =numberlist+"\n\n"+words[0];
					// For "3 Bob 1200" this takes 5 characters from index 1, giving " Bob ", and
					// the next line drops the trailing space to leave " Bob".
					playerlist =playerlist+"\n\n"+lines[j].Substring(words[0].Length,lines[j].Length-(words[words.Length-1].Length+words[0].Length));
					playerlist =playerlist.Substring(0,playerlist.Length-1);
					// The n0 format inserts group separators according to the current culture, so
					// 1200 may show as 1,200.
					scorelist =scorelist+"\n\n"+string.Format("{0:n0}",int.Parse(words[words.Length-1]));
				}
				// Every entry was prefixed with two newlines, so dropping one character leaves
				// each column starting with a single newline and keeps the three columns
				// row-aligned.
				numberlist = numberlist.Substring(1);
				playerlist = playerlist.Substring(1);
				scorelist = scorelist.Substring(1);
			}	
		}
	}
	
	public void Update ()
	{	// Mobile phones move sroll window with touch
		if(PlayIntroSound.mobile){
			foreach (var touch in Input.touches) {
				if(touch.phase==TouchPhase.Moved){
					// The maximum scroll is the content height (40*linecount+10) minus the view
					// height; for 100 entries and heightlist 463 that is 3547.
					textscroll = textscroll + touch.deltaPosition.y;
					if(textscroll>(40*linecount)+10-heightlist) textscroll = (40*linecount)+10-heightlist;
					if(textscroll<0) textscroll = 0;
				}
			}
			scrollViewVector.y = textscroll;
		}
	}
	
  	public void OnGUI ()
  	{
		// SELECTION LANGUAGES required for OnGUI to get refreshed when selecting a new Language
		ScoresList = new string[]{LanguageManager.GetText("Global"), LanguageManager.GetText("Local")};

		// scale GUI for vertical screen
		float wiX = Screen.width;
		float heY = Screen.height;
		if(Screen.width<GUISettingss.widthLimit || PlayIntroSound.mobile){
			// Scales all controls by Screen.width/widthLimit and switches to logical coordinates;
			// for example, a 540×960 screen with a widthLimit of 1080 gives a scale of 0.5, wiX
			// 1080 and heY 1920.
			GUI.matrix = Matrix4x4.TRS (new Vector3 (0,0, 0), Quaternion.AngleAxis (0.0f, new Vector3 (0,1, 0)), new Vector3 (1.0f*Screen.width/GUISettingss.widthLimit, 1.0f*Screen.width/GUISettingss.widthLimit, 1));
			wiX = GUISettingss.widthLimit;
			heY = GUISettingss.widthLimit*Screen.height/Screen.width;
		}
		
		GUI.skin=skinrest;
		GUI.skin.label.fontSize=20;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
			
		if(GUISettingss.scoresList==0){
			// Same test as the name-box block below, so the headings leave room for it whenever it
			// is shown.
			if(!posted && FinalScore>0 && FinalScore>lastscore && lastscore>0 && GUISettingss.startNewGame){
				// gui for arabic
				if(GUIAbout.unlocked || GUIAbout.koins>0) {
				// When loadedLang is 10, the number is written before the label text instead of
				// after it.
				if(LanguageManager.loadedLang!=10)
					GUI.Label (new Rect(wiX/2-200,heY/2-260,400,40),LanguageManager.GetText("Your Score")+" "+FinalScore);
				else
					GUI.Label (new Rect(wiX/2-200,heY/2-260,400,40),FinalScore+" "+LanguageManager.GetText("Your Score"));
				} else {
				if(LanguageManager.loadedLang!=10)
					GUI.Label (new Rect(wiX/2-200,heY/2-290,400,40),LanguageManager.GetText("Your Score")+" "+FinalScore);
				else
					GUI.Label (new Rect(wiX/2-200,heY/2-290,400,40),FinalScore+" "+LanguageManager.GetText("Your Score"));
				// Without unlocked or koins the name box is not drawn, so the list heading takes
				// its usual place.
				GUI.Label (new Rect(wiX/2-200,heY/2-260,400,40),LanguageManager.GetText("Top100Scores"));
				}
			}
			
			else{
			if(LanguageManager.loadedLang!=10)
				GUI.Label (new Rect(wiX/2-200,heY/2-290,400,40),LanguageManager.GetText("Your Score")+" "+FinalScore);
			else
				GUI.Label (new Rect(wiX/2-200,heY/2-290,400,40),FinalScore+" "+LanguageManager.GetText("Your Score"));			
			GUI.Label (new Rect(wiX/2-200,heY/2-260,400,40),LanguageManager.GetText("Top100Scores"));
			}
		}
		else {
			if(LanguageManager.loadedLang!=10)
				GUI.Label (new Rect(wiX/2-200,heY/2-290,400,40),LanguageManager.GetText("Your Score")+" "+FinalScore);
			else
				GUI.Label (new Rect(wiX/2-200,heY/2-290,400,40),FinalScore+" "+LanguageManager.GetText("Your Score"));			
			GUI.Label (new Rect(wiX/2-200,heY/2-180,400,40),LanguageManager.GetText("Top10Scores"));
		}
		
		// A single status line at the bottom shared by loading, network and registration messages.
		GUI.Label (new Rect(wiX/2-400,heY-120,800,60),errormsg);
		
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		if(!posted && FinalScore>0 && FinalScore>lastscore && lastscore>0 && GUISettingss.startNewGame){
           	if(GUIAbout.unlocked || GUIAbout.koins>0) {
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.skin.verticalScrollbarThumb.fixedHeight = 40;
				GUI.Label (new Rect(wiX/2-440,heY/2-200,880,60),LanguageManager.GetText("ScoresEnterName"));
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
				GUISettingss.username = GUI.TextField(new Rect (wiX/2-260, heY/2-160, 260, 60),GUISettingss.username);
				// Truncated every frame, so the name can never exceed 25 characters.
				if(GUISettingss.username.Length>25) GUISettingss.username = GUISettingss.username.Substring(0,25);
	           	if (GUI.Button (new Rect (wiX/2+10,heY/2-160,120,60),LanguageManager.GetText("Post"))) {
	               	// The "Username" text and an empty name are both ignored, so clicking Post
	               	// does nothing.
	               	if(GUISettingss.username!="Username" && GUISettingss.username!="")
					StartCoroutine(postScore(FinalScore));
	           	}
				if (GUI.Button (new Rect (wiX/2+140,heY/2-160,120,60),LanguageManager.GetText("Register")))
					Application.OpenURL("http://www.mahjong-scores.example/Forums/register.html");
				
				// The list starts lower and is shorter here, making room for the prompt, the text
				// field and the buttons above it.
				toplist=140-60;
				heightlist=300;
			} else {
				toplist=220;
				heightlist=463;
				GUI.skin.verticalScrollbarThumb.fixedHeight = 0;
			}
		} else {
			toplist=220;
			heightlist=463;
			GUI.skin.verticalScrollbarThumb.fixedHeight = 0;
		}
			
		GUI.skin.label.fontSize=16;
		
		if(GUISettingss.scoresList==0){		
			// Content is 40 pixels per entry plus 10, while the labels are 47 per entry tall, so
			// the text can run past the scrollable area.
			scrollViewVector = GUI.BeginScrollView (new Rect(wiX/2-200 ,heY/2-toplist ,480 ,heightlist),scrollViewVector, new Rect (0,0,400,40*linecount+10));
			GUI.Label (new Rect (0,0,400,47*linecount),numberlist);
			GUI.Label (new Rect (40,0,260,47*linecount),playerlist);
			// Scores share the rank column's rectangle but are right-aligned, so they sit at its
			// far edge.
			GUI.skin.label.alignment = TextAnchor.UpperRight;
			GUI.Label (new Rect (0,0,398,47*linecount),scorelist);
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.EndScrollView();  
		}
		else{
		
			string spaces="                 ";
			int y=220+160-20;
			// Entries are drawn from index 9 down, so rank 1 is the highest score, and zero slots
			// are skipped. The padding is 14 minus twice the digit count: a 4-digit score gets 6
			// spaces.
			if(pscores[9]!=0)
			GUI.Label(new Rect(wiX/2-109,heY/2-480+y,400,40),"1.        "+dscores[9]+"        "+spaces.Substring(1,14-((pscores[9].ToString().Length)*2))+pscores[9]);
			if(pscores[8]!=0)
			GUI.Label(new Rect(wiX/2-109,heY/2-450+y,400,40),"2.        "+dscores[8]+"        "+spaces.Substring(1,14-((pscores[8].ToString().Length)*2))+pscores[8]);
			if(pscores[7]!=0)
			GUI.Label(new Rect(wiX/2-109,heY/2-420+y,400,40),"3.        "+dscores[7]+"        "+spaces.Substring(1,14-((pscores[7].ToString().Length)*2))+pscores[7]);
			if(pscores[6]!=0)
			GUI.Label(new Rect(wiX/2-109,heY/2-390+y,400,40),"4.        "+dscores[6]+"        "+spaces.Substring(1,14-((pscores[6].ToString().Length)*2))+pscores[6]);
			if(pscores[5]!=0)
			GUI.Label(new Rect(wiX/2-109,heY/2-360+y,400,40),"5.        "+dscores[5]+"        "+spaces.Substring(1,14-((pscores[5].ToString().Length)*2))+pscores[5]);
			if(pscores[4]!=0)
			GUI.Label(new Rect(wiX/2-109,heY/2-330+y,400,40),"6.        "+dscores[4]+"        "+spaces.Substring(1,14-((pscores[4].ToString().Length)*2))+pscores[4]);
			if(pscores[3]!=0)
			GUI.Label(new Rect(wiX/2-109,heY/2-300+y,400,40),"7.        "+dscores[3]+"        "+spaces.Substring(1,14-((pscores[3].ToString().Length)*2))+pscores[3]);
			if(pscores[2]!=0)
			GUI.Label(new Rect(wiX/2-109,heY/2-270+y,400,40),"8.        "+dscores[2]+"        "+spaces.Substring(1,14-((pscores[2].ToString().Length)*2))+pscores[2]);
			if(pscores[1]!=0)
			GUI.Label(new Rect(wiX/2-109,heY/2-240+y,400,40),"9.        "+dscores[1]+"        "+spaces.Substring(1,14-((pscores[1].ToString().Length)*2))+pscores[1]);
			// The rank label "10." is one character longer, so one less space of padding is used.
			if(pscores[0]!=0)
			GUI.Label(new Rect(wiX/2-109,heY/2-210+y,400,40),"10.       "+dscores[0]+"        "+spaces.Substring(1,13-((pscores[0].ToString().Length)*2))+pscores[0]);
		}
		
		GUI.skin=skinleft;
		// Each grid holds a single button: an unclicked grid returns its input unchanged, and a
		// click returns 0. The left grid therefore sets 0 when pressed, and the right grid
		// receives scoresList-1 and adds 1 back, so pressing it gives 1 and otherwise leaves 0 or
		// 1 as it was.
		GUISettingss.scoresList = GUI.SelectionGrid(new Rect(wiX/2-120, heY-60, 120, 60), (GUISettingss.scoresList), new string[]{ScoresList[0]},1);
		GUI.skin=skinright;
		GUISettingss.scoresList = 1+GUI.SelectionGrid(new Rect(wiX/2, heY-60, 120 , 60), GUISettingss.scoresList-1, new string[]{ScoresList[1]},1);
		GUI.skin.label.fontSize=16;
	}
}
