/*
 * Field balloon that applies the current field's zone with a given key as its data context.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


[ContextLink(typeof(CDZone))]
public class RsUIZoneOpenFieldBalloon : RsUIFieldBalloon
{
	public RsUIZoneOpenFieldBalloon() { }

	public void SetUniqueKey(long uniqueKey)
    {
		// The key must fit in an int; the default unchecked cast keeps only its low 32 bits. An
		// unknown zone leaves the context unchanged.
		int zoneUniqueKey = (int)uniqueKey;

		CDZone currentZone = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetZone(zoneUniqueKey);
		if (currentZone != null)
		{
			SetContext(currentZone);
		}
		else
		{
		}
	}
}
