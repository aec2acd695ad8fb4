/*
 * Scrolls the camera right at cameraSpeed while in game, easing that speed toward a catch-up
 * target when the character is 7 or more units ahead and back toward 1.5 otherwise.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public float cameraSpeed;
	private Transform mainCharacter;
	private Character mainCharacterScript;
	float speedLerpValue;
	float lerpTime = 0.2f;

	// Use this for initialization
	void Start () {
		mainCharacter = GameObject.Find("Character").transform;
		mainCharacterScript = mainCharacter.GetComponent<Character>();
		cameraSpeed = 1.5f;
		speedLerpValue = cameraSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		if (Game.gameState == Game.GameState.inGame) {
			gameObject.transform.Translate(Vector3.right * cameraSpeed * Time.deltaTime);
			float disX = mainCharacter.position.x - transform.position.x;
			
			if (disX >= 7) {
				if (Game.level <= Game.GameLevel.medium) {
					speedLerpValue = 6;
				}
				else {
					speedLerpValue = 8;
				}
				lerpTime = 0.3f;
			}
			else {
				speedLerpValue = 1.5f;
				lerpTime = Time.deltaTime;
			}
			// E.g. at speed 1.5 with target 6 and factor 0.3, one frame gives 1.5 + 0.3 × 4.5 =
			// 2.85.
			cameraSpeed = Mathf.Lerp(cameraSpeed, speedLerpValue, lerpTime);
		}
	}
}
