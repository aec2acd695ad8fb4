using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Follows the player through one run: holds it at the end of the attached rope, launches it on
/// touch release, catches it on the next rope and ends the run when it lands on a "down" object.
/// </summary>
public class Character : MonoBehaviour {

	public Rope attachedRope, collidedRope, previousRope;
	public Transform collidedObject;
	private Rigidbody2D rigidbody;
	private Game game;
	public bool shouldJump, hasFallen, isAttached = true, shouldSlideEndPoint;
	/// <summary>
	/// bestReached latches once per run, so the best score is saved at game over and the score text
	/// grows only on the first catch that passes it.
	/// </summary>
	private bool isTouchingGround, shouldGetBonus, shouldLerpScoreTextSize, bestReached;
	private int score, scoreFontSize, inGameBonus;

	//character sprite
	public SpriteRenderer spriteRenderer;
	public Sprite hold, jump, fall, bounce;

	private float timeCountForFall;

	//sounds bonus --- bounce ---- 
	public AudioClip[] sounds;

	//ingame texts and panels. Object's name are pretty much self explanatory
	public Text bonusText;
	public Text scoreText;
	public RectTransform gameOverPanel, inGamePanel;

	public Collider2D defaultCollider, fallCollider;

	/// <summary>
	/// Only the first touch is read, and a jump fires on its Ended phase, so the jump happens on
	/// release, not on press.
	/// </summary>
	private Touch userTouch;

	void Awake () {

		//set gameState inGame
		Game.gameState = Game.GameState.inGame;

		//reference to game script
		game = GameObject.Find ("Game").GetComponent<Game> ();

		//set the name reason for this behavior is i copy pasted this character object to resources folder
		//which is not going to be choosable but the name might bother when i enter play mode from that folder
		name = "Character";

		//get the attached rope from scene, other values will be set after shoot
		attachedRope = GameObject.Find ("Rope").GetComponent<Rope> ();

		//get the texts from scene
		bonusText = GameObject.Find ("Bonus Number In Game").GetComponent<Text> ();
		scoreText = GameObject.Find ("Score In Game").GetComponent<Text> ();

		//its required for increasing font size as score continues
		scoreFontSize = scoreText.fontSize;

		//get gameOverPanel and make it obscure until gameover
		gameOverPanel = GameObject.Find ("Game Over Panel").GetComponent<RectTransform> ();
		// The panel is found while still active, because GameObject.Find skips inactive objects,
		// then hidden until OnGameOver shows it again.
		gameOverPanel.gameObject.SetActive (false);

		//get InnGamePanel to disable it when gameOver reached
		inGamePanel = GameObject.Find ("In Game Panel").GetComponent<RectTransform> ();
	}

	void Start () {
		// Starting attached, the character would otherwise hit its own rope's colliders straight
		// away.
		attachedRope.EnableColliders (false);//at the start, because this character starts attached to the rope, there isn't another rope to collide or trigger with, so disable its colliders
		collidedRope = null;//no rope, has collided with yet, so set null
		collidedObject = null;//refrence to the object which the character has collided with
		previousRope = null;//character is attached to the first rope, so no previous rope can be, set null
		// Halving runs on every Start, so the size in the scene or prefab must be twice the size
		// wanted in play.
		transform.localScale /= 2;//halve the character's size
		rigidbody = GetComponent<Rigidbody2D>();//refrence to its component 2d rigidbody
		bonusText.text = inGameBonus.ToString();
		scoreText.text = score.ToString();

		// The default of 1 here must match the one in HoldRope and OnGameOver, or the first best
		// would be judged against a different value.
		Debug.Log ("best is " + PlayerPrefs.GetInt ("best", 1).ToString ());
	}

	void Update () {
		//Check if has tapped touch 
		if (Input.touchCount > 0) {

			//get touch information
			userTouch = Input.GetTouch (0);

			//new pointer event data with reference to EventSystem trigger image
			PointerEventData pointer = new PointerEventData (EventSystem.current);

			//set its position on where we hit the screen
			pointer.position = Input.mousePosition;

			//list to store the results
			List<RaycastResult> raycastResults = new List<RaycastResult> ();

			//fire.
			EventSystem.current.RaycastAll (pointer, raycastResults);

			//if we hit every other ui, prevent not ui objects from hiding / interacting behind that ui
			if (raycastResults.Count > 0) {
				// Any UI hit under the pointer swallows the touch, so buttons on the in-game panel
				// never also trigger a jump.
				return;
			} else {
				//if we only hit the trigger object
				if (userTouch.phase == TouchPhase.Ended && !shouldJump) {
					shouldJump = true;
					isAttached = false;
					Jump ();
				}
			}


		}

		if (hasFallen) {
			timeCountForFall += Time.deltaTime;//count time how long character has fallen

			Debug.Log ("isTouchingGround " + isTouchingGround);

			// Waiting a full second on the ground lets the fall play out before physics is frozen;
			// leaving the ground resets isTouchingGround, so the freeze waits until it is back on.
			if (timeCountForFall >= 1 && isTouchingGround) {
				rigidbody.isKinematic = true;//it is true, because when character fall to the one of the object(ground with "down" phrase in its name,
				//that means, that character is dead) behind of the screen, you cant see it. Cause of that, character also rotates with the vector of point that
				//physics roles apply to. Even of setting its position to Vector2.zero, it took time to go there
				//so, I detect if it has fallen or not, stop all its physics roles with isKinematic's value 'true'



			
				hasFallen = false;//if hasFallen has false, dont update this part anymode


				timeCountForFall = 0;//set it again
			}
		}
		if (shouldLerpScoreTextSize) {
			// Shrinks one point per frame back to the stored base size; this relies on the size
			// having grown by a whole number, as the +10 in HoldRope does, or the == test is never
			// met.
			scoreText.fontSize--;
			if (scoreText.fontSize == scoreFontSize) {
				shouldLerpScoreTextSize = false;
			}
		}
	}

