/*
 * A layout slot with no content of its own: spawning and despawning only call the base, and
 * spawning returns None.
 */
using UnityEngine;

using ZenteDex.Network;

public class RsUILayoutEmptySlot : RsUILayoutDrawItem
{
    public RsUILayoutEmptySlot()
        : base()
    {
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }
}
