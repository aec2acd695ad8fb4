/*
 * Keeps the character-selection buttons and their unlock and selection state in PlayerPrefs, and
 * the object survives scene loads. Awake collects every Button under characterButtonsParent into
 * the static characterButtons list, restores each button's stored alpha and removes the transition
 * from locked ones; Update reapplies the same state whenever the "Game" scene is not loaded.
 * SelectCharacter unlocks a character by spending the "bonus" count, highlights it at full alpha
 * and dims the rest to 0.5. Each price is read from the text of the button's "Bonus100/100" child,
 * so FindRequiredBonus and FindChosen only work once characterButtons is filled. StartGame loads
 * scene 1 only after a name is stored under "chosenName".
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharacterKeeper : MonoBehaviour 
{
	
	public RectTransform characterButtonsParent;
	public static string characterMat = null;
	private static Color chosen = new Color (1, 1, 1, 1);
	private static string chosenName = string.Empty;
	public static List<Button> characterButtons;
	private GUIController guiController;
	void Awake () 
	{
		DontDestroyOnLoad (this.gameObject);
		guiController = GameObject.FindObjectOfType<GUIController> ();
		characterButtons = new List<Button>();
		
		Button[] _c = characterButtonsParent.GetComponentsInChildren<Button>();
		
		for(int i = 0; i < _c.Length; i++)
		{
			characterButtons.Add(_c[i]);
			Color _color = _c[i].image.color;
			// A button counts as locked when its name key is not 1 and the stored bonus is below
			// its price; with a price of 100 and 60 bonus, it gets no transition.
			if(PlayerPrefs.GetInt(_c[i].name,0) != 1 && PlayerPrefs.GetInt("bonus",0) < FindRequiredBonus(_c[i].name))
			{
				_c[i].GetComponent<Button>().transition = Selectable.Transition.None;
			}
			
			// Alpha defaults to 1 when there is no "color"+name entry yet.
			float alpha = PlayerPrefs.GetFloat("color"+_c[i].name,1);
			
			_c[i].image.color = new Vector4(_color.r,_color.g,_color.b,alpha);
		}
		// Marks "w4" as owned on every Awake; SelectCharacter also lets w4 through without a price
		// check.
		PlayerPrefs.SetInt ("w4", 1);
		SetChildImages ();
	}

	void Update()
	{
		if (!Application.loadedLevelName.Equals("Game"))
		{
			for (int i = 0; i < characterButtons.Count; i++) 
			{
				//initially same logic
				Button _b = characterButtons[i];
				Color _color = _b.image.color;
				float alpha = PlayerPrefs.GetFloat("color"+_b.name,1);
				_b.image.color = new Vector4 (_color.r, _color.g, _color.b, alpha);
				
				if (PlayerPrefs.GetInt (_b.name, 0) == 1 ||
				    PlayerPrefs.GetInt("bonus",0) >= FindRequiredBonus(_b.name)) 
				{
					_b.GetComponent<Button> ().transition = Selectable.Transition.SpriteSwap;
				} 
				else if (PlayerPrefs.GetInt (_b.name, 0) != 1) 
				{
					_b.GetComponent<Button> ().transition = Selectable.Transition.None;
				}
			}
		}
	}

	void OnLevelWasLoaded(int level)
	{

		if(level == 0)
		{
			Debug.Log(Application.loadedLevel + " is loaded");

		}
	}

	public void StartGame()
	{
		//guiController.sounds[0] is an audioSource object
		FindObjectOfType<GUIController> ().sounds [0].Play ();
		if (!PlayerPrefs.GetString ("chosenName", string.Empty).Equals(string.Empty)) 
		{
			// LaunchGame runs after a one-second delay, during which the click sound started above
			// can play.
			Invoke ("LaunchGame", 1);
		} 
		else 
		{
			guiController.warningPanel.gameObject.SetActive(true);
			FindObjectOfType<GUIController> ().SetMainPanelUI (false);
		}
	}

	void LaunchGame()
	{
		Application.LoadLevel (1);
	}

	public void SelectCharacter(string name)
	{
		if(name.Equals("w4"))
		{
			PlayerPrefs.SetInt(name,1);
		}
		int _requiredBonus = FindRequiredBonus (name);
		Button chosen = FindChosen (name);

		
		// Unlock branch, taken when the bonus covers the price or the name is w4.
		if (PlayerPrefs.GetInt("bonus",0) >= _requiredBonus || name.Equals("w4")) 
		{
			chosen.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;

			guiController.sounds[2].Play();
			
			CharacterKeeper.characterMat = chosen.name;
			

			Color oldColor = chosen.image.color;
			
			
			if(chosen.image.color.a < 0.6f)
			{
				chosen.image.color = new Vector4(oldColor.r,oldColor.g,oldColor.b,1);
				
				
				PlayerPrefs.SetFloat("color" + chosen.name, 1);
			}
			
			// Taking the chosen button out keeps the loop from dimming it; adding it back puts it
			// at the end, so the list order changes with each selection.
			characterButtons.Remove (chosen);
			
			for(int i = 0; i < characterButtons.Count;i++)
			{
				Color tempColor = characterButtons [i].image.color;
				
				// Only buttons at alpha 0.9 or above are dimmed, and their 0.5 is saved so Awake
				// and Update restore it.
				if(characterButtons[i].image.color.a >= 0.9f)
				{
					characterButtons[i].image.color = new Vector4(tempColor.r, tempColor.g, tempColor.b, 0.5f);
					
					
					PlayerPrefs.SetFloat("color" + characterButtons[i].name, 0.5f);
					
				}
				
				
			}
			characterButtons.Add (chosen);

			chosenName = chosen.name;

			oldColor = chosen.image.color;

			PlayerPrefs.SetString ("chosenName", chosen.name);
			PlayerPrefs.SetFloat ("chosen", oldColor.a);
			
			
			// The price is charged only on first unlock: with 150 bonus and a price of 100, 50 is
			// left, the name key becomes 1, and SetChildImages hides the price badge.
			if(PlayerPrefs.GetInt(name,0) != 1)
			{
				int _bonus = PlayerPrefs.GetInt("bonus",0);
				
				PlayerPrefs.SetInt("bonus",_bonus - _requiredBonus);
				
				PlayerPrefs.SetInt(name,1);
				
				SetChildImages();
			}
		} 
		else if(PlayerPrefs.GetInt(name,0) == 1)
		{
			// Owned character with too little bonus: the same highlight steps run, but nothing is
			// charged.
			guiController.sounds[2].Play();
			CharacterKeeper.characterMat = chosen.name;
			

			Color oldColor = chosen.image.color;
			
			
			if(chosen.image.color.a < 0.6f)
			{
				chosen.image.color = new Vector4(oldColor.r,oldColor.g,oldColor.b,1);
				
				
				PlayerPrefs.SetFloat("color" + chosen.name, 1);
			}
			
			characterButtons.Remove (chosen);
			
			for(int i = 0; i < characterButtons.Count;i++)
			{
				Color tempColor = characterButtons [i].image.color;
				
				if(characterButtons[i].image.color.a >= 0.9f)
				{
					characterButtons[i].image.color = new Vector4(tempColor.r, tempColor.g, tempColor.b, 0.5f);
					
					
					PlayerPrefs.SetFloat("color" + characterButtons[i].name, 0.5f);
					
				}
				
				
			}
			characterButtons.Add (chosen);
			
			chosenName = chosen.name;
			
			oldColor = chosen.image.color;

			PlayerPrefs.SetString ("chosenName", chosen.name);
			PlayerPrefs.SetFloat ("chosen", oldColor.a);
		}

		 
	}

	Button FindChosen(string name)
	{
		for(int i = 0; i < characterButtons.Count;i++)
		{
			if(characterButtons[i].name.Equals(name))
			{
				return characterButtons[i];
			}
		}
		// Returns null when no button has that name.
		return null;
	}

	public void SetChildImages()
	{
		for(int i = 0; i < characterButtons.Count; i++)
		{
			if(PlayerPrefs.GetInt(characterButtons[i].name,0) == 1)
			{
				characterButtons[i].gameObject.transform.FindChild("Bonus100").gameObject.SetActive(false);
			}
		}
	}

	public int FindRequiredBonus(string name)
	{

		// int.Parse throws if the badge text is not a whole number.
		return int.Parse(FindChosen(name).gameObject.transform.FindChild("Bonus100").FindChild("100").GetComponent<Text>().text);
	}
	
	/// <summary>
	/// Returns the first sprite whose name contains the given string, or null if none does.
	/// </summary>
	Sprite SetSprite(string name, Sprite[] spriteArray)
	{
		Sprite returnSprite = null;
		
		for(int i = 0; i < spriteArray.Length;i++)
		{
			if(spriteArray[i].name.Contains(name))
			{
				returnSprite = spriteArray[i];
				break;
			}
		}
		
		return returnSprite;
	}
	
}
