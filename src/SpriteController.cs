/*
 * When the sprite leaves every camera, ends the game through the parent's Character and destroys
 * the parent 0.1 seconds later.
 */
using UnityEngine;

public class SpriteController : MonoBehaviour {

	public Transform parent;

	void OnBecameInvisible()
	{
		parent.GetComponent<Character>().OnGameOver();
		Destroy(parent.gameObject, 0.1f);
	}
}
