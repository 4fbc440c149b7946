/*
 * Shows one buff row. It looks up the buff description and its value format, puts the formatted
 * value either inside the tooltip text or in a separate value label, and sets the icon; an unknown
 * description hides the row.
 */
using ZenteDex.GameData;
using UnityEngine;

public class RsUIBuffInfo : MonoBehaviour
{
    public UISprite m_BuffIcon;         //버프 아이콘
    public UILabel m_BuffName;          //버프명
    public UILabel m_BuffValue;         //버프수치

    public void SettingBuffInfo(BuffValueInfo buff)
    {
        DBC_BuffDesc DBC = DBC_BuffDesc.GetData((int)buff.BuffDesc);
        DBC_ValueFormatType DBCVAL = (DBC != null) ? DBC_ValueFormatType.GetData((int)DBC.ValueFormat) : null;

        if (DBC != null)
        {
            RsUtil.SetActive(gameObject, true);
            // When ValueInDesc is set, ToolTipDesc is a format string whose {0} receives the
            // formatted value, and the value label is cleared.
            if (DBC.ValueInDesc)
            {
                RsUtil.SetLabelText(m_BuffName, string.Format(DBC.ToolTipDesc, RsUtil.GetBuffValueFormat(DBCVAL, buff.GetValue())));
                RsUtil.SetLabelText(m_BuffValue, string.Empty);
            }
            else
            {
                RsUtil.SetLabelText(m_BuffName, DBC.ToolTipDesc);
                RsUtil.SetLabelText(m_BuffValue, RsUtil.GetBuffValueFormat(DBCVAL, buff.GetValue()));
            }
            RsUIAtlasManager.Get.SetSpriteInfo(m_BuffIcon, DBC.BuffIconAtlasType, DBC.BuffIconSpriteName);
        }
        else
            Empty();
    }

    public void Empty()
    {
        RsUtil.SetActive(gameObject, false);
    }
}
