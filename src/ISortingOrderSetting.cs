/*
 * Accepts a sorting layer name and a sorting order to set on an object.
 */
using UnityEngine;


public interface ISortingOrderSetting
{
	void SettingSortingOrder( string sortinglayerName, int sortingOrder );
}
