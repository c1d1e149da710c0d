using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System;
#pragma warning disable 219

/// <summary>
/// Google Play login and leaderboard. Kept across scene loads and never retried on Results.
/// </summary>
public class gamecenter : MonoBehaviour {

	public profiler profile;
	private ILeaderboard LB;
	static Action<bool> lg;
	private bool LoggedIn;
	private ISocialPlatform platform;
	private ILocalUser user;

	public TextMesh SocialFeedback;
	private string gpgLoginFail;
	public string GPGLoginFail {
		get { return gpgLoginFail; }
		set { gpgLoginFail = value; }
	}

	private TextMesh[] objects;
	
	private byte tries;
	private static bool created;
	
	void Start(){
		// created is shared by every copy, so only the first one is kept.
		if(!created){
			DontDestroyOnLoad(this);
			created = true;
		}else{
			Destroy(gameObject);
		}

		if(Application.loadedLevelName != "Results"){
			if(LoggedIn == false)
				Connect();
		}
	}

	public void FindObject(){
		if(Application.loadedLevelName == "Results"){
			objects = FindObjectsOfType<TextMesh>();
			foreach(TextMesh o in objects){
				if(o.name.StartsWith ("post")){
					SocialFeedback = o;
				}
			}
		}
	}

	public void Connect(){
		//this section sets the bestscore to zero on all devices that
		//previously used Gamecenter as storage medium for highscore.
		//it will run once, and then reset the flag so it doesn't run anymore.
		if(profile.ScoreCleared != "true"){
			Debug.Log ("Clearing score");
			profile.BestScore = 0L;
			profile.ScoreCleared = "true";
			profile.SaveData ();
		}
		if(LoggedIn == false){
			//run intialize for google play
			GooglePlayGames.PlayGamesPlatform.Activate();

			// Counts the try before the callback returns.
			tries++;
			Social.localUser.Authenticate((bool success) => {
				if(success){
					LoggedIn = true;
				}else{
					LoggedIn = false;
					if(Application.loadedLevelName == "Results"){
						SocialFeedback.text = GPGLoginFail;
					}
					// Only the first failed login starts retries.
					if (tries == 1 && Application.loadedLevelName != "Results"){
						StartCoroutine ("TryToConnect");
					}
				}
			});
		}
	}

	void ProcessAuthentication (bool success) {
		Debug.Log ("GC " + success);
		if(success){
			LoggedIn = true;
			LB = Social.CreateLeaderboard();
			LB.id = "YOUR_LEADERBOARD_ID";
			LB.LoadScores(result => {
				foreach(IScore score in LB.scores){
					if(score.userID == Social.localUser.id){
						Debug.Log ("GPG score " + score.value);
						// Keeps the higher of the local score and the online score.
						if(score.value > profile.BestScore){
							profile.BestScore = (int)score.value;
						}else{
							UpdateScore(profile.BestScore);
						}
					}
				}
			});
			
		}else{
			LoggedIn = false;
			if(Application.loadedLevelName == "Results"){
				SocialFeedback.text = "Gamecenter login failed";
			}
			if (tries == 0 && Application.loadedLevelName != "Results"){
				StartCoroutine ("TryToConnect");
			}
		}
	}
	public bool IsLoggedIn(){
		return LoggedIn;
	}
	
	public void GetScore(){
	}

	public void ShowLeaderboard(){
		if(LoggedIn){
			Social.ShowLeaderboardUI();
		}else{
			Social.localUser.Authenticate(ProcessAuthentication);
		}
	}

	public void UpdateScore(long score){
		Debug.Log ("updating score");
		if(LoggedIn){
			Social.ReportScore(score, "YOUR_LEADERBOARD_ID", success => {
				Debug.Log("Report Score " + success);
			});
		}
	}

	IEnumerator TryToConnect(){
		// Logs in again every 5 s until logged in or five tries are made.
		while (tries <=4 && !LoggedIn){
			yield return new WaitForSeconds(5f);
			if(!LoggedIn){
				Connect();
			}
		}
	}
}
