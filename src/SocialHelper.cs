/*
 * Sets up Google Play Games and the Facebook SDK when the scene loads and keeps the two sign-in
 * labels in step with login results. Start attempts a Play Games sign-in if none is active. The
 * static helpers report a score to a leaderboard or open the leaderboard screen through Unity's
 * Social API. A Facebook login saves a flag in PlayerPrefs and fetches the user's name and id into
 * static fields. ShareScore posts Game.score to the feed using those fields, or starts a login
 * instead when nobody is logged in.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine.UI;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialHelper : MonoBehaviour{

	public static string meName;
	public static string meId;
	
	public Text fbSignInText;
	public Text gpSignInText;
	
	private bool shareScore;

	void Awake()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		
		PlayGamesPlatform.InitializeInstance(config);
		
		PlayGamesPlatform.DebugLogEnabled = true;
		
		// Activate routes Unity's Social calls, used below, to Play Games.
		PlayGamesPlatform.Activate();
		
		// FB.Init runs once; later scene loads find the SDK initialized and skip it.
		if (!FB.IsInitialized){  FB.Init(OnInitComplete, OnHideUnity);}
		
		// The label follows the saved flag, not the live Facebook session.
		if(PlayerPrefs.GetInt("isFBLoggedIn", 0) == 1)
		{
			fbSignInText.text = "Sign out";
		}else
		{
			fbSignInText.text = "Sign in";
		}
	}

	void Start()
	{
		if(!Social.localUser.authenticated)
		{
			GPSignIn();
		}
	}

	public void GPSignIn()
	{
		Debug.Log("in GPSignIn");
		// The callback runs later; only a success changes the label.
		Social.localUser.Authenticate((bool success) => {
			if(success)
			{
				Debug.Log("!!!!!!!!!!!authentication successful");
				gpSignInText.text = "Sign out";
			}else
			{
				Debug.Log("!!!!!!!!!!authentication failed");
			}
		}); 
	}


	public static void SendScoreToLeaderboard(int score, string leaderboard)
	{
		Social.ReportScore(score, leaderboard , (bool success) =>{
			if(success)
			{
				Debug.Log("score sent to " + leaderboard);
			}else
			{
				Debug.Log("failed to send score");
			}
		})  ;
	}

	public static void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();

	}


	#region facebook
	public void FBSignIn()
	{
		FB.Login("public_profile,publish_actions",LoginCallback);
		Debug.Log("in FBSignIn");
	}

	public void OnInitComplete()
	{
		Debug.Log("FB.Init completed, is user logged in? " + FB.IsLoggedIn);
	}
	
	public void OnHideUnity(bool isGameShown)
	{
		Debug.Log("is game showing? " + isGameShown);
	}

	public void LoginCallback(FBResult result)
	{
		string message = string.Empty;
		
		// An error takes precedence over the login state; with no error but no session, the login
		// counts as cancelled.
		if(result.Error != null)
		{
			message = "Error Response:\t " + result.Error;
		}else if(!FB.IsLoggedIn)
		{
			message = "Login cancelled by player";
		}else
		{
			message = "Login successful!";
			
			fbSignInText.text = "Sign out";

			GetMeData();
			
			// Awake reads this flag on later loads to label the button.
			PlayerPrefs.SetInt("isFBLoggedIn", 1);
			
			
		}
		
		Debug.Log(message);
	}

	public void GetMeData()
	{
		Debug.Log("Try to get me data");
		
		// The reply arrives asynchronously, so meId and meName keep their previous values, null at
		// first, until it does.
		FB.API("/me?fields=picture,name,id", HttpMethod.GET, response =>{
			
			Debug.Log(response.Text);

			var N = JSON.Parse(response.Text);

			meId = N["id"];
			
			meName = N["name"];
			
			Debug.Log("USERID :" + meId);
			
		}, null); 
		
	}

	public void ShareScore()
	{
		if(!FB.IsLoggedIn)
		{
			// LoginCallback does not share, so sharing takes another click after the login
			// completes.
			FBSignIn();
		}
		else
		{
			string playerMessage = "https://play.google.com/store/apps/details?id=com.sybebex.JumperGame";

			Dictionary<string, string[]> dict = new Dictionary<string, string[]>();
			
			FacebookDelegate Callback = delegate(FBResult response) 
			{
				if(response.Error == null)
				{
					Debug.Log("response.Error null");
				}else
				{
					Debug.Log(false + response.Error);
				}
			};
			
			// Posts with meId as the target, a title built from meName, and the current Game.score
			// as the caption.
			FB.Feed(
				meId,
				playerMessage,
				"Jumper Ninja",
				meName+" got new score!",
				"score : " + Game.score,
				"https://lh3.googleusercontent.com/xY-V4bG6TguSBh1nRcsonEOjP8m89Iercc8PGRVhnqy3h76hrHMWK-UOc-axKAJG3_7p",
				"",
				"",
				"",
				"",
				dict, 
				Callback);
		}
		
		
	}

	#endregion
}
