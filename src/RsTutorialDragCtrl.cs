/*
 * Moves the object each frame for duration seconds after MoveTo is called.
 */
using UnityEngine;

public class RsTutorialDragCtrl : MonoBehaviour 
{
	private Vector3 targetPos;
	private float duration;

	private bool isStart = false;
	private float startTime = 0f;

	public void MoveTo(Vector3 targetPos, float duration) {
		this.targetPos = targetPos;
		this.duration = duration;
		
		isStart = true;
		startTime = Time.time;
	}

	private void Update() {
		if( isStart ) {
			// targetPos acts as a velocity, not a destination. Example: targetPos (1, 0, 0) with
			// duration 2 moves about 2 units per second for 2 seconds, in local space.
			transform.Translate( targetPos * duration * Time.deltaTime );

			if( Time.time > startTime + duration ) {
				isStart = false;
			}
		}
	}
}
