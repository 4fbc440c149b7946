/*
 * Lets an object copy itself into a destination passed as System.Object.
 */
using UnityEngine;


public interface IRsCopy
{
	void CopyTo( System.Object destObject);
}
