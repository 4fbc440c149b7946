/*
 * Starts the patcher's download and reports combined progress to the print once per frame while
 * downloading. Afterwards it initialises the asset loader, finishes the patcher, writes a
 * resource-path action log and reports full progress.
 */
using UnityEngine;
using System.Collections;

public class RsTask_AssetbundlePatch : RsTask_Base
{
	RsPatcher Patch;
	public RsTask_AssetbundlePatch(RsPatcher patcher, int amount) : base()
	{
		m_MyTaskAmount = amount;
		Patch = patcher;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		if (Patch == null)
			yield break;

		RsLoadAsset loadAsset = RsLoadAsset.Instance;

		float fTotalDownprogress = 0.0f;

		Patch.PatchDownStart();

		while (Patch.IsDownLoading())
		{
			// With no files needed the division is skipped, and the previous total is reported
			// again.
			if (Patch.nDownNeedFileCount > 0)
			{
				if (Patch.www != null)
				{
					Patch.fCurDownprogress = Patch.www.progress;
					// Completed files over needed files, plus the current file's progress scaled
					// down by fFilePercentage. For example, 2 of 4 done, current file at 0.5 and
					// fFilePercentage 4 give 0.5 + 0.125 = 0.625.
					fTotalDownprogress = (Patch.fDownCompleteCount / (float)Patch.nDownNeedFileCount) + (Patch.fCurDownprogress / Patch.fFilePercentage);
				}
				else
				{
					fTotalDownprogress = (Patch.downSuccessCount / (float)Patch.nDownNeedFileCount);
				}
			}

			if(print != null)
				print.Output(fTotalDownprogress, true);

			yield return null;
		}

		yield return StartCoroutine(loadAsset.Init());

		Patch.Finish();

		RsPlatformMgr.Get.Write_ActionLog(RsPlatformMgr.eActionLog.ResourcePath, null, null, null);
        if(print != null)
	     	print.Output(1.0f, false);
	}
}
