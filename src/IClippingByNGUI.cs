/*
 * Supplies clipping components and child objects to hide, given an init flag.
 */
using UnityEngine;


public interface IClippingByNGUI
{
	RsRendererClippingByNGUI[] GetClippingByNGUIs( bool init );
	GameObject[] GetHideChildByUI( bool init );
}
