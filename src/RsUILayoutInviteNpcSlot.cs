/*
 * Shows one invitable NPC as an icon plus a formatted level, and on click passes that NPC's id to
 * the item info window's InviteNpcFood. OnSpawnedDrawItem keeps the CDInviteNPCSlot from
 * NpcSlotData so the click handler can use it later.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutInviteNpcSlot : RsUILayoutDrawItem
{
    public UISprite m_NpcIconSprite;
    public UILabel m_NpcGFLevel;

    private CDInviteNPCSlot m_NpcSlot;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem ownerItem)
    {
        base.OnSpawnedDrawItem(ownerItem);

        if(ownerItem.mDrawData != null && ownerItem.mDrawData.GetType() == typeof(NpcSlotData)) {
            NpcSlotData npcData = ownerItem.mDrawData as NpcSlotData;
            if(npcData != null) {
                m_NpcSlot = npcData.inviteNPCSlot;
                RsUIAtlasManager.Get.SetSpriteInfo(m_NpcIconSprite, Type_AtlasType.ICONATLAS, npcData.inviteNPCSlot.NpcIcon);
                // The "n0" format adds group separators and shows no decimals, so 12345 becomes
                // 12,345 in a culture that uses commas.
                RsUtil.SetLabelText(m_NpcGFLevel, npcData.inviteNPCSlot.GFLevel.ToString("n0"));
            }
        }
        return eRsLayoutSpawnResult.None;
    }

    public void OnClickInviteNPC() {
        // Does nothing before the slot has been spawned with NPC data.
        if(RsUIMode.WindowItemInfo != null && m_NpcSlot != null)
        {
            RsUIMode.WindowItemInfo.InviteNpcFood(m_NpcSlot.NpcId);
        }
    }
    // --------------------------------------------------------
    public class NpcSlotData : RsUILayoutItem.DrawData
    {
        /// <summary>
        /// NPC slot supplied by the caller. OnSpawnedDrawItem reads its icon, level and id.
        /// </summary>
        protected CDInviteNPCSlot m_inviteNPCSlot;

        public NpcSlotData(CDInviteNPCSlot npcSlot)
        {
            m_inviteNPCSlot = npcSlot;
        }

        public CDInviteNPCSlot inviteNPCSlot
        {
            get { return m_inviteNPCSlot; }
        }
    }
}
