/*
 * A layout slot with no content of its own: spawning runs only the base handling, and its SlotData
 * carries no fields.
 */
using UnityEngine;

public class RsUILayoutPagingSlot : RsUILayoutDrawItem
{
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        return eRsLayoutSpawnResult.None;
    }

    public class SlotData : RsUILayoutItem.DrawData
    {
        public SlotData()
        {

        }
    }
}
