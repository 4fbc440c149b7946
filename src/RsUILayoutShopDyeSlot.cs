/*
 * Shop slot variant that spawns with the base shop-slot behavior only and returns None.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;


public class RsUILayoutShopDyeSlot : RsUILayoutShopSlot
{    
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        return eRsLayoutSpawnResult.None;
    }
}
