/*
 * Xunit tests of the menu scene, driven through the inherited Run helpers. Text commands such as
 * "call CharacterKeeper SelectCharacter w1" or "slider Sound 2" are passed to Do. The tests then
 * check PlayerPrefs, panel visibility through Shown, button state and counts from Logged. One test
 * runs Host.Start again to see stored settings come back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Run
{
	/// <summary>
	/// Looks up a character's button by object name, such as w1 or w4.
	/// </summary>
	private static Button Character(string name)
	{
		return Get<Button>(name);
	}

	[Fact]
	public void BuyingACharacterPaysItsPriceAndDimsTheOthers()
	{
		// 150 buys w1 for 100, leaving 50. The chosen w1 hides its Bonus100 child and gets
		// SpriteSwap. Unbought w2 keeps that child, has no transition and stores 0.5 under
		// "colorw2". w4 is dimmed to half alpha.
		PlayerPrefs.SetInt("bonus", 150);
		Do("call CharacterKeeper SelectCharacter w1");
		Assert.Equal(50, PlayerPrefs.GetInt("bonus"));
		Assert.Equal("w1", PlayerPrefs.GetString("chosenName"));
		Assert.Equal(0.5f, Character("w4").image.color.a);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("colorw2"));
		Assert.False(Character("w1").transform.FindChild("Bonus100").gameObject.activeSelf);
		Assert.True(Character("w2").transform.FindChild("Bonus100").gameObject.activeSelf);
		Assert.Equal(Selectable.Transition.None, Character("w2").transition);
		Assert.Equal(Selectable.Transition.SpriteSwap, Character("w1").transition);
	}

	[Fact]
	public void AnUnlockedCharacterIsFreeAndTooLittleBonusChangesNothing()
	{
		PlayerPrefs.SetInt("bonus", 150);
		// Reselecting w1 after w4 is free, so 50 remains. w2 can't be bought with 50, so the
		// bonus, the chosen name and w2's stored value stay unchanged, and w1 stays fully opaque.
		Do("call CharacterKeeper SelectCharacter w1", "call CharacterKeeper SelectCharacter w4", "call CharacterKeeper SelectCharacter w1");
		Assert.Equal(50, PlayerPrefs.GetInt("bonus"));
		Do("call CharacterKeeper SelectCharacter w2");
		Assert.Equal(50, PlayerPrefs.GetInt("bonus"));
		Assert.Equal("w1", PlayerPrefs.GetString("chosenName"));
		Assert.Equal(0, PlayerPrefs.GetInt("w2"));
		Assert.Equal(1f, Character("w1").image.color.a);
	}

	[Fact]
	public void StartWarnsUntilACharacterIsChosenThenLoadsTheGame()
	{
		// With no character chosen, StartGame shows the warning and blocking panels and makes the
		// buttons non-interactive until the warning is closed. Once w4 is chosen, "Game" loads
		// between 0.9 and 1.1 s after StartGame.
		Do("call CharacterKeeper StartGame", "wait 1.1");
		Assert.True(Shown("Warning Panel"));
		Assert.True(Shown("Blocking Panel"));
		Assert.False(Character("w4").interactable);
		Do("call GUIController CloseWarningPanel");
		Assert.False(Shown("Warning Panel"));
		Assert.True(Character("w4").interactable);
		Do("call CharacterKeeper SelectCharacter w4", "call CharacterKeeper StartGame", "wait 0.9");
		Assert.Equal("Menu", Application.loadedLevelName);
		Do("wait 0.2");
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsSetTheVolumeAndModeAndKeepThem()
	{
		Do("call GUIController SettingsClicked");
		Assert.True(Shown("Settings Panel"));
		// The mode moves to 1 and back to 0, so it ends in day. Sound slider 2 becomes volume 0.5
		// and is stored as 0.5.
		Do("slider Sound 2", "slider Mode 1", "slider Mode 0", "call GUIController CloseSettingsPanel");
		Assert.False(Shown("Settings Panel"));
		Assert.All(Object.FindObjectOfType<GUIController>().sounds, s => Assert.Equal(0.5f, s.volume));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("soundLevel"));
		// modeSlider is read with a default of 1, so a missing key fails the check against 0.
		Assert.Equal(0f, PlayerPrefs.GetFloat("modeSlider", 1));
		Assert.Equal(Game.GameMode.day, Game.mode);
		// After Start runs again, the sliders read back 2 and 0, their stored positions.
		Host.Start();
		Assert.Equal(2f, Get<Slider>("Sound Slider").value);
		Assert.Equal(0f, Get<Slider>("Mode Slider").value);
	}

	[Fact]
	public void SocialPanelShowsTheStoredFacebookState()
	{
		Do("call GUIController SocialClicked");
		Assert.True(Shown("Social Panel"));
		Assert.Equal("Sign in", Get<Text>("FB Sign In").text);
		// The FB label follows isFBLoggedIn each time the panel opens, so setting it to 1 and
		// reopening shows "Sign out".
		PlayerPrefs.SetInt("isFBLoggedIn", 1);
		Do("call GUIController CloseSocialPanel", "call GUIController SocialClicked");
		Assert.Equal("Sign out", Get<Text>("FB Sign In").text);
		Do("call GUIController CloseSocialPanel");
		Assert.False(Shown("Social Panel"));
	}

	[Fact]
	public void PlayGamesSignsInAtStartAndTheButtonToggles()
	{
		// Play Games is already signed in when the test begins; each GPSignIn call flips both the
		// authentication and the label.
		Assert.True(Social.localUser.authenticated);
		Assert.Equal("Sign out", Get<Text>("GP Sign In").text);
		Do("call GUIController GPSignIn");
		Assert.False(Social.localUser.authenticated);
		Assert.Equal("Sign in", Get<Text>("GP Sign In").text);
		Do("call GUIController GPSignIn");
		Assert.True(Social.localUser.authenticated);
		Assert.Equal("Sign out", Get<Text>("GP Sign In").text);
	}

	[Fact]
	public void ScoresReachTheLeaderboardOnlyWhileSignedIn()
	{
		// While signed in, a score of 5 reaches "top" and is shown. After signing out, sending 9
		// fails and the board still shows 5.
		Do("call SocialHelper SendScoreToLeaderboard 5 top", "call GUIController LeaderboardsClicked");
		Assert.Equal(1, Logged("score sent to top"));
		Assert.Equal(1, Logged("leaderboard: top 5"));
		Do("call GUIController GPSignIn", "call SocialHelper SendScoreToLeaderboard 9 top", "call SocialHelper ShowLeaderboard");
		Assert.Equal(1, Logged("failed to send score"));
		Assert.Equal(2, Logged("leaderboard: top 5"));
	}

	[Fact]
	public void FacebookSignInFetchesTheProfileAndSignOutClearsIt()
	{
		// Signing in stores isFBLoggedIn 1 and fills SocialHelper's name and id; a second call
		// signs out and stores 0.
		Do("call GUIController FBSignIn");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("Sign out", Get<Text>("FB Sign In").text);
		Assert.Equal(1, PlayerPrefs.GetInt("isFBLoggedIn"));
		Assert.Equal("Test Player", SocialHelper.meName);
		Assert.Equal("100000000000001", SocialHelper.meId);
		Do("call GUIController FBSignIn");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("Sign in", Get<Text>("FB Sign In").text);
		Assert.Equal(0, PlayerPrefs.GetInt("isFBLoggedIn"));
	}

	[Fact]
	public void TheBonusTotalIsShown()
	{
		PlayerPrefs.SetInt("bonus", 7);
		// The total is checked only after "wait 0", so the scene gets to update the Bonus text
		// first.
		Do("wait 0");
		Assert.Equal("7", Get<Text>("Bonus").text);
	}

	[Fact]
	public void TheBackKeyQuits()
	{
		// The escape key must lead to Engine.quit being set.
		Do("escape");
		Assert.True(Engine.quit);
	}
}
