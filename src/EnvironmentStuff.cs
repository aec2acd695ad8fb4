using UnityEngine;

public class EnvironmentStuff : MonoBehaviour {
	public Rope lastRope;
	public GameObject bonus;
	private float bonusCreationTime;

	private float randomForBonusCreation = 5;
	public static float ropeTransferDistance;

	/// <summary>
	/// Starting at -9 lets the first bonus appear at the second check, 13 to 15 seconds in: the
	/// check at 5 seconds fails, and later checks come every 8 to 10 seconds.
	/// </summary>
	private float lastBonusTime = -9;

	public static Transform lastBackground = null;


	void Awake () 
	{
		lastBackground = GameObject.Find("last bg part").transform;
	}

	void Start () 
	{
		Invoke("CreateBonus", 5);
	}


	void Update () {
		bonusCreationTime += Time.deltaTime;
	}

	void CreateBonus()
	{
		//bonus creation logic is same as newly created ropes
		//dont instantiate bonus each 3 seconds create in some period like that
		if(bonusCreationTime - lastBonusTime >= 18 && Game.gameState == Game.GameState.inGame)
		{
			// The bonus is placed 5 units before the last rope and 2 above its end point, so it
			// lies on the path toward that rope.
			Instantiate(bonus, new Vector3(lastRope.transform.position.x - 5, lastRope.endPoint.position.y + 2, 0.1f), Quaternion.identity);
			lastBonusTime = bonusCreationTime;
		}
		randomForBonusCreation = Random.Range(8f,10f);
		Invoke("CreateBonus", randomForBonusCreation);
	}

	public void TransferRope(Rope rope)
	{
		// Ropes are recycled: one moved here is placed a fixed step to the right of the current
		// last rope, which keeps the spacing even.
		rope.gameObject.transform.position = lastRope.transform.position + Vector3.right * ropeTransferDistance;
		rope.SetLengthAndAmplitude ();
		rope.EnableColliders (true);
		lastRope = rope;
	}
}
