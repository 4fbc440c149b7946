/*
 * Once the tutorial manager is ready, destroys the prologue manager, unloads the opening asset
 * bundle, frees unused assets and forces a garbage collection.
 */
using UnityEngine;
using System.Collections;

public class RsTask_EndPrologue : RsTask_Base
{
	public RsTask_EndPrologue() : base()
	{
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
        while (!RsTutorialManager.GET.IsTutorialReady)
            yield return true;

		RsPrologueMgr.SafeDestroy();
		RsUtil.UnloadAssetBundle(eBundleNameType.sp_Opening, true);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
    }
}
