/*
 * Xunit tests that play a game run and check its rules. Each test starts a run through the
 * inherited StartRun. It then drives the run with text commands passed to Do, such as "tap",
 * "catch", "wait 1.5" and "call Game RestartClicked", or steps frames directly through
 * Host.Frames. Finally it asserts on game statics such as Game.gameState, Game.level and
 * Rope.camDistanceToTransfer, on scene objects fetched with Get or GameObject.Find, on
 * PlayerPrefs, and on counts from Logged. Several tests place the camera by hand and then issue
 * "wait 0" before asserting. FirstBonus is shared setup for the three bonus tests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Run
{
	/// <summary>
	/// Each access searches the active objects by name again, so nothing is cached from one test to
	/// the next.
	/// </summary>
	private static Transform Camera
	{
		get { return GameObject.Find("Main Camera").transform; }
	}

	/// <summary>
	/// The sprite name is compared with strings such as "w4 jump" and "w4 hold" to tell the
	/// character's pose.
	/// </summary>
	private static string Sprite
	{
		get { return Player.spriteRenderer.sprite.name; }
	}

	/// <summary>
	/// Starts a run with the camera held still, until the first bonus is placed.
	/// </summary>
	private static Transform FirstBonus()
	{
		StartRun();
		Get<CameraController>("Main Camera").enabled = false;
		Do("wait 15.5");
		// If no active object is named "Bonus" yet, Find returns null and reading .transform
		// throws, failing the calling test.
		return GameObject.Find("Bonus").transform;
	}

	[Fact]
	public void ARunSpawnsTheChosenCharacterWithTheStoredSoundAndMode()
	{
		// 100 is exactly what w1 costs (the menu tests see 150 fall to 50), so the selection below
		// succeeds.
		PlayerPrefs.SetInt("bonus", 100);
		Do("slider Sound 2", "slider Mode 0", "call CharacterKeeper SelectCharacter w1");
		// Night is forced after the mode slider was set to 0, so the day mode asserted below must
		// come from the stored slider, not from this field.
		Game.mode = Game.GameMode.night;
		StartRun("w1");
		Assert.Equal("w1", Player.tag);
		Assert.Equal(Game.GameState.inGame, Game.gameState);
		Assert.Equal(Game.GameMode.day, Game.mode);
		// Sound slider 2 gives volume 0.5, as the menu tests also show; the first source found is
		// expected at half that, 0.25.
		AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
		Assert.Equal(0.25f, sources[0].volume);
		Assert.All(sources.Skip(1), s => Assert.Equal(0.5f, s.volume));
	}

	[Fact]
	public void TheLevelRisesWithPlayTimeAndMovedRopesFollowIt()
	{
		StartRun();
		Rope rope = Get<Rope>("Rope 1");
		// Each tuple holds gameTime, the expected level, camDistanceToTransfer, the bounds of
		// ropeTransferDistance and the length of segment 12 after a transfer. For example, 39.9 s
		// is still easy and 40 s is medium, so the cases pin the 40, 80 and 120 s boundaries.
		var levels = new[] { (39.9f, Game.GameLevel.easy, 13f, 9f, 10f, 0.6f), (40f, Game.GameLevel.medium, 13f, 9f, 10.5f, 0.55f),
			(80f, Game.GameLevel.hard, 15f, 9.5f, 11f, 0.5f), (120f, Game.GameLevel.veryHard, 15f, 10f, 12f, 0.45f) };
		foreach ((float time, Game.GameLevel level, float behind, float near, float far, float lowerLength) in levels)
		{
			Game.gameTime = time;
			// The game reacts to the new gameTime during this wait, before the statics are read.
			Do("wait 0");
			Assert.Equal(level, Game.level);
			Assert.Equal(behind, Rope.camDistanceToTransfer);
			Assert.InRange(EnvironmentStuff.ropeTransferDistance, near, far);
			// Transferring the same rope at each level shows its lowest segment shrinking from 0.6
			// to 0.45 as the level rises.
			UnityEngine.Object.FindObjectOfType<EnvironmentStuff>().TransferRope(rope);
			Assert.Equal(lowerLength, rope.ropeSegments[12].length);
		}
	}

	[Fact]
	public void RopesHangSwingAndSwingHarderWhileTouched()
	{
		// Mode 0 is day, which is why the materials below are the "rope day" ones.
		Do("slider Mode 0");
		StartRun();
		Rope rope = Get<Rope>("Rope");
		RopeSegment top = rope.ropeSegments[0], bottom = rope.ropeSegments[12];
		Assert.InRange(top.length, 0.321f, 0.512f);
		Assert.Equal(0.45f, rope.ropeSegments[6].length);
		Assert.Equal(0.6f, bottom.length);
		Assert.Equal(5f, bottom.amplitude);
		// The bottom image sits at half of the 0.6 segment length (−0.3), the collider is the full
		// 0.6 tall, and the end point's local y is a whole length down (−0.6).
		Assert.Equal(-0.3f, bottom.ropeImage.localPosition.y, 3);
		Assert.Equal(0.6f, bottom.GetComponent<BoxCollider2D>().size.y);
		Assert.Equal(-0.6f, rope.endPoint.localPosition.y, 3);
		Assert.Equal("rope day 0", top.ropeImage.GetComponent<Renderer>().material.name);
		Assert.Equal("rope day 4", bottom.ropeImage.GetComponent<Renderer>().material.name);
		// A tenth of a second must turn the top segment by more than 0.1 degrees, so the rope
		// swings without being touched.
		Quaternion swing = top.transform.localRotation;
		Do("wait 0.1");
		Assert.True(Quaternion.Angle(swing, top.transform.localRotation) > 0.1f);

		// Peaks are tracked frame by frame over three seconds at 60 fps (180 steps) because the
		// boost from a touch wears off. Amplitude must reach 16 from 5 and frequency must rise by
		// exactly 1, and both must be back at rest by the end.
		float freq = rope.freq, highestAmplitude = 0, highestFreq = 0;
		Do("tap");
		for (int i = 0; i < 180; i++)
		{
			Host.Frames(1f / 60);
			highestAmplitude = Math.Max(highestAmplitude, bottom.amplitude);
			highestFreq = Math.Max(highestFreq, bottom.freq);
		}
		Assert.Equal(16f, highestAmplitude, 3);
		Assert.Equal(freq + 1, highestFreq, 3);
		Assert.Equal(5f, bottom.amplitude);
		Assert.Equal(freq, bottom.freq, 3);
	}

	[Fact]
	public void ARopeLeftBehindMovesPastTheLastRope()
	{
		StartRun();
		Rope rope = Get<Rope>("Rope");
		// The camera x of 13.5 is chosen past the easy level's transfer distance of 13; the
		// expected x is 28.5 plus the easy transfer distance of 9 to 10.
		Camera.position = new Vector3(13.5f, 0, -10);
		Do("wait 0");
		Assert.InRange(rope.transform.position.x, 28.5f + 9, 28.5f + 10);
		Assert.Same(rope, UnityEngine.Object.FindObjectOfType<EnvironmentStuff>().lastRope);
		// A moved rope has every segment collider switched back on.
		Assert.All(rope.ropeSegmentColliders, c => Assert.True(c.enabled));
	}

	[Fact]
	public void ReleasingATouchJumpsUnlessItIsOverTheUI()
	{
		StartRun();
		// A tap over the UI must leave the player attached.
		Do("tap ui");
		Assert.True(Player.isAttached);
		Do("tap");
		Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
		Assert.False(Player.isAttached);
		Assert.False(body.isKinematic);
		// The jump gets a fixed 10 sideways and, to two decimals, 7.5 minus the player's height
		// upward; a player at y 2 would leave at 5.5.
		Assert.Equal(10f, body.velocity.x);
		Assert.Equal(7.5f - Player.transform.position.y, body.velocity.y, 2);
		Assert.Equal("w4 jump", Sprite);
	}

	[Fact]
	public void CatchingANewRopeScoresHoldsItsEndAndGrowsTheScoreForANewBest()
	{
		StartRun();
		Do("tap", "catch");
		Rope rope = Get<Rope>("Rope 1");
		Assert.Equal("1", Score);
		Assert.Same(rope, Player.attachedRope);
		Assert.Equal(rope.endPoint.position.x, Player.transform.position.x, 3);
		Assert.True(Player.GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal("w4 hold", Sprite);
		Assert.Equal(1, Logged("sound catch"));
		Text score = Get<Text>("Score In Game");
		// The score text is 40 at rest. It is larger after the second catch, a new best, and back
		// at 40 after the third, so the growth is temporary.
		Assert.Equal(40, score.fontSize);
		Do("wait 1.5", "tap", "catch");
		Assert.True(score.fontSize > 40);
		Do("wait 1.5", "tap", "catch");
		Assert.Equal("3", Score);
		Assert.Equal(40, score.fontSize);
	}

	[Fact]
	public void ABonusAppearsBeforeTheLastRopeSpinsAndCountsAtTheNextCatch()
	{
		Transform bonus = FirstBonus();
		// The first bonus sits 5 units before the last rope in x.
		Assert.Equal(UnityEngine.Object.FindObjectOfType<EnvironmentStuff>().lastRope.transform.position.x - 5, bonus.position.x, 3);
		Quaternion turn = bonus.rotation;
		// The bonus must have turned by more than half a degree and then be gone, which is false
		// under the implicit bool conversion; its count only rises at the next catch.
		Do("tap", "bonus");
		Assert.True(Quaternion.Angle(turn, bonus.rotation) > 0.5f);
		Assert.False(bonus);
		Assert.Equal("0", Get<Text>("Bonus Number In Game").text);
		Do("catch");
		Assert.Equal("1", Get<Text>("Bonus Number In Game").text);
		// The stored bonus total goes from 0 to 1 at that catch.
		Assert.Equal(1, PlayerPrefs.GetInt("bonus"));
	}

	[Fact]
	public void ABonusOutOfViewGoesASecondLater()
	{
		Transform bonus = FirstBonus();
		// The camera first looks at the bonus and then moves away. The bonus must still exist
		// after 0.9 s and be gone by 1.1 s, which pins a one-second delay.
		Camera.position = bonus.position;
		Do("wait 0");
		Camera.position = Vector3.zero;
		Do("wait 0.9");
		Assert.True(bonus);
		Do("wait 0.2");
		Assert.False(bonus);
	}

	[Fact]
	public void BouncingOnARopeMakesItsLowerSegmentsSolid()
	{
		StartRun();
		Do("tap", "bounce");
		Rope rope = Get<Rope>("Rope 1");
		Assert.Equal("w4 bounce", Sprite);
		Assert.Same(rope, Player.collidedRope);
		// Segment 6 stays a trigger while every segment from index 7 on becomes solid; the bounce
		// does not score.
		Assert.True(rope.ropeSegmentColliders[6].isTrigger);
		Assert.All(rope.ropeSegmentColliders.Skip(7), c => Assert.False(c.isTrigger));
		Assert.Equal("0", Score);
	}

	[Fact]
	public void LandingEndsTheRunAndTheBodyFreezesAfterASecondOnTheGround()
	{
		StartRun();
		Do("tap", "ground");
		Assert.Equal(Game.GameState.gameOver, Game.gameState);
		Assert.Equal("w4 fall", Sprite);
		Assert.True(Player.fallCollider.enabled);
		Assert.False(Player.defaultCollider.enabled);
		// Time spent after leaving the ground does not freeze the body: it stays non-kinematic
		// until a later "ground".
		Do("leave", "wait 1.1");
		Assert.False(Player.GetComponent<Rigidbody2D>().isKinematic);
		Do("ground");
		Assert.True(Player.GetComponent<Rigidbody2D>().isKinematic);
	}

	[Fact]
	public void GameOverShowsTheScoreAndOnlyANewBestIsShownAndStored()
	{
		StartRun();
		Do("tap", "catch", "wait 1.5", "tap", "catch", "tap", "ground");
		Assert.True(Shown("Game Over Panel"));
		Assert.False(Shown("In Game Panel"));
		Assert.Equal("2", Get<Text>("Score Game Over").text);
		Assert.Equal("0", Get<Text>("Bonus Number Game Over").text);
		// The best-score text shows only on a new best. The second run also scores 2, which is no
		// new best, so the text stays hidden and the stored best stays 2.
		Assert.True(Shown("Best  Score Text"));
		Assert.Equal(2, PlayerPrefs.GetInt("best"));
		// The restart takes effect after a delay, hence the 1.1 s wait; the restart test shows the
		// run still over at 0.9 s.
		Do("call Game RestartClicked", "wait 1.1");
		Assert.Equal(2, Game.bestScore);
		Do("tap", "catch", "wait 1.5", "tap", "catch", "tap", "ground");
		Assert.True(Shown("Game Over Panel"));
		Assert.False(Shown("Best  Score Text"));
		Assert.Equal(2, PlayerPrefs.GetInt("best"));
	}

	[Fact]
	public void ACharacterLeftBehindEndsTheRunAndIsRemoved()
	{
		StartRun();
		// With no catch after the jump, 18 s is enough for the run to end and for Player to be
		// null.
		Do("tap", "wait 18");
		Assert.Equal(Game.GameState.gameOver, Game.gameState);
		Assert.True(Shown("Game Over Panel"));
		Assert.Null(Player);
	}

	[Fact]
	public void TheCameraMovesOnAndSpeedsUpByLevelWhenTheCharacterIsAhead()
	{
		StartRun();
		CameraController camera = Get<CameraController>("Main Camera");
		float x = Camera.position.x;
		Do("wait 1");
		// With the player not ahead, the camera covers about 1.5 units in a second.
		Assert.Equal(x + 1.5f, Camera.position.x, 1);
		Do("tap");
		// With the player held 8 units ahead for one second at each gameTime, the speed settles at
		// 6 when easy (0 s) and at 8 when very hard (120 s).
		foreach ((float time, float fastest) in new[] { (0f, 6f), (120f, 8f) })
		{
			Game.gameTime = time;
			for (int i = 0; i < 60; i++)
			{
				Player.transform.position = Camera.position + Vector3.right * 8;
				Host.Frames(1f / 60);
			}
			Assert.Equal(fastest, camera.cameraSpeed, 2);
		}
	}

	[Fact]
	public void TheBackgroundFollowsTheModeAndATileOutOfViewMovesBehindTheLast()
	{
		Do("slider Mode 1");
		StartRun();
		Background tile = Get<Background>("bg part");
		Assert.Equal("bg night", tile.GetComponent<Renderer>().material.name);
		Assert.Equal("up night", tile.up.GetComponent<Renderer>().material.name);
		// The night ground piece is a cloned child placed 5.1 units below.
		Assert.Equal(-5.1f, tile.transform.FindChild("down night(Clone)").position.y, 3);
		// With the camera at x 55 the tile is out of view; it must move to x 119.9 and become
		// lastBackground.
		Camera.position = new Vector3(55, 0, -10);
		Do("wait 0");
		Assert.Equal(119.9f, tile.transform.position.x, 2);
		Assert.Same(tile.transform, EnvironmentStuff.lastBackground);
	}

	[Fact]
	public void EverySecondGameOverShowsALoadedInterstitial()
	{
		StartRun();
		Do("tap", "ground", "call Game RestartClicked", "wait 1.1", "tap", "ground");
		// Two game overs show one ad, and by then RequestInterstitial has run 3 times.
		Assert.Equal(1, Logged("interstitial ad"));
		Assert.Equal(3, Logged("in RequestInterstitial"));
		// A closed ad is not reused: the next one loads and shows.
		Do("call Game RestartClicked", "wait 1.1", "tap", "ground", "call Game RestartClicked", "wait 1.1", "tap", "ground");
		// After four game overs, two ads have been shown and both were closed.
		Assert.Equal(2, Logged("interstitial ad"));
		Assert.Equal(2, Logged("interstitial closed"));
	}

	[Fact]
	public void PauseStopsTheRunAndASecondClickResumesIt()
	{
		StartRun();
		Do("call Game OnPauseClicked");
		Assert.Equal(Game.GameState.pause, Game.gameState);
		// While paused, neither the camera nor gameTime may change across a second; after
		// resuming, the camera must move more than 1 unit.
		float x = Camera.position.x, time = Game.gameTime;
		Do("wait 1");
		Assert.Equal(x, Camera.position.x);
		Assert.Equal(time, Game.gameTime);
		Do("call Game OnPauseClicked", "wait 1");
		Assert.Equal(Game.GameState.inGame, Game.gameState);
		Assert.True(Camera.position.x > x + 1);
	}

	[Fact]
	public void RestartPlaysAgainAndMainMenuGoesBack()
	{
		StartRun();
		// The restart waits between 0.9 and 1.1 s, and the new run starts with score 0 and the
		// player on a rope.
		Do("tap", "catch", "ground", "call Game RestartClicked", "wait 0.9");
		Assert.Equal(Game.GameState.gameOver, Game.gameState);
		Do("wait 0.2");
		Assert.Equal(Game.GameState.inGame, Game.gameState);
		Assert.Equal("0", Score);
		Assert.True(Player.isAttached);
		// Restart also works from pause, and MainMenuClicked loads "Menu" after the same wait.
		Do("call Game OnPauseClicked", "call Game RestartClicked", "wait 1.1");
		Assert.Equal(Game.GameState.inGame, Game.gameState);
		Do("call Game OnPauseClicked", "call Game MainMenuClicked", "wait 1.1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Shown("Main Menu Panel"));
	}

	[Fact]
	public void SharingLogsInFirstThenPostsTheScore()
	{
		StartRun();
		// The first share only logs in; the second posts with the id and name that the menu tests
		// read back from SocialHelper, and with the score of 1 from the single catch.
		Do("tap", "catch", "ground", "call Game FBShareClicked");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(0, Logged("feed post"));
		Do("call Game FBShareClicked");
		Assert.Equal(1, Logged("feed post by 100000000000001"));
		Assert.Equal(1, Logged("Test Player got new score! | score : 1"));
	}

	[Fact]
	public void ARopeControllerRearmsItsCollidersTwelveToThirteenUnitsBehindTheCamera()
	{
		StartRun();
		Transform rope = GameObject.Find("Rope 1").transform;
		Collider obstacle = rope.FindChild("Obstacle").GetComponent<Collider>(), jumpPoint = rope.FindChild("Jump Point").GetComponent<Collider>();
		// The colliders are first put in the wrong state (both off, the obstacle a trigger, the
		// jump point not) so that the reset shows.
		obstacle.enabled = jumpPoint.enabled = jumpPoint.isTrigger = false;
		obstacle.isTrigger = true;
		// At 11.5 units behind the camera nothing is rearmed; at 12.5 units both colliders are on,
		// the jump point is a trigger and the obstacle is solid.
		Camera.position = rope.position + Vector3.right * 11.5f;
		Do("wait 0");
		Assert.False(obstacle.enabled);
		Camera.position = rope.position + Vector3.right * 12.5f;
		Do("wait 0");
		Assert.True(obstacle.enabled && jumpPoint.enabled && jumpPoint.isTrigger);
		Assert.False(obstacle.isTrigger);
	}

	[Fact]
	public void OnlyANewRopeScores()
	{
		StartRun();
		// Catching the starting Rope again adds nothing; Rope 1, caught first, adds one.
		Do("tap", "catch Rope");
		Assert.Equal("0", Score);
		Do("catch Rope 1", "wait 1", "tap", "catch Rope");
		Assert.Equal("1", Score);
		// Rope 2, caught after a bounce on it, does not score, while Rope 3, caught directly,
		// does.
		Do("bounce Rope 2", "catch Rope 2");
		Assert.Equal("1", Score);
		Do("catch Rope 3");
		Assert.Equal("2", Score);
	}

	[Fact]
	public void ABonusBeforeAFallAddsNothing()
	{
		FirstBonus();
		// A bonus taken but followed by a fall instead of a catch is lost: the stored total stays
		// 0.
		Do("tap", "bonus", "ground");
		Assert.Equal(0, PlayerPrefs.GetInt("bonus"));
		Assert.Equal("0", Get<Text>("Bonus Number Game Over").text);
	}
}
