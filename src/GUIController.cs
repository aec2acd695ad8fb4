using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GUIController : MonoBehaviour {

	/// <summary>
	/// Statics keep slider positions across scene reloads; the defaults match the sound slider's
	/// top value of 4.
	/// </summary>
	private static float soundSliderValue = 4;
	private static float soundSliderSoundValue = 1f;
	private static float modeSliderValue = 1;
	//main menu panel and components
	public RectTransform mainMenuPanel, warningPanel, settingsPanel, socialPanel, iapPanel;
	public Slider soundSlider, modeSlider;
	public Text bonus;
	public Text gpSignIn, fbSignIn;
	private ScrollRect charachtersBar;
	private Button[] characterButtons;

	//to reach main audio source
	public AudioSource[] sounds;

	public static float soundLevel = 1;
	private float timeCountForSliders;



	public RectTransform blockingPanel;

	public Button googlePlusButton;

	void Awake()
	{
		//main audio source
		sounds = this.GetComponents<AudioSource> ();

		//get scrollrect, cause its more easy to prevent undesired drags on that controller, just by disabling it
		charachtersBar = mainMenuPanel.GetComponentInChildren<ScrollRect> ();

		//get characterbuttons
		characterButtons = mainMenuPanel.GetComponentsInChildren<Button> ();

		//set some
		SetSoundLevel ();

		SetInitialSliderValues ();
		if (Social.localUser.authenticated) {
			gpSignIn.text = "Sign Out";
		}
	}

	void Update () {

		timeCountForSliders += Time.deltaTime;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
	}


	public void CloseSettingsPanel()
	{
		OnBackClicked ();
		settingsPanel.gameObject.SetActive (false);
	}

	public void CloseSocialPanel()
	{
		OnBackClicked ();
		socialPanel.gameObject.SetActive (false);
	}

	public void CloseWarningPanel()
	{
		OnBackClicked ();
		warningPanel.gameObject.SetActive (false);
	}

	void OnBackClicked()
	{
		SetMainPanelUI (true);

		//back button source
		sounds [1].Play ();
	}

	public void SettingsClicked()
	{
		//some functions helping for opening panels or god knows what
		OnHelperMenuButtonsClicked ();
		settingsPanel.gameObject.SetActive (true);
	}


	public void SocialClicked()
	{
		OnHelperMenuButtonsClicked ();
		socialPanel.gameObject.SetActive (true);

		if (PlayerPrefs.GetInt ("isFBLoggedIn", 0) == 1) {
			fbSignIn.text = "Sign out";
		} 
		else 
		{
			fbSignIn.text = "Sign in";
		}
	}

	void OnHelperMenuButtonsClicked()
	{
		//button clicked source from index 0
		sounds [0].Play ();
		SetMainPanelUI (false);
	}

	public void SetMainPanelUI(bool flag)
	{
		//if socialpanel is active on the screen and user order to reystart the game then that means, that your pannel above ordered to close, so show up scrollrect(to prevent
		//undesied drag), set character buttons interactable bool to true, so u can drag scrollrect without hiding other panels, what you have opened

		//also if flag is false, this function is called on helper panels clicked, to prevent such things
		charachtersBar.enabled = flag;
		// The blocking panel is shown whenever the menu is disabled, so clicks can't reach the
		// menu behind an open helper panel.
		blockingPanel.gameObject.SetActive (!flag);

		for (int i = 0; i < characterButtons.Length; i++) {
			characterButtons[i].interactable = flag;
		}
	}

	public void SoundSlider()
	{
		if(soundSlider.GetComponent<Slider>().value < soundSliderValue)
		{
			// Both branches map the slider's 0 to 4 range onto a volume of 0 to 1: a value of 2
			// gives 0.5 either way.
			soundLevel =  Mathf.Lerp(1,0, Mathf.InverseLerp(4,0,soundSlider.GetComponent<Slider>().value));
		}
		else
		{
			soundLevel =  Mathf.Lerp(0,1, Mathf.InverseLerp(0,4,soundSlider.GetComponent<Slider>().value));
		}

		PlayerPrefs.SetFloat ("soundLevel", soundLevel);
		SetSoundLevel ();

		// sounds[3] is the preview sound, and it plays only while settings are open so a slider
		// change at load stays silent.
		soundSliderSoundValue = sounds [3].volume;


		if(settingsPanel.gameObject.activeSelf)
		{
			sounds[3].Play ();
		}

		soundSliderValue = soundSlider.GetComponent<Slider> ().value;
		soundSlider.GetComponent<Slider> ().value = soundSliderValue;

		PlayerPrefs.SetFloat ("soundSlider", soundSliderValue);

	}

	public void ModeSlider()
	{
		// The three-second wait mutes the click that setting the stored value in Awake sets off.
		if (timeCountForSliders >= 3) 
		{
			sounds[3].Play ();
		}

		// Any value above 0 means night, so the slider acts as a two-way switch.
		if(modeSlider.GetComponent<Slider>().value > 0)
		{
			Game.mode = Game.GameMode.night;
		}
		else
		{
			Game.mode = Game.GameMode.day;
		}

		modeSliderValue = modeSlider.GetComponent<Slider> ().value;
		modeSlider.GetComponent<Slider> ().value = modeSliderValue;

		PlayerPrefs.SetFloat ("modeSlider", modeSliderValue);
	}

	public void FBSignIn()
	{
		//for signing in and logging out
		if (!FB.IsLoggedIn) {
			FindObjectOfType<SocialHelper>().FBSignIn ();
		} 
		else 
		{
			
			FB.Logout ();
			fbSignIn.text = "Sign in";

			PlayerPrefs.SetInt("isFBLoggedIn",0);
		}
	}



	public void GPSignIn()
	{
		if (!Social.localUser.authenticated) {
			Debug.Log("in if of !Social.localUser.authenticated");
			FindObjectOfType<SocialHelper>().GPSignIn ();
		} 
		else 
		{
			Debug.Log("in else of !Social.localUser.authenticated");
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut ();
			gpSignIn.text = "Sign in";
		}
	}

	public void LeaderboardsClicked()
	{
		Social.ShowLeaderboardUI ();
	}
	void OnGUI()
	{
		// Rereads the stored bonus on every GUI event, so spends made in CharacterKeeper show up
		// at once.
		bonus.text = PlayerPrefs.GetInt("bonus",0).ToString();
	}

	//set soundLevel for all audio sources
	public void SetSoundLevel()
	{
		for(int i = 0; i < sounds.Length;i++)
		{
			// Every source gets the same stored level, defaulting to full volume when nothing is
			// saved.
			sounds[i].volume = PlayerPrefs.GetFloat("soundLevel",1);
		}
	}

	private void SetInitialSliderValues()
	{
		// The stored values win over the statics; on a first run the statics give the defaults.
		soundSlider.GetComponent<Slider> ().value = PlayerPrefs.GetFloat ("soundSlider", soundSliderValue);
		modeSlider.GetComponent<Slider> ().value = PlayerPrefs.GetFloat ("modeSlider", modeSliderValue);

		if(modeSlider.GetComponent<Slider>().value > 0)
		{
			Game.mode = Game.GameMode.night;
		}
		else
		{
			Game.mode = Game.GameMode.day;
		}
	}
}
