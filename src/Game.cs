/*
 * Owns the per-scene game session and the static values other scripts read: Rope and RopeSegment
 * check gameState, level and mode, and SocialHelper reads score. Awake spawns the saved character,
 * sets audio volumes and picks day or night from a saved slider. Update adds frame time and works
 * out the difficulty tier again on every frame. GameOver counts finished games in a static counter
 * that outlives scene reloads and shows an interstitial on every second one. The restart and menu
 * buttons play a click sound and change scene one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Game : MonoBehaviour 
{
	/// <summary>
	/// Scaled seconds since the scene loaded, so it stops growing while timeScale is 0.
	/// </summary>
	public static float gameTime;
	public static int bestScore = 0;
	public static int credits;
	public static int score;

	public enum GameState { inGame = 0, gameOver, pause };
	public static GameState gameState;
	public enum GameLevel { easy = 0, medium, hard, veryHard};
	public static GameLevel level;
	public enum GameMode { day = 0, night};
	public static GameMode mode;

	public RectTransform inGamePanel;
	public RectTransform gameOverPanel;
	public Text best;
	public static bool shouldDisplayBest;
	public Text endBonus;
	public Text endScore;

	public GameObject[] characters;
	public GameObject defaultCharacter;

	private int pauseCount;

	void Awake()
	{
		// timeScale persists across scene loads, so a scene loaded while paused would otherwise
		// start frozen.
		Time.timeScale = 1;

		InstantiatePlayer();

		gameTime = 0;
		level = GameLevel.easy;
		gameState = GameState.inGame;

		AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
		for(int i = 0;i<audioSources.Length;i++)
		{
			// The first source in the returned array gets half the saved level, e.g. 0.8 becomes
			// 0.4.
			audioSources[i].volume = PlayerPrefs.GetFloat("soundLevel", 1);
			if(i == 0)
			{
				audioSources[i].volume /= 2;
			}
		}

		// An unsaved slider reads as 0, which selects day.
		if(PlayerPrefs.GetFloat("modeSlider", 0) <= 0.5f)
		{
			mode = GameMode.day;
		}else
		{
			mode = GameMode.night;
		}

		score = 0;
	}

	void Start()
	{
		// With no saved best the value is 1.
		bestScore = PlayerPrefs.GetInt("best", 1);
	}

	void Update()
	{
		gameTime += Time.deltaTime;

		SetGameLevel();
	}

	/// <summary>
	/// Runs every frame, so the transfer distance is rolled again on each frame. Example: gameTime
	/// 85 falls in the 80 band, giving hard, camera distance 15 and a distance in [9.5, 11).
	/// </summary>
	private void SetGameLevel()
	{
		if(gameTime >= 120)
		{
			level = GameLevel.veryHard;
			Rope.camDistanceToTransfer = 15;
			EnvironmentStuff.ropeTransferDistance = Random.Range(10f, 12f);
		}else if(gameTime >= 80)
		{
			level = GameLevel.hard;
			Rope.camDistanceToTransfer = 15;
			EnvironmentStuff.ropeTransferDistance = Random.Range(9.5f, 11);
		}else if(gameTime >= 40)
		{
			level = GameLevel.medium;
			Rope.camDistanceToTransfer = 13;
			EnvironmentStuff.ropeTransferDistance = Random.Range(9, 10.5f);
		}else if(gameTime >= 0)
		{
			level = GameLevel.easy;
			Rope.camDistanceToTransfer = 13;
			EnvironmentStuff.ropeTransferDistance = Random.Range(9f, 10);
		}
	}

	public void GameOver()
	{
		if(gameState != GameState.gameOver)
		{
			Debug.Log("in GameOver !!!!!!!!!!!!!!!!new");
			gameCount++;

			AdHelper adHelper = GameObject.FindObjectOfType<AdHelper>();
			Debug.Log("name is " + adHelper.gameObject.name + " game count is " + gameCount);
			Debug.Log("%2 == 0 " + (gameCount % 2 == 0));
			// Only even counts show the ad, so the 2nd, 4th and 6th game overs do, and only if it
			// has loaded.
			if(gameCount % 2 == 0) 
			{
				if(adHelper.interstitial.IsLoaded())
				{
					adHelper.interstitial.Show();
					Debug.Log("in if of to show interstitial");
				}else
				{
					Debug.Log("interstitial is not loaded yet!!!!");
				}
			}

			// A new interstitial is requested after every game over, whether or not one was shown.
			adHelper.RequestInterstitial();
		}
	}

	/// <summary>
	/// Static, so the count survives the scene reloads done by Restart.
	/// </summary>
	private static int gameCount = 0;

	public void RestartClicked()
	{
		// The one-second delay lets the click sound play before the scene changes. Invoke waits in
		// scaled time, so a pause is lifted first.
		Time.timeScale = 1;
		Invoke("Restart", 1f);
		GetComponent<AudioSource>().Play();
	}
	public void MainMenuClicked()
	{
		Time.timeScale = 1;
		Invoke("GoHome", 1f);
		GetComponent<AudioSource>().Play();
	}

	public void FBShareClicked()
	{
		FindObjectOfType<SocialHelper>().ShareScore();
	}

	private void Restart()
	{
		Application.LoadLevel(Application.loadedLevel);
		Time.timeScale = 1;

		if(best != null){
			best.gameObject.SetActive(false);
		}
	}

	private void GoHome()
	{
		Application.LoadLevel(0);
	}

	private void InstantiatePlayer()
	{
		// The saved name, "w4" when unset, is compared with each prefab's tag; with no match the
		// inspector-assigned defaultCharacter is spawned.
		string chosenName = PlayerPrefs.GetString("chosenName", "w4");

		for(int i = 0;i<characters.Length;i++)
		{
			if(chosenName.Equals(characters[i].tag))
			{
				defaultCharacter = characters[i];
				break;
			}
		}

		Instantiate(defaultCharacter, Vector3.zero, Quaternion.identity);
	}

	public void OnPauseClicked()
	{
		pauseCount++;

		// Odd click counts pause, even counts resume.
		if(pauseCount % 2 == 1)
		{
			Time.timeScale = 0;
			gameState = GameState.pause;
		}else
		{
			Time.timeScale = 1;
			gameState = GameState.inGame;
		}
	}
}
