/*
 * Forwards 2D trigger enter and exit to the parent RsFieldDepthChecker. It passes the other
 * collider's parent checker, which may be null.
 */
using UnityEngine;

public class FlatTileColliderCtrl : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		if (parentObject == null) 
		{
			parentObject = gameObject.GetComponentInParent<RsFieldDepthChecker> ();
		}
	}
	
	RsFieldDepthChecker parentObject;
	
	void OnTriggerEnter2D( Collider2D coll ){
		if(parentObject != null)
		{
			parentObject.OnTriggerEnter(coll.GetComponentInParent<RsFieldDepthChecker>());
		}
	}
	
	void OnTriggerExit2D( Collider2D coll ){
		if(parentObject != null)
		{
			parentObject.OnTriggerExit(coll.GetComponentInParent<RsFieldDepthChecker>());
		}
	}
	
}
