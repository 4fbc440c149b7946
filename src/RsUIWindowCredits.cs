/*
 * Shows the data version in the credits window on each opening, adding the client table version
 * when that row exists.
 */
using System;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;


public class RsUIWindowCredits : RsUIWindow
{	
	public UILabel Text_DataVersion;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		SettingLabel();
	}
	
	protected override void OnHideBefore()
	{
		base.OnHideBefore();

	}
	
	public void SettingLabel()
	{
		if (null != Text_DataVersion)
		{
			//S:서버 버전, C:클라이언트 버전
			string ver = string.Format("DataVersion : S{0}", RsGlobalGameStatusMgr.Get.dataVersion);
			var dbc = DBC_DataVersion.GetData(1, true);
			if (dbc != null)
			{
				// E.g. server 12 and client 11 give "DataVersion : S12 / C11".
				ver = string.Format("{0} / C{1}",ver, dbc.Version);
			}

			RsUtil.SetLabelText(Text_DataVersion, ver);
		}
	}
}
