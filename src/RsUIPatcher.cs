/*
 * Copies the shared patcher's download progress into two progress bars and a label each frame
 * while a download runs. Start caches the singleton, and Update does nothing until it exists and
 * reports downloading.
 */
using UnityEngine;

public class RsUIPatcher : MonoBehaviour {

    public UILabel laPatchInfo;
    public UILabel laDownFileName;
    public UIProgressBar CurProgress;
    public UIProgressBar TotalProgress;
    
    private RsPatcher Patch;

    private float fTotalDownprogress;
    // Use this for initialization
    void Start () {
        Patch = RsPatcher.Instance;
	}
	
	// Update is called once per frame
	void Update () {
        if (Patch == null)
        {
            return;
        }
        
        if (Patch.IsDownLoading() == true)
        {
            if (Patch.www != null)
            {
                // Writes the request progress back into the patcher, where CurProgress reads it
                // below.
                Patch.fCurDownprogress = Patch.www.progress;
                // Finished files as a fraction plus the current file's share; for example, 2 done
                // of 4 with progress 0.5 and fFilePercentage 4 gives 0.5 + 0.125 = 0.625.
                fTotalDownprogress = (float)Patch.fDownCompleteCount / Patch.nDownNeedFileCount + Patch.fCurDownprogress / Patch.fFilePercentage;
            }
            else
            {
                // Without an active request only successful files count, and the current-file
                // value keeps its last reading.
                fTotalDownprogress = (float)Patch.downSuccessCount / Patch.nDownNeedFileCount;
            }

            // The file count is 1-based, so with 2 of 4 finished it shows 3/4.
            laPatchInfo.text = string.Format("{0:F2}% ({1}/{2})", fTotalDownprogress * 100, Patch.downSuccessCount + 1, Patch.nDownNeedFileCount);
           
            CurProgress.value = Patch.fCurDownprogress;
            TotalProgress.value = fTotalDownprogress;
        }
	}
}