	void LateUpdate()
	{
		// Sliding runs before the attached pose, so while it is on the rotation comes from the
		// lerp and not from the rope's parent.
		if (shouldSlideEndPoint) {
			SlideToEndPoint ();
		}

		if (!shouldJump && isAttached) 
		{
			if (!shouldSlideEndPoint) 
			{
				// While sliding, the rotation is left to SlideToEndPoint so the catch eases in
				// instead of snapping.
				transform.rotation = attachedRope.endPoint.parent.rotation;
			}
			transform.position = attachedRope.endPoint.position;
		} 
		else if (shouldJump)
		{
			transform.rotation = Quaternion.identity;
		}
	}

	void SlideToEndPoint()
	{
		Quaternion endPointRotation = attachedRope.endPoint.rotation;
		transform.rotation = Quaternion.Lerp(transform.rotation, endPointRotation, 0.2f);
		
		// Each frame closes 20% of the gap, so the slide stops once within 5 degrees rather than
		// chasing an exact match.
		if(Quaternion.Angle(transform.rotation, attachedRope.endPoint.rotation) <= 5)
		{
			shouldSlideEndPoint = false;
		}
	}

	void Jump()
	{
		if (Game.gameState != Game.GameState.gameOver)
		{
			// Velocity is set before isKinematic is cleared so the first physics step already
			// carries the launch speed.
			rigidbody.velocity = GetVelocity ();
			
			rigidbody.isKinematic = false;
			spriteRenderer.sprite = jump;
			shouldSlideEndPoint = false;
			
			// The rope just left turns to triggers with its colliders off, so the character passes
			// through it on the way out.
			attachedRope.SetCharacterInteraction ("trigger");
			attachedRope.EnableColliders (false);
		}

	}

	void OnTriggerEnter2D(Collider2D _other)
	{
		Rope triggeredRope = null;

		if (Game.gameState == Game.GameState.inGame)
		{
			HoldRope (_other, triggeredRope);
		}

	}

