/*
 * Drives one swinging rope built from RopeSegment children. Their lengths, swing amplitudes and
 * frequency are rolled from Game.level when the rope starts, and their materials follow Game.mode.
 * ropeSegments, ropeSegmentLengths and ropeSegmentAmplitudes are parallel arrays read by the same
 * index, and the code addresses segments by fixed indexes up to 12. While the game runs, Update
 * hands the rope to EnvironmentStuff.TransferRope once the camera is far enough past it. It also
 * eases segment 12 toward the amplitude and frequency targets that SetCharacterInteraction raises,
 * then back to the baseline.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rope : MonoBehaviour 
{
	public RopeSegment[] ropeSegments;
	/// <summary>
	/// Each MoveTriggerSegments call shortens every segment listed here by 0.1.
	/// </summary>
	public RopeSegment[] ropeSegmentsToMove;
	public float[] ropeSegmentLengths;
	public float[] ropeSegmentAmplitudes;
	public Collider2D[] ropeSegmentColliders;
	public Material[] ropeDayMaterials;
	public Material[] ropeNightMaterials;
	public float freq;
	public Transform endPoint;
	public Transform parent;

	public Transform cam;

	/// <summary>
	/// Shared by all ropes and rewritten every frame by Game.SetGameLevel to 13 or 15.
	/// </summary>
	public static float camDistanceToTransfer = 13;

	private bool lerpAmplitude;
	private bool lerpFreq;
	/// <summary>
	/// Targets that segment 12 eases toward; each one snaps back to its baseline once reached.
	/// </summary>
	private float amplitudeLerpValue;
	private float freqLerpValue;

	private List<GameObject> otherRopes = new List<GameObject>();

	void Awake()
	{
		// Only ropes that are tagged and active at this moment are recorded, and NextRope searches
		// just this list.
		GameObject[] ropes = GameObject.FindGameObjectsWithTag("rope");
		
		for(int i = 0;i<ropes.Length;i++)
		{
			if(ropes[i] != this.gameObject)
			{
				otherRopes.Add(ropes[i]);
			}
		}
	}

	void Start()
	{
		cam = GameObject.Find("Main Camera").transform;
		parent = GameObject.Find("Ropes").transform;

		transform.parent = parent;

		SetLengthAndAmplitude();
		
		SetRopeSegments(0, true);
		
		SetRopeMaterial();
	}

	public void MoveTriggerSegments()
	{
		Debug.Log("in MoveTriggerSegments");
		for(int i = 0;i<ropeSegmentsToMove.Length;i++)
		{
			ropeSegmentsToMove[i].length -=0.1f;
		}
	}

	void Update()
	{
		if(Game.gameState == Game.GameState.inGame)
		{
			// Example: with a distance of 13, camera x 20 and rope x 6 give 14, so the rope is
			// transferred.
			if(cam.position.x - transform.position.x >= camDistanceToTransfer)
			{
				FindObjectOfType<EnvironmentStuff>().TransferRope(this);
			}

			LerpAmplitude();
			LerpFreq();
		}
	}

	/// <summary>
	/// Returns the rope with the smallest positive x gap to the right of _rope, or null when none
	/// lies to its right.
	/// </summary>
	public GameObject NextRope(GameObject _rope)
	{
		GameObject nextRope = null;

		float minDistance = float.MaxValue;
		for(int i = 0;i<otherRopes.Count;i++)
		{
			if(otherRopes[i].transform.position.x > _rope.transform.position.x)
			{
				if(otherRopes[i].transform.position.x - _rope.transform.position.x < minDistance)
				{
					nextRope = otherRopes[i];
					minDistance = otherRopes[i].transform.position.x - _rope.transform.position.x;
				}

			}
		}

		return nextRope;
	}

	/// <summary>
	/// With changeAll, every segment copies its own entry; otherwise only the segment at index is
	/// updated.
	/// </summary>
	private void SetRopeSegments(int index, bool changeAll)
	{
		for(int i = 0;i<ropeSegments.Length;i++)
		{
			//change all segments length
			if(changeAll)
			{
				ropeSegments[i].length = ropeSegmentLengths[i];
				ropeSegments[i].amplitude = ropeSegmentAmplitudes[i];
				ropeSegments[i].freq = freq;
			}else if(i == index)//change only one segment length
			{
				ropeSegments[i].length = ropeSegmentLengths[index];
				ropeSegments[i].amplitude = ropeSegmentAmplitudes[index];
				ropeSegments[i].freq = freq;
			}
		}
	}

	/// <summary>
	/// Segments 0–2 share a random length, 3–6 get 0.45 and 7 onward get the level's third length.
	/// Segment 0 alone gets the large random amplitude, 1–6 get 2 and 7 onward get 5. Example on
	/// easy with firstLength 0.4: three segments of 0.4, four of 0.45, then 0.6.
	/// </summary>
	public void SetLengthAndAmplitude()
	{
		float firstLength = 0;
		float secondLength = .45f;
		float thirdLength = 0;
		float firstSegmentAmplitude = 0;
		float afterSecondSegmentAmplitude = 2;
		float lastSegmentAmplitude = 5;

		if(Game.level == Game.GameLevel.easy)
		{
			firstLength = Random.Range(0.321f, 0.512f);
			thirdLength = 0.6f;
			firstSegmentAmplitude = Random.Range(10f, 20f);
			freq = Random.Range(3f, 3.5f);
		}
		else if(Game.level == Game.GameLevel.medium)
		{
			firstLength = Random.Range(0.293f, 0.68f);
			thirdLength = 0.55f;
			firstSegmentAmplitude = Random.Range(10f, 25f);
			freq = Random.Range(3f, 3.5f);
		}
		else if(Game.level == Game.GameLevel.hard)
		{
			firstLength = Random.Range(0.265f, 0.835f);
			thirdLength = 0.5f;
			firstSegmentAmplitude = Random.Range(15f, 30f);
			freq = Random.Range(3f, 3.5f);
		}
		else if(Game.level == Game.GameLevel.veryHard)
		{
			firstLength = Random.Range(0.23f, 1f);
			thirdLength = 0.45f;
			firstSegmentAmplitude = Random.Range(20f, 30f);
			freq = Random.Range(3f, 3.8f);
		}

		for(int i = 0;i<ropeSegmentLengths.Length;i++)
		{
			if(i >= 7)
			{
				ropeSegmentLengths[i] = thirdLength;
				ropeSegmentAmplitudes[i] = lastSegmentAmplitude;
			}
			else if(i >= 3)
			{
				ropeSegmentLengths[i] = secondLength;
				ropeSegmentAmplitudes[i] = afterSecondSegmentAmplitude;
			}else if(i <= 2)
			{
				ropeSegmentLengths[i] = firstLength;
				if(i > 0)
				{
					ropeSegmentAmplitudes[i] = afterSecondSegmentAmplitude;
				}else
				{
					ropeSegmentAmplitudes[i] = firstSegmentAmplitude;
				}
			}
		}

		SetRopeSegments(0, true);

		// The baseline for segment 12's easing is entry 8, which the loop above sets to 5.
		amplitudeLerpValue = ropeSegmentAmplitudes[8];
		freqLerpValue = freq;


	}
	
	public void EnableColliders(bool enable)
	{
		for(int i = 0;i<ropeSegmentColliders.Length;i++)
		{
			ropeSegmentColliders[i].enabled = enable;
		}
	}

	private void SetRopeMaterial()
	{
		if(Game.mode == Game.GameMode.night)
		{
			SetRopeSegmentsMaterial(ropeNightMaterials);
		}else
		{
			SetRopeSegmentsMaterial(ropeDayMaterials);
		}
	}

	private void SetRopeSegmentsMaterial(Material[] mat)
	{
		for(int i = 0;i<ropeSegments.Length;i++)
		{
			// Segments 0–6 take mat[0] and 7–9 take mat[1]; 10, 11 and 12 take mat[2], mat[3] and
			// mat[4]. Later indexes keep their material.
			if(i <= 6)
			{
				ropeSegments[i].transform.FindChild("Rope Image").GetComponent<Renderer>().material = mat[0];
			}else if(i <= 9 && i >= 7)
			{
				ropeSegments[i].transform.FindChild("Rope Image").GetComponent<Renderer>().material = mat[1];
			}
			else if(i == 10)
			{
				ropeSegments[i].transform.FindChild("Rope Image").GetComponent<Renderer>().material = mat[2];
			}
			else if(i == 11)
			{
				ropeSegments[i].transform.FindChild("Rope Image").GetComponent<Renderer>().material = mat[3];
			}
			else if(i == 12)
			{
				ropeSegments[i].transform.FindChild("Rope Image").GetComponent<Renderer>().material = mat[4];
			}
		}
	}

	//characters call
	public void SetCharacterInteraction(string interaction)
	{
		// The interaction string is not read; every call raises segment 12's targets to amplitude
		// 16 and to one above the base frequency.
		lerpAmplitude = true;
		lerpFreq = true;

		amplitudeLerpValue = 16;
		freqLerpValue = freq + 1;
	}

	private void LerpAmplitude()
	{
		// MoveTowards steps 0.2 per frame whatever the frame time: going from 5 to 16 takes 55
		// frames, then the target resets and the way back takes another 55.
		ropeSegments[12].amplitude = Mathf.MoveTowards(ropeSegments[12].amplitude, amplitudeLerpValue, 0.2f);
		
		if(Mathf.Abs(ropeSegments[12].amplitude - amplitudeLerpValue) <= 0.01f)
		{
			amplitudeLerpValue = ropeSegmentAmplitudes[8];
		}
	}

	private void LerpFreq()
	{
		// At 0.02 per frame, the frequency rise of 1 takes 50 frames each way.
		ropeSegments[12].freq = Mathf.MoveTowards(ropeSegments[12].freq, freqLerpValue, 0.02f);

		if(Mathf.Abs(ropeSegments[12].freq - freqLerpValue) <= 0.01f)
		{
			freqLerpValue = freq;
		}
	}
}
