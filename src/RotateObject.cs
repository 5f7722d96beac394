/*
 * Spins the object at a per-second Euler rate, using the rigidbody's MoveRotation when the body is
 * non-kinematic and the Transform otherwise.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {

	private Rigidbody thisRB;
	private Transform thisTransform;

	public Vector3 rotation;
	public Space space;

	void OnEnable()
	{
		if (GetComponentInChildren<Rigidbody> () != null)
			thisRB = GetComponent<Rigidbody> ();
		thisTransform = transform;
	}


	void Update()
	{
		if(thisRB){
			if(!thisRB.isKinematic){
				// Rate times deltaTime gives this frame's step; for example, (0,90,0) at 0.02 s
				// turns 1.8 degrees. It is applied in the body's local frame.
				Quaternion realtimeRotate = Quaternion.Euler(rotation * Time.deltaTime);
				thisRB.MoveRotation (thisRB.rotation * realtimeRotate);
			}
			else{
				thisTransform.Rotate(rotation * Time.deltaTime, space);
			}
		}else{
			thisTransform.Rotate(rotation * Time.deltaTime, space);
		}
	}


}