	void HoldRope(Collider2D other, Rope triggeredRope)
	{
		if (other.name.Contains ("Rope Segment")) 
		{
			triggeredRope = other.GetComponent<RopeSegment> ().rope;
			if (shouldJump && !isAttached) 
			{
				// Excluding the current, the last bounced and the previous rope means only a new
				// rope scores; touching one of these again adds nothing.
				if (triggeredRope != attachedRope && triggeredRope != collidedRope && triggeredRope != previousRope)
				{
					score++;
					scoreText.text = score.ToString();
					Game.score = score;//store it for sharing with friends
					
					// Snapping to the end point straight away keeps the character from hanging at
					// the segment it happened to touch.
					transform.position = triggeredRope.endPoint.position;
					isAttached = true;
					shouldJump = false;
					shouldSlideEndPoint = true;
					
					// previousRope is kept so its colliders can be switched back on at the next
					// collision (see OnCollisionEnter2D).
					previousRope = attachedRope;
					attachedRope = triggeredRope;
					rigidbody.isKinematic = true;
					spriteRenderer.sprite = hold;
					
					// A bonus picked up in the air is only counted once the next rope is caught,
					// so a bonus followed by a fall adds nothing.
					if (shouldGetBonus) 
					{
						//get bonuses from player preferences count 
						//according to this count we can show characters or player shouldt able to select them
						//so after this preferenxces we must store it again
						int total = PlayerPrefs.GetInt("bonus",0);
						total++;
						
						inGameBonus++;
						PlayerPrefs.SetInt("bonus",total);
						bonusText.text = inGameBonus.ToString();
						
						shouldGetBonus = false;
					}

					if (score > PlayerPrefs.GetInt ("best", 1) && !bestReached) {
						Debug.Log ("best is " + PlayerPrefs.GetInt ("best", 1).ToString ());
						shouldLerpScoreTextSize = true;
						bestReached = true;
						scoreText.fontSize += 10;
					}

					if (Game.gameState == Game.GameState.inGame)
					{
						// sounds[1] is the catch sound and sounds[0] the bonus sound, so the order
						// of the sounds array in the inspector matters.
						GetComponent<AudioSource>().PlayOneShot(sounds[1]);
					}
				}
			}
			triggeredRope.SetCharacterInteraction ("trigger");


		} 
		else if(other.tag.Equals("bonus"))
		{
			if (!GetComponent<AudioSource>().isPlaying && Game.gameState == Game.GameState.inGame)
			{
				GetComponent<AudioSource>().PlayOneShot(sounds[0]);
			}

			// The bonus object is destroyed on contact so it can't be picked up twice.
			Destroy(other.gameObject);
			shouldGetBonus = true;
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{

		if (previousRope != null) 
		{
			//statement allows character to slide on the rope, without colliding first rope which it is attached
			previousRope.EnableColliders (true);
		}
		// Any object whose name contains "down" counts as the ground that ends the run.
		if (other.transform.name.Contains ("down")) 
		{
			//this object is the one of the object behind the main camera, that way i can learn that character has fallen	
			spriteRenderer.sprite = fall;

			collidedObject = other.transform;
			
			hasFallen = true;
			isTouchingGround = true;

			if (Game.gameState == Game.GameState.inGame && !GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().Play();
			}

			// Switching from the default collider to the fall collider changes the body's shape
			// for the fall pose.
			if(defaultCollider.enabled)
			{
				defaultCollider.enabled = false;
			}

			if(!fallCollider.enabled)
			{
				fallCollider.enabled = true;
			}

			OnGameOver ();
			

		} 
		else if (other.transform.name.Contains ("Rope Segment") && !isAttached)
		{
			//this object is the one of the segments of rope
			if (Game.gameState == Game.GameState.inGame && !GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().Play();
			}

			collidedObject = other.transform;

			collidedRope = other.transform.GetComponent<RopeSegment> ().rope;
			spriteRenderer.sprite = bounce;

			// A bounce makes every segment from index 7 on of the rope that was hit solid, so the
			// lower part can be bounced on; a rope with 7 or fewer segments stays unchanged.
			HandleRopeTrigger(collidedRope);
		}
	}

	void OnCollisionExit2D(Collision2D other)
	{
		if (other.transform.name.Contains ("down")) 
		{
			isTouchingGround = false;	
		}
	}

	public void OnGameOver()
	{
		//note to me,this behavior doesn't belong this script, better to decide which object implies gameover on collision
		//and to what
		game.GameOver ();

		// The state is set after game.GameOver() runs, so that call still sees inGame.
		Game.gameState = Game.GameState.gameOver;


		//prevent errors
		if (Game.gameState != Game.GameState.inGame && gameOverPanel != null && gameObject != null)
		{
			gameOverPanel.gameObject.SetActive(true);

			if (gameObject.activeSelf)
			{

				//get reference to target texts
				GameObject bestScoreParameter = gameOverPanel.transform.FindChild ("Best  Score Text").gameObject;
				
				GameObject gameOverBonusInGame = GameObject.Find ("Bonus Number Game Over");
				GameObject scoreInGame = GameObject.Find ("Score Game Over");

				//config parameters
				scoreInGame.GetComponent<Text>().text = score.ToString();
				gameOverBonusInGame.GetComponent<Text>().text = bonusText.text;
				
				inGamePanel.gameObject.SetActive(false);

				// When no best was reached the best-score label is hidden; when one was, the new
				// best is only stored here at game over.
				if (!bestReached)
				{
					bestScoreParameter.SetActive(false);
				}
				else
				{
					// Only reached when bestReached is set, so the stored best only ever rises.
					PlayerPrefs.SetInt("best",score);
					Debug.Log ("best is " + PlayerPrefs.GetInt ("best", 1).ToString ());
				}
			}
		}
	}

	Vector2 GetVelocity()
	{
		// 10 is the fallback when there is no attached rope.
		float diff = 10;

		if (attachedRope != null) 
		{
			//find velocity on the attached rope, when you jump, because it doesnt make diffrence with others
			diff = attachedRope.NextRope(attachedRope.gameObject).transform.position.x - attachedRope.transform.position.x;
		}

		// The vertical part depends only on height: at y = 7.5 the jump is flat, at y = 2.5 it is
		// 0.5, so the launch velocity becomes (10, 5).
		float helper = (7.5f - transform.position.y) / 10;//this function returns faster velocity if only distance is high

		// The horizontal speed is always 10; diff is worked out but not used here.
		return 10 * new Vector2(1, helper);//for appropriate jump due to distance, so we dont shoot to the sky, we have fixed x and changing y
	}

	void HandleRopeTrigger(Rope _rope)
	{
		RopeSegment.setLength = false;//desired for sake of making more complex rope.
		for (int i = 7; i < _rope.ropeSegmentColliders.Length; i++) 
		{
			Debug.Log("before length of ropeSegments " + _rope.ropeSegmentLengths[i]);
			_rope.ropeSegmentColliders [i].isTrigger = false;
			Debug.Log("after length of ropeSegments " + _rope.ropeSegmentLengths[i]);
		}
	}
}
