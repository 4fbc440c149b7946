/*
 * Draws a guide book list slot that only shows a text message. On spawn, UpdateLayout copies the
 * string from the owner's ItemSlotData into Label_Info, then calls EventExecuteUpdateInfo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenteDex;
using ZenteDex.GameData;

public class RsUILayoutGuideBookLockSlot : RsUILayoutDrawItem
{
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public string info = null;
        public ItemSlotData(string data)
        {
            info = data;
        }
    }

    public UILabel Label_Info = null;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        UpdateLayout(owner);
        return eRsLayoutSpawnResult.UpdateRect;
    }

    public void UpdateLayout(RsUILayoutItem owner)
    {
        if (owner.mDrawData != null)
        {
            var slotData = owner.mDrawData as ItemSlotData;
            if (slotData != null)
            {
                var strInfo = slotData.info;
                RsUtil.SetLabelText(Label_Info, string.Format("{0}", strInfo));
            }
        }

        // Runs even when the owner has no usable draw data.
        EventExecuteUpdateInfo();
    }
}
