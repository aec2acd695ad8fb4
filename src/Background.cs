/*
 * Keeps a background tile alive across scenes and, at Start, picks day or night materials and
 * spawns the matching lower piece from Game.mode. When no camera sees it, the tile jumps ahead of
 * EnvironmentStuff.lastBackground and becomes the new last tile, so tiles leapfrog into an endless
 * strip.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	public GameObject up;
	public GameObject downDay;
	public GameObject downNight;
	float slideSpeed = 0.3f;
	public Material dayBg;
	public Material nightBg;
	public Material dayUp;
	public Material nightUp;
	public Sprite dayDown;
	public Sprite nightDown;

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad (gameObject);
		transform.SetParent (GameObject.Find ("Background").transform);
		transform.position = new Vector3 (transform.position.x, 0, 0.5f);
		slideSpeed = 0.4f;
	}

	void Start() {
		SetMaterial ();
	}
		
	// Update is called once per frame
	void Update () {
	
	}

	void OnBecameInvisible() {
		// Places this tile 59.95 units right of the last one, keeping z at 0.5 as in Awake; e.g.
		// last at x 100 gives x 159.95.
		transform.position = (Vector3.right * (EnvironmentStuff.lastBackground.position.x + 59.95f) 
			+ Vector3.forward * 0.5f);
		EnvironmentStuff.lastBackground = transform;
	}

	void SetMaterial() {
		GameObject down;
		if (Game.mode == Game.GameMode.day) {
			GetComponent<Renderer> ().material = dayBg;
			up.GetComponent<Renderer> ().material = dayUp;
			down = (GameObject)Instantiate (downDay, transform.position + Vector3.down * (4.09f) 
				+ Vector3.back * 8f, Quaternion.identity);
		} else {
			GetComponent<Renderer> ().material = nightBg;
			up.GetComponent<Renderer> ().material = nightUp;
			down = (GameObject)Instantiate (downNight, transform.position + Vector3.down * (5.1f) 
				+ Vector3.back * 8f, Quaternion.identity);
		}
		down.transform.parent = transform;
	}
}
