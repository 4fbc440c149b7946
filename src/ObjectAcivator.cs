/*
 * Exposes two public methods that turn this component's own GameObject on or off.
 */
using UnityEngine;

public class ObjectAcivator : MonoBehaviour { 

	public void SetActive()
	{
		gameObject.SetActive (true);
	}
	
	public void SetDeActive()
	{
		gameObject.SetActive (false);
	}
}
