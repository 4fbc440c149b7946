/*
 * Extends the shop slot for ampoule and perfume goods. After the base slot is drawn, it shows the
 * background matching the item kind and the item's first buff value.
 */
using UnityEngine;


using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using System.Collections.Generic;

public class RsUILayoutShopAmpouleSlot : RsUILayoutShopSlot
{
		public GameObject m_AmpouleBg;
		public GameObject m_PerfumeBg;
		public RsUIBuffInfo m_BuffInfo;

		public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
		{
				base.OnSpawnedDrawItem(owner);

				// Only draw data whose type is exactly ItemSlotData is handled here.
				if ((owner.mDrawData != null) && owner.mDrawData.GetType() == typeof(ItemSlotData))
				{
						ItemSlotData data = owner.mDrawData as ItemSlotData;

						if (data != null)
						{
								RsUtil.SetActive(m_AmpouleBg, RsUtil.IsAmpouleItem(data.ItemData));
								RsUtil.SetActive(m_PerfumeBg, RsUtil.IsPerfumeItem(data.ItemData));

								List<BuffValueInfo> result = new List<BuffValueInfo>();
								// Buff values of the item are collected into a new list. The buff
								// widget is hidden when the list is empty.
								RsUtil.AddBuffValueInfo(ref result, data.ItemData);
								
								RsUtil.SetActive(m_BuffInfo, result.Count > 0);
								// Only the first buff value is shown, even when the item has
								// several.
								if (result.Count > 0)
								{
										m_BuffInfo.SettingBuffInfo(result[0]);
								}
						}
				}
				return eRsLayoutSpawnResult.None;
		}
}
