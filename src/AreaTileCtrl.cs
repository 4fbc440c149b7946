/*
 * A Unity component whose Start and Update hooks are empty, so it adds no behavior.
 */
using UnityEngine;

public class AreaTileCtrl : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
