/*
 * Eases this object toward the target's position plus the offset captured at Start, optionally
 * timing each step by real time instead of game time.
 */
using UnityEngine;

public class ObjectFollow : MonoBehaviour {

	public Transform target;
	public float smoothing = 5f;
	public bool ignoreGameTime;
	Vector3 offset;

	//Used for unscaled delta time
	float lastRealTime;


	void Start()
	{
		lastRealTime = Time.realtimeSinceStartup;
		offset = transform.position - target.position;
	}

	void FixedUpdate()
	{
		float myDeltaTime = Time.deltaTime;
		if(ignoreGameTime)
		{
			// The first call also counts the time elapsed since Start.
			myDeltaTime = Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
		}
		Vector3 targetCamPos = target.position + offset;
		// The lerp factor is smoothing times delta; for example, 5 × 0.02 = 0.1 closes 10% of the
		// remaining gap per step, and factors of 1 or more snap to the target.
		transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * myDeltaTime);
	}

}
