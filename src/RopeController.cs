/*
 * Swings its object about z by a sine of real time plus shift, scaled by speed and range, holding
 * still while timeScale is 0. When the camera is 12 to 13 units past it and the jump point has no
 * child named Jumper, it turns the obstacle into a solid collider and the jump point into a
 * trigger.
 */
using UnityEngine;


public class RopeController : MonoBehaviour 
{
	private Collider jumpPointCollider;
	private Collider obstacleCollider;
	private Collider selfCollider;

	private float range;
	private float shift;
	private float speed;

	private float randomForRopePosition;
	private bool isScaleSet;

	void Awake()
	{
		obstacleCollider = transform.FindChild("Obstacle").GetComponent<Collider>();
	}

	void Start()
	{
		jumpPointCollider = transform.FindChild("Jump Point").GetComponent<Collider>();
	}

	void Update()
	{
		if(Time.timeScale != 0)
		{
			transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin( (Time.realtimeSinceStartup + shift) * speed) * range);
		}

		if(Camera.main.transform.position.x - transform.position.x >= 12)
		{
			if(Camera.main.transform.position.x - transform.position.x <= 13)
			{
				DoInvisibleJob();
			}
		}
	}

	private void DoInvisibleJob()
	{
		if(jumpPointCollider.transform.FindChild("Jumper") == null)
		{
			DoColliderJobs();
		}
	}

	private void DoColliderJobs()
	{
		obstacleCollider.enabled = true;
		obstacleCollider.isTrigger = false;
		jumpPointCollider.enabled = true;
		jumpPointCollider.isTrigger = true;
	}
}
