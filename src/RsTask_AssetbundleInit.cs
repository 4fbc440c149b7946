/*
 * Chooses asset setup by load type. Resource prefabs need nothing, and local bundles only
 * initialise the asset loader. Otherwise the patcher checks for files. Pending files queue a patch
 * task right after this one, weighted 1000 per file; with no pending files, the loader is
 * initialised and the patcher finished here.
 */
using UnityEngine;
using System.Collections;

public class RsTask_AssetbundleInit : RsTask_Base
{
	public RsTask_AssetbundleInit(int taskAmount) : base()
	{
		m_MyTaskAmount = taskAmount;
		m_ChildTaskAmount = 1000;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		RsLoadAsset loadAsset = RsLoadAsset.Instance;

		eAssetBuldleLoadType nType = loadAsset.buildinfo.CurrentAssetBundleLoadType;
		if (nType == eAssetBuldleLoadType.Resources_Prefab)
			yield break;

		if (nType == eAssetBuldleLoadType.Local_Bundle)
		{
			yield return StartCoroutine(loadAsset.Init());
			yield break;
		}

		RsPatcher Patch = RsPatcher.Instance;
		yield return StartCoroutine(Patch.PatchCheck());

		if (Patch.DownLoadFileCount > 0)
		{
			// If CheckDiskSpace returns false, no patch task is queued.
			if (Patch.CheckDiskSpace())
			{
				RsTask.Get.AddTaskAtNext(new RsTask_AssetbundlePatch(Patch, 1000 * Patch.DownLoadFileCount));
			}
		}
		else
		{
			// No patch task follows, so the child amount reserved in the constructor is cleared.
			m_ChildTaskAmount = 0;
			yield return StartCoroutine(loadAsset.Init());
			Patch.Finish();
		}
	}
}
