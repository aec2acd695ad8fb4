using UnityEngine;

public class Bonus : MonoBehaviour
{
	Transform parent;
	GameObject player;

	void Awake ()
	{
		name = "Bonus";
		parent = GameObject.Find ("Environment").transform;
	}

	// Use this for initialization
	void Start ()
	{
		player = GameObject.Find ("Character");
		transform.parent = parent;
	}

	// Update is called once per frame
	void Update ()
	{
		// Spins 30 degrees per second about z, only while playing.
		if (Game.gameState == Game.GameState.inGame)
			transform.Rotate (Vector3.forward * Time.deltaTime * 30);
	}

	void OnBecameInvisible ()
	{
		// Removed one second after leaving view.
		Destroy (gameObject, 1.0f);
	}
}
