// The host's part of the scenes (Unity's scene and prefab files are not here): builds scene 0
// "Menu" and scene 1 "Game" and their prefabs in code, with the names, tags and wiring the scripts
// look up. Art and sound are blank placeholders with a name.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Every object built here goes into Engine.objects, so the names, tags and parent links set below
/// are what GameObject.Find, tag searches and Host's lookups rely on.
/// </summary>
public static class Scenes
{
	// The character buttons and their prices in bonus points; "w4" is free.
	public static readonly string[] characters = { "w4", "w1", "w2" };
	/// <summary>
	/// Matched to characters by index: w1 costs 100, w2 costs 200.
	/// </summary>
	private static readonly string[] prices = { "0", "100", "200" };
	/// <summary>
	/// Every material Materials creates shares this one texture.
	/// </summary>
	private static Texture ropeTexture = new Texture { name = "rope", height = 45 };

	/// <summary>
	/// Engine.Load calls the builder for an index and then sends Awake to all the scripts it
	/// created.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene(0, "Menu", BuildMenu);
		Engine.AddScene(1, "Game", BuildGame);
	}

	/// <summary>
	/// The position is set after the parent, so x and y are relative to that parent.
	/// </summary>
	private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool rect = false)
	{
		GameObject g = new GameObject(name, rect);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// Panel casts the transform to RectTransform, which is why it always passes rect: true.
	/// </summary>
	private static RectTransform Panel(string name, Transform parent, bool active)
	{
		GameObject g = Make(name, parent, rect: true);
		// An inactive panel stays in the object list, but Engine skips its scripts and State does
		// not list it.
		g.SetActive(active);
		return (RectTransform)g.transform;
	}

	private static Text Label(string name, Transform parent, string text, int fontSize = 14)
	{
		Text label = Make(name, parent, rect: true).AddComponent<Text>();
		label.text = text;
		label.fontSize = fontSize;
		return label;
	}

	private static Button MakeButton(string name, Transform parent)
	{
		GameObject g = Make(name, parent, rect: true);
		g.AddComponent<Image>();
		return g.AddComponent<Button>();
	}

	/// <summary>
	/// Each call adds a separate AudioSource, so the menu controller gets four, in the order click,
	/// back, select, slider.
	/// </summary>
	private static void Sound(GameObject g, string clip)
	{
		g.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
	}

	private static Material[] Materials(string name, int count)
	{
		// Materials("rope day", 5) gives "rope day 0" through "rope day 4".
		return Enumerable.Range(0, count).Select(i => new Material { name = name + " " + i, mainTexture = ropeTexture }).ToArray();
	}

	private static void BuildMenu()
	{
		Transform canvas = Make("Canvas", rect: true).transform;
		GameObject controller = Make("GUI Controller");
		GUIController gui = controller.AddComponent<GUIController>();
		foreach (string clip in new[] { "click", "back", "select", "slider" })
		{
			Sound(controller, clip);
		}
		gui.mainMenuPanel = Panel("Main Menu Panel", canvas, true);
		// The bar holds one button per name in characters; each button has a "Bonus100" child
		// holding a Text named "100" that shows the price.
		GameObject bar = Make("Characters Bar", gui.mainMenuPanel, rect: true);
		bar.AddComponent<ScrollRect>();
		for (int i = 0; i < characters.Length; i++)
		{
			Button button = MakeButton(characters[i], bar.transform);
			Label("100", Make("Bonus100", button.transform, rect: true).transform, prices[i]);
		}
		MakeButton("Start", gui.mainMenuPanel);
		gui.warningPanel = Panel("Warning Panel", canvas, false);
		gui.settingsPanel = Panel("Settings Panel", canvas, false);
		gui.socialPanel = Panel("Social Panel", canvas, false);
		gui.iapPanel = Panel("IAP Panel", canvas, false);
		gui.blockingPanel = Panel("Blocking Panel", canvas, false);
		gui.soundSlider = Make("Sound Slider", gui.settingsPanel, rect: true).AddComponent<Slider>();
		// The handlers ignore the passed value and read the slider fields themselves.
		gui.soundSlider.onValueChanged = value => gui.SoundSlider();
		gui.modeSlider = Make("Mode Slider", gui.settingsPanel, rect: true).AddComponent<Slider>();
		gui.modeSlider.onValueChanged = value => gui.ModeSlider();
		gui.bonus = Label("Bonus", canvas, "0");
		// The same Text objects are handed to the Social Helper below, so both scripts write to
		// one label.
		gui.gpSignIn = Label("GP Sign In", gui.socialPanel, "Sign in");
		gui.fbSignIn = Label("FB Sign In", gui.socialPanel, "Sign in");
		gui.googlePlusButton = MakeButton("Google Plus Button", gui.socialPanel);

		CharacterKeeper keeper = Make("Character Keeper").AddComponent<CharacterKeeper>();
		// CharacterKeeper reaches the character buttons through this bar.
		keeper.characterButtonsParent = (RectTransform)bar.transform;
		SocialHelper social = Make("Social Helper").AddComponent<SocialHelper>();
		social.fbSignInText = gui.fbSignIn;
		social.gpSignInText = gui.gpSignIn;
		Make("Ad Helper").AddComponent<AdHelper>();
		Make("EventSystem").AddComponent<EventSystem>();
	}

	private static void BuildGame()
	{
		GameObject cameraObject = Make("Main Camera");
		// Camera.main searches by this tag; without it CheckVisibility returns at once and
		// OnBecameInvisible is never sent.
		cameraObject.tag = "MainCamera";
		cameraObject.transform.localPosition = new Vector3(0, 0, -10);
		// With aspect 16/9 the half view width is 12 × 16/9 ≈ 21.3, the base of the visibility
		// reach.
		cameraObject.AddComponent<Camera>().orthographicSize = 12;
		cameraObject.AddComponent<CameraController>();

		Transform ropes = Make("Ropes").transform;
		Material[] day = Materials("rope day", 5), night = Materials("rope night", 5);
		Rope last = null;
		// This gives four ropes named "Rope", "Rope 1", "Rope 2" and "Rope 3" at x 0, 9.5, 19 and
		// 28.5; only the last is passed to EnvironmentStuff.
		for (int i = 0; i < 4; i++)
		{
			last = BuildRope(i == 0 ? "Rope" : "Rope " + i, ropes, i * 9.5f, day, night);
		}
		EnvironmentStuff environment = Make("Environment").AddComponent<EnvironmentStuff>();
		environment.lastRope = last;
		// The bonus is a prefab and is no longer in the object list.
		environment.bonus = BuildBonus();

		Transform background = Make("Background").transform;
		// Both tiles share the same two ground prefabs.
		GameObject downDay = BuildGround("down day"), downNight = BuildGround("down night");
		for (int i = 0; i < 2; i++)
		{
			// The tiles sit at x 0 and 59.95, a gap equal to their scale, so they meet edge to
			// edge. The visibility reach for a tile is about 21.3 + 59.95 / 2 ≈ 51.3.
			BuildTile(i == 1 ? "last bg part" : "bg part", background, i * 59.95f, downDay, downNight);
		}

		Transform canvas = Make("Canvas", rect: true).transform;
		RectTransform inGamePanel = Panel("In Game Panel", canvas, true);
		Label("Score In Game", inGamePanel, "0", 40);
		Label("Bonus Number In Game", inGamePanel, "0");
		// The Game Over Panel starts active, like the In Game Panel.
		RectTransform gameOverPanel = Panel("Game Over Panel", canvas, true);

		Game game = Make("Game").AddComponent<Game>();
		Sound(game.gameObject, "click");
		game.inGamePanel = inGamePanel;
		game.gameOverPanel = gameOverPanel;
		game.best = Label("Best  Score Text", gameOverPanel, "Best");
		game.endScore = Label("Score Game Over", gameOverPanel, "0");
		game.endBonus = Label("Bonus Number Game Over", gameOverPanel, "0");
		// One prefab per button name; the first, "w4", is the default.
		game.characters = characters.Select(BuildCharacter).ToArray();
		game.defaultCharacter = game.characters[0];

		// The game scene's Social Helper gets its own sign-in labels inside the Game Over Panel.
		SocialHelper social = Make("Social Helper").AddComponent<SocialHelper>();
		social.fbSignInText = Label("FB Sign In", gameOverPanel, "Sign in");
		social.gpSignInText = Label("GP Sign In", gameOverPanel, "Sign in");
		Make("EventSystem").AddComponent<EventSystem>();
	}

	/// <summary>
	/// A rope of 13 segments, each a child of the one before, hanging from y = 7.
	/// </summary>
	private static Rope BuildRope(string name, Transform parent, float x, Material[] day, Material[] night)
	{
		// The rope root hangs at y 7 and carries the "rope" tag that State uses to list rope
		// positions.
		GameObject g = Make(name, parent, x, 7);
		g.tag = "rope";
		Rope rope = g.AddComponent<Rope>();
		rope.ropeSegments = new RopeSegment[13];
		rope.ropeSegmentColliders = new Collider2D[13];
		rope.ropeSegmentLengths = new float[13];
		rope.ropeSegmentAmplitudes = new float[13];
		rope.ropeDayMaterials = day;
		rope.ropeNightMaterials = night;
		Transform holder = g.transform;
		// Each segment is parented to the previous one, so index 12 is the deepest and the lowest.
		for (int i = 0; i < 13; i++)
		{
			GameObject segment = Make("Rope Segment", holder);
			rope.ropeSegments[i] = segment.AddComponent<RopeSegment>();
			rope.ropeSegments[i].rope = rope;
			rope.ropeSegmentColliders[i] = segment.AddComponent<BoxCollider2D>();
			rope.ropeSegmentColliders[i].isTrigger = true;
			// Each image is assigned day[0] directly; a renderer gets its own copy only on its
			// first read of material.
			Make("Rope Image", segment.transform).AddComponent<Renderer>().material = day[0];
			holder = segment.transform;
		}
		// End Point hangs under the last segment.
		rope.endPoint = Make("End Point", holder).transform;
		// Only segments 10, 11 and 12 are put in the list of segments to move.
		rope.ropeSegmentsToMove = rope.ropeSegments.Skip(10).ToArray();
		g.AddComponent<RopeController>();
		// These two use the 3D Collider type, not Collider2D; Jump Point is a trigger.
		Make("Obstacle", g.transform).AddComponent<Collider>();
		Make("Jump Point", g.transform).AddComponent<Collider>().isTrigger = true;
		return rope;
	}

	private static void BuildTile(string name, Transform parent, float x, GameObject downDay, GameObject downNight)
	{
		GameObject g = Make(name, parent, x);
		// The scale x also sets how wide the renderer counts as in the visibility check.
		g.transform.localScale = new Vector3(59.95f, 1, 1);
		g.AddComponent<Renderer>();
		Background tile = g.AddComponent<Background>();
		tile.up = Make("up", g.transform, 0, 5);
		tile.up.AddComponent<Renderer>();
		tile.downDay = downDay;
		tile.downNight = downNight;
		tile.dayBg = new Material { name = "bg day" };
		tile.nightBg = new Material { name = "bg night" };
		tile.dayUp = new Material { name = "up day" };
		tile.nightUp = new Material { name = "up night" };
		tile.dayDown = new Sprite { name = "down day" };
		tile.nightDown = new Sprite { name = "down night" };
	}

	/// <summary>
	/// This ground piece has only a collider; Prefab removes it from the object list, so only
	/// copies Engine.Clone adds back receive messages or are found.
	/// </summary>
	private static GameObject BuildGround(string name)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<BoxCollider2D>();
		Engine.Prefab(g);
		return g;
	}

	/// <summary>
	/// The prefab is found by its "bonus" tag and has a trigger collider, so contact with it goes
	/// to OnTriggerEnter2D.
	/// </summary>
	private static GameObject BuildBonus()
	{
		GameObject g = new GameObject("Bonus");
		g.tag = "bonus";
		g.AddComponent<Bonus>();
		g.AddComponent<BoxCollider2D>().isTrigger = true;
		g.AddComponent<SpriteRenderer>();
		Engine.Prefab(g);
		return g;
	}

	/// <summary>
	/// A character prefab, tagged with its button's name; its size is halved at Start.
	/// </summary>
	private static GameObject BuildCharacter(string name)
	{
		GameObject g = new GameObject(name);
		g.tag = name;
		g.transform.localScale = new Vector3(2, 2, 1);
		Character character = g.AddComponent<Character>();
		g.AddComponent<Rigidbody2D>().isKinematic = true;
		Sound(g, "hit");
		character.defaultCollider = g.AddComponent<BoxCollider2D>();
		character.fallCollider = g.AddComponent<BoxCollider2D>();
		character.fallCollider.enabled = false;
		GameObject sprite = Make("Sprite", g.transform);
		character.spriteRenderer = sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<SpriteController>().parent = g.transform;
		character.hold = new Sprite { name = name + " hold" };
		character.jump = new Sprite { name = name + " jump" };
		character.fall = new Sprite { name = name + " fall" };
		character.bounce = new Sprite { name = name + " bounce" };
		character.spriteRenderer.sprite = character.hold;
		character.sounds = new[] { new AudioClip { name = "bonus" }, new AudioClip { name = "catch" } };
		Engine.Prefab(g);
		return g;
	}
}
