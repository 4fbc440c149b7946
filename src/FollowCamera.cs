/*
 * Moves the camera part of the way to a target each call. Speed is distance × speed, and the step
 * is then eased 25% via Lerp. For example, distance 10, speed 2 and deltaTime 0.02 give a 0.4
 * step, of which 0.1 is applied.
 */
using UnityEngine;

public class FollowCamera{
	public float interpVelocity;
	public float minDistance;
	public float followDistance;
	public Vector3 offset;
	public FollowCamera() {
	}


	public void StartFollow(Vector3 target, Transform cameraTransform, float speed , Vector3 mOffset){
		mOffset *= 0.10f;
		// Uses the offset stored by the previous call. This call's mOffset, scaled by 0.1, takes
		// effect on the next call.
		target += offset;
		Vector3 tempNextpositiom;
		Vector3 tempPosition = cameraTransform.position;
		// Matching z makes the direction ignore depth.
		tempPosition.z = target.z;
		// Set position to target
        Vector3 posNoZ1 = target - tempPosition;
		
	
		{
			this.offset = mOffset;
			this.interpVelocity = posNoZ1.magnitude * speed;
			tempNextpositiom = cameraTransform.position + (posNoZ1.normalized * interpVelocity * Time.deltaTime);
			cameraTransform.position = Vector3.Lerp( cameraTransform.position, tempNextpositiom , 0.25f);
		}
	}

}
