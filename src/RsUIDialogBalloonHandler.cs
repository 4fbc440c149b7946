/*
 * Plays a looping sequence of dialog balloons for this object once the field balloon panel exists.
 * Start launches the coroutine only when TextList has entries. The coroutine polls each frame
 * until RsUIPanelFieldBalloon.Get is non-null. It then waits StartWaitSeconds and shows each entry
 * for its DisplaySeconds, closes it, and pauses WaitSeconds before the next. After the last entry
 * the cycle restarts from the initial wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RsUIDialogBalloonHandler : MonoBehaviour
{
    public float StartWaitSeconds = 10.0f;
    public List<RsUIDialogData> TextList = new List<RsUIDialogData>();

    public void Start()
    {
        if (TextList.Count > 0)
        {
            StartCoroutine(_PlayDialog());
        }
    }

    private IEnumerator _PlayDialog()
    {
        while (true)
        {
            if (RsUIPanelFieldBalloon.Get != null)
            {
                // The initial wait runs on every cycle. With the default 10 seconds and two
                // entries using the 5 and 1 defaults, one cycle lasts 10 + 6 + 6 = 22 seconds.
                yield return new WaitForSeconds(StartWaitSeconds);

                for (int i = 0; i < TextList.Count; ++i)
                {
                    RsUIDialogData Data = TextList[i];
                    RsUIFieldBalloonInfo BalloonInfo = RsUIPanelFieldBalloon.Get.AddDialogBalloon(this, Data.DisplayText);
                    // If the panel returns no balloon, the entry is skipped without any display or
                    // pause time.
                    if (BalloonInfo != null)
                    {
                        yield return new WaitForSeconds(Data.DisplaySeconds);
                        RsUIPanelFieldBalloon.Get.CloseBalloon(BalloonInfo);
                        yield return new WaitForSeconds(Data.WaitSeconds);
                    }
                }
            }
            else
            {
                yield return null;
            }
        }
    }
}

[System.Serializable]
public class RsUIDialogData
{
    public string DisplayText = string.Empty;
    public float DisplaySeconds = 5.0f;
    public float WaitSeconds = 1.0f;
}
