/*
 * Holds one sprite collection, with its name copied at construction, and a list of material ids
 * that the manager's registry can use.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsTk2dMaterialLoadInfo
{
	public string CollectionName;
	public tk2dSpriteCollectionData Collection;

	public List<int> MaterialIDList = new List<int>();

	public RsTk2dMaterialLoadInfo(tk2dSpriteCollectionData col)
	{
		Collection = col;
		CollectionName = col.name;
	}
}
