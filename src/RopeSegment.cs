/*
 * One rope segment that, while a game is in progress, sets its local z rotation to sin(real time ×
 * freq) × amplitude and resizes itself to length. Resizing moves and scales the image, fits the
 * BoxCollider2D, retiles the texture, and places the Rope Segment and End Point children at the
 * lower end. Rope writes length, amplitude and freq from outside.
 */
using UnityEngine;

public class RopeSegment : MonoBehaviour 
{
	public float length;
	[HideInInspector]
	public Transform ropeImage;

	public Rope rope;
	
	public float phase;
	public float freq;
	public float amplitude;
	public Material ropeMaterial;
	public bool nextIsFirstIsTrigger;
	/// <summary>
	/// Shared by every segment and set true by each Awake; while true, all segments reapply their
	/// length every frame, so Rope's changes show up.
	/// </summary>
	public static bool setLength = true;
	
	void Awake()
	{
		ropeImage = transform.FindChild("Rope Image");
		ropeMaterial = transform.FindChild("Rope Image").GetComponent<Renderer>().material;
		setLength = true;
	}
	
	void Start()
	{
		SetLengthOfRope();
	}
	
	void Update()
	{
		if(Game.gameState == Game.GameState.inGame)
		{
			float mul = Mathf.Sin(Time.realtimeSinceStartup * freq) * amplitude;
			transform.localRotation = Quaternion.Euler(0, 0, mul);

			if(setLength)
			{
				SetLengthOfRope();
			}
		}
	}

	private void SetLengthOfRope()
	{
		ropeImage.localPosition = Vector3.down * (length * 0.5f);

		BoxCollider2D col = GetComponent<BoxCollider2D>();
		col.offset = new Vector2(0, length * -0.5f);
		col.size = new Vector2(0.5f, length);

		ropeImage.localScale = new Vector3(0.5f, length, 1);

		Material ropeMaterial = ropeImage.GetComponent<Renderer>().material;

		// Vertical tiling follows length: 0.45 on a texture 64 pixels high tiles 45/64, about 0.7.
		ropeMaterial.mainTextureScale = new Vector2(1, length * 100 /ropeMaterial.mainTexture.height );

		Transform ropeSegment = transform.FindChild("Rope Segment");
		if(ropeSegment)
		{
			// Example with length 0.6: a solid child sits 0.56 down, a trigger child 0.45 down.
			if(!ropeSegment.GetComponent<Collider2D>().isTrigger)
			{
				ropeSegment.localPosition = Vector3.down * (length - 0.04f);
			}else if(ropeSegment.GetComponent<Collider2D>().isTrigger)
			{
				ropeSegment.localPosition = Vector3.down * (length - 0.05f) + Vector3.up * 0.1f;
			}
		}

		Transform endPoint = transform.FindChild("End Point");
		if(endPoint)
		{
			endPoint.localPosition = Vector3.down * length;
		}
	}
}
