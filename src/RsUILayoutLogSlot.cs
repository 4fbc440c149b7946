/*
 * Shows one text log line taken from an ItemSlotData string.
 */
using ZenteDex.GameData;
using UnityEngine;

using ZenteDex.GameContext;

public class RsUILayoutLogSlot : RsUILayoutDrawItem
{
    public UILabel laLog;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            // 데이터 정보 가져오기
            ItemSlotData slotData = owner.mDrawData as ItemSlotData;
            laLog.text = slotData.mLog;
            // UpdateRect, instead of None, is returned only when new text was written into the
            // label.
            return eRsLayoutSpawnResult.UpdateRect;
        }

        return eRsLayoutSpawnResult.None;
    }

    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public string mLog;

        public ItemSlotData(string strLog)
        {
            mLog = strLog;
        }
    }

    public delegate void _OnDrawItemClick(RsUILayoutItem item);
}
