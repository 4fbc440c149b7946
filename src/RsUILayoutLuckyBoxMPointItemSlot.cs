/*
 * Renders one lucky-box result slot from an ItemSlotData that pairs a goods record with its lucky
 * box. On spawn it looks up the MPoint value for the goods' grade and hands the goods, that value
 * and the layout parent's UIRect to the result widget, then re-aligns the child widgets. On
 * despawn it releases the result widget's object.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;

public class RsUILayoutLuckyBoxMPointItemSlot : RsUILayoutDrawItem
{
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private DBC_LBGoods m_dbcLBGoods;
        private RsLuckyBoxData m_luckyBoxData;

        public ItemSlotData(DBC_LBGoods dbcLBGoods, RsLuckyBoxData luckyBoxData)
        {
            m_dbcLBGoods = dbcLBGoods;
            m_luckyBoxData = luckyBoxData;
        }

        public DBC_LBGoods dbcLBGoods
        {
            get { return m_dbcLBGoods; }
        }

        public RsLuckyBoxData luckyBoxData
        {
            get { return m_luckyBoxData; }
        }
    }

    public RsUIChildWidgetAlign[] m_reAlignArray;
    public RsUILayoutLBResult m_lbResult;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem ownerItem)
    {
        base.OnSpawnedDrawItem(ownerItem);

        // Draw data of any other type makes the spawn return at once, skipping both the result
        // widget and the re-align.
        ItemSlotData slotData = ownerItem.mDrawData as ItemSlotData;
        if (slotData == null)
            return eRsLayoutSpawnResult.None;

        // 결과물에 관련된 내용
        if (m_lbResult != null)
        {
            // Stays null when the layout or its transform has no parent, and the result widget is
            // then given null.
            UIRect parentUIRect = null;
            if (ownerItem.mLayout != null && ownerItem.mLayout.transform.parent != null)
            {
                parentUIRect = ownerItem.mLayout.transform.parent.GetComponent<UIRect>();
            }

            int itemMPoint = slotData.luckyBoxData.GetItemMPointValueByGrade(slotData.dbcLBGoods.LBItemGrade);
            m_lbResult.SetMPointLBResult(slotData.dbcLBGoods, itemMPoint, parentUIRect);
        }

        // Runs after the result content is set, and also when no result widget is assigned.
        ReAlignAll();
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_lbResult != null)
        {
            m_lbResult.DespawnObject();
        }
    }

    private void ReAlignAll()
    {
        if (m_reAlignArray != null)
        {
            foreach (RsUIChildWidgetAlign align in m_reAlignArray)
            {
                if (align != null)
                {
                    align.ReAlign();
                }
            }
        }
    }
}
