/*
 * MonoBehaviour carrying one public boolean flag; its Start and Update do nothing.
 */
using UnityEngine;

public class FMEffectExtraParams : MonoBehaviour
{
	public bool ApplyColliderHeight;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
}
