/*
 * Forwards 3D trigger enter and exit to the parent RsFieldDepthTrigger, passing the other
 * collider's parent trigger.
 */
using UnityEngine;

public class FurnitureColliderCtrl : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		if (parentDepthTrigger == null) 
		{
			parentDepthTrigger = gameObject.GetComponentInParent<RsFieldDepthTrigger> ();
		}
	}
	
	RsFieldDepthTrigger parentDepthTrigger = null;
	
	void OnTriggerEnter( Collider coll ){
		if(parentDepthTrigger != null)
		{
			parentDepthTrigger.OnTriggerEnter(coll.GetComponentInParent<RsFieldDepthTrigger>());
		}
	}
	
	void OnTriggerExit( Collider coll ){
		if(parentDepthTrigger != null)
		{
			parentDepthTrigger.OnTriggerExit(coll.GetComponentInParent<RsFieldDepthTrigger>());
		}
	}
	
}
