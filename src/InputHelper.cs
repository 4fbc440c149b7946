using System.Collections.Generic;
using UnityEngine;

public class InputHelper : MonoBehaviour
{
    private static TouchCreator lastFakeTouch;

	// Returns the current list of touches.

	public static List<Touch> GetTouches( )
	{
		// Add actual Touch objects
		var touches = new List<Touch>( );
		// Only real touches are included. A new list is built each call, so callers may modify it.
		touches.AddRange( Input.touches );

		return touches;
	}
};
