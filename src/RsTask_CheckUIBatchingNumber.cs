/*
 * Yields one frame at a time until the UI's completed batching number reaches the number given at
 * construction, then waits one more frame.
 */
using System.Collections;
using UnityEngine;

public class RsTask_CheckUIBatchingNumber : RsTask_Base
{
    private long CheckBatchingNumber = -1;

	public RsTask_CheckUIBatchingNumber(long batchingNumber) : base()
	{
		// Weighted as a small task, 100 units.
		m_MyTaskAmount = RsTask.SMALL_TASK_AMOUNT;
		CheckBatchingNumber = batchingNumber;
    }

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
        while (CheckBatchingNumber > RsUIWindow.mUICompleteBatchingNumber)
            yield return null;

        yield return null;
    }

	public override string DebugString() { return string.Format("RsTask_CheckUIBatchingNumber [ number = {0} ]", CheckBatchingNumber); }
}
