/*
 * Moves a pooled result object from a spawn point toward a target. ShowAction fixes the start
 * point, a random bounce goal and the target, then starts the _ShowAction coroutine after a delay
 * based on its index. The coroutine plays a series of shrinking hops, optionally waits, then hands
 * a curved Bezier path to RsUITweenTransform and waits for its duration. After that it calls the
 * OnComplete hook and then the OnActionFinished callback, once. Each position read or write goes
 * through tweenData.worldSpacePos, which picks world or local space. Subclasses reuse ShowAction
 * and override OnComplete.
 */
using System;
using System.Collections;
using UnityEngine;

public class RsFarmingResultMove : MonoBehaviour, IPoolObject
{
    /// <summary>
    /// The delay grows with createIndex: index 3 × 0.1 waits 0.3 seconds, so objects created
    /// together leave one after another.
    /// </summary>
    public            float                          SpawnGapSeconds = 0.1f;
    /// <summary>
    /// This is the length of the first hop. At 0 or less, the hops and the absorb wait are both
    /// skipped and the object flies straight to the target.
    /// </summary>
    public            float                          BounceSeconds = 0.5f;

    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            int                            BounceCount = 1;
    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            float                          BounceRandomMinRange = 1;
    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            float                          BounceRandomMaxRange = 2;
    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            float                          BounceStartHeight = 1;
    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            float                          BounceMaxHeight = 2;
    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            float                          BounceRangeAttenuationRatio = 0.5f;
    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            float                          BounceHeightAttenuationRatio = 0.5f;
    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            float                          BounceSecondsAttenuationRatio = 1;
    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            AnimationCurve                 BounceHeightCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1),
                                                                                            new Keyframe(1, 1, 1, 0));
    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            AnimationCurve                 BounceMoveCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1),
                                                                                           new Keyframe(1, 1, 1, 0));
    [RsDisplay("BounceSeconds", 0, RsDisplayAttribute.eOperatorKind.Greater)]
    public            float                          AbsorbWaitSeconds = 0.5f;
    /// <summary>
    /// The first control point lies this fraction along the straight line to the target. It is
    /// pushed sideways by Control0Size × that line's length.
    /// </summary>
    public            float                          Control0Pos = 0.25f;
    public            float                          Control0Size = 0.5f;
    public            float                          Control1Pos = 0.75f;
    public            float                          Control1Size = 0.5f;

    /// <summary>
    /// ShowAction rewrites its From, To and both control points on every run.
    /// </summary>
    public            RsUITweenTransformData         tweenData = new RsUITweenTransformData();                            

    public delegate void _OnActionFinished(RsFarmingResultMove move);
    public            _OnActionFinished              OnActionFinished;

    protected         UnityEngine.Vector3            mStartPos = new UnityEngine.Vector3();
    protected         UnityEngine.Vector3            mBounceGoal = new UnityEngine.Vector3();
    protected         UnityEngine.Vector3            mTargetPos = new UnityEngine.Vector3();

    public void SetValueByOther(RsFarmingResultMove other)
    {
        SpawnGapSeconds = other.SpawnGapSeconds;

        BounceSeconds = other.BounceSeconds;
        BounceRandomMinRange = other.BounceRandomMinRange;
        BounceRandomMaxRange = other.BounceRandomMaxRange;
        BounceStartHeight = other.BounceStartHeight;
        BounceMaxHeight = other.BounceMaxHeight;
        BounceCount = other.BounceCount;
        BounceRangeAttenuationRatio = other.BounceRangeAttenuationRatio;
        BounceHeightAttenuationRatio = other.BounceHeightAttenuationRatio;
        BounceSecondsAttenuationRatio = other.BounceSecondsAttenuationRatio;
        BounceHeightCurve = new AnimationCurve(other.BounceHeightCurve.keys);
        BounceMoveCurve = new AnimationCurve(other.BounceMoveCurve.keys);

        AbsorbWaitSeconds = other.AbsorbWaitSeconds;

        Control0Pos = other.Control0Pos;
        Control0Size = other.Control0Size;
        Control1Pos = other.Control1Pos;
        Control1Size = other.Control1Size;

        tweenData.CopyTo(other.tweenData, transform);
    }

    private void SetPosition(UnityEngine.Vector3 pos)
    {
        if (tweenData.worldSpacePos)
        {
            transform.position = pos;
        }
        else
        {
            transform.localPosition = pos;
        }
    }
    private UnityEngine.Vector3 GetPosition()
    {
        if (tweenData.worldSpacePos)
        {
            return transform.position;
        }
        return transform.localPosition;
    }

    public virtual void ShowAction(int createIndex, UnityEngine.Vector3 currentPos, UnityEngine.Vector3 targetPos)
    {
        // The z value is forced to 0 for the start and the target.
        mStartPos = new UnityEngine.Vector3(currentPos.x, currentPos.y + BounceStartHeight, 0);
        mTargetPos = new UnityEngine.Vector3(targetPos.x, targetPos.y, 0);

        SetPosition(mStartPos);

        if (BounceRandomMinRange > 0 && BounceRandomMaxRange > 0)
        {
            var length = ZenteDex.Network.RsNetRandom.CreateRandomSingle(BounceRandomMinRange, BounceRandomMaxRange);
            // CreateRandomNumber(0, 100) % 2 is 0 or 1, which maps to -1 or +1. This picks a left
            // or right hop.
            var dir = ((ZenteDex.Network.RsNetRandom.CreateRandomNumber(0, 100) % 2) - 0.5f) * 2.0f;

            mBounceGoal = currentPos + new UnityEngine.Vector3(length * dir, 0, 0);
        }
        else
        {
            mBounceGoal = currentPos;
        }

        // Disabled so that it does not move the transform while the hops set positions.
        // RsUITweenTransform.Begin drives it again afterwards.
        var tween = GetComponent<RsUITweenTransform>();
        if (tween != null)
        {
            tween.enabled = false;
        }

        var spawnWait = createIndex * SpawnGapSeconds;
        if (spawnWait > 0)
        {
            // Invoke looks the method up by its name string. Renaming DoShowAction breaks this
            // call without any compile error.
            Invoke("DoShowAction", spawnWait);
        }
        else
        {
            DoShowAction();
        }
    }

    private void DoShowAction()
    {
        // The coroutine runs on RsGlobalTimeMgr, so its lifetime is tied to that object, not to
        // this one.
        RsGlobalTimeMgr.Get.StartCoroutine(_ShowAction());
    }

    private IEnumerator _ShowAction()
    {
        // Set again because a delayed Invoke may run long after ShowAction.
        SetPosition(mStartPos);

        //! 튀는 움직임이 활성화된 경우
        if (BounceSeconds > 0)
        {
            var tempStartPos = mStartPos;
            var tempGoalPos = mBounceGoal;
            var tempRemainCount = BounceCount;
            float tempSeconds = BounceSeconds;
            var tempHeight = BounceMaxHeight;
            float elapsedTime = 0;

            while (tempRemainCount > 0)
            {
                --tempRemainCount;

                elapsedTime = 0;

                // The peak of the hop sits at the midpoint x, at the start y plus the current
                // height.
                var tempMidLowPos = (tempGoalPos + tempStartPos) / 2;
                var tempMidHighPos = tempMidLowPos;
                tempMidHighPos.y = tempStartPos.y + tempHeight;

                // 움직이거나 말거나
                if (tempSeconds > 0)
                {
                    // 움직이는 시간동안
                    while (elapsedTime < tempSeconds)
                    {
                        // It yields before advancing, so the first move happens one frame after
                        // the hop starts. Unscaled time keeps the hops running when timeScale is
                        // 0.
                        yield return null;

                        elapsedTime += UnityEngine.Time.unscaledDeltaTime;
                        var t = UnityEngine.Mathf.Clamp01(elapsedTime / tempSeconds);

                        // 상승
                        if (t <= 0.5f)
                        {
                            // In the rising half, t runs 0 to 0.5, which maps ratio from 0 to 1
                            // between the start and the peak.
                            var ratio = t * 2;

                            var y = UnityEngine.Mathf.Lerp(tempStartPos.y, tempMidHighPos.y, BounceHeightCurve.Evaluate(ratio));
                            var x = UnityEngine.Mathf.Lerp(tempStartPos.x, tempMidLowPos.x, BounceMoveCurve.Evaluate(ratio));
                            SetPosition(new UnityEngine.Vector3(x, y, 0));
                        }
                        // 하강
                        else if (t < 1.0f)
                        {
                            // In the falling half, ratio runs back from 1 to 0. The curves are
                            // read in mirror from the goal side: t 0.75 gives ratio 0.5.
                            var ratio = 1.0f - ((t - 0.5f) * 2.0f);

                            var y = UnityEngine.Mathf.Lerp(tempGoalPos.y, tempMidHighPos.y, BounceHeightCurve.Evaluate(ratio));
                            var x = UnityEngine.Mathf.Lerp(tempGoalPos.x, tempMidLowPos.x, BounceMoveCurve.Evaluate(ratio));
                            SetPosition(new UnityEngine.Vector3(x, y, 0));
                        }
                        // 도착
                        else
                        {
                            // Clamp01 makes t 1 once the elapsed time reaches the hop length, so
                            // the last frame snaps exactly to the goal.
                            SetPosition(tempGoalPos);
                        }
                    }
                }

                // Example: start x 2, goal x 3.5, ratio 0.5. Then dis is 0.75, and the next hop
                // runs from 3.5 to 4.25 at the same y.
                var dis = (tempGoalPos.x - tempStartPos.x) * BounceRangeAttenuationRatio;

                tempSeconds *= BounceSecondsAttenuationRatio;
                tempStartPos = tempGoalPos;
                tempGoalPos.x += dis;
                tempHeight *= BounceHeightAttenuationRatio;
            }

            if (AbsorbWaitSeconds > 0)
            {
                yield return new UnityEngine.WaitForSeconds(AbsorbWaitSeconds);
            }
        }

        var currentPos = GetPosition();

        tweenData.mFrom.Trans = null;
        tweenData.mFrom.Pos = new UnityEngine.Vector3(currentPos.x, currentPos.y, 0);
        tweenData.mTo.Trans = null;
        tweenData.mTo.Pos = new UnityEngine.Vector3(mTargetPos.x, mTargetPos.y, 0);

        tweenData.mBezierControl0.Trans = null;
        tweenData.mBezierControl1.Trans = null;

        var dir = mTargetPos - GetPosition();
        // This is perpendicular to the travel line in the xy plane. For travel toward +x, it is
        // (0,-1,0).
        var right = UnityEngine.Vector3.Cross(dir.normalized, UnityEngine.Vector3.forward);
        // Example: from (0,0) to (4,0) with Pos 0.25 and Size 0.5, the control point is (1,-2).
        // Control1 at 0.75 gives (3,-2), so the path bows to one side.
        tweenData.mBezierControl0.Pos = UnityEngine.Vector3.Lerp(currentPos, mTargetPos, Control0Pos) + (right * dir.magnitude * Control0Size);
        tweenData.mBezierControl1.Pos = UnityEngine.Vector3.Lerp(currentPos, mTargetPos, Control1Pos) + (right * dir.magnitude * Control1Size);

        RsUITweenTransform.Begin(gameObject, tweenData, false, false);

        // This waits the tween's duration in scaled time before finishing.
        yield return new UnityEngine.WaitForSeconds(tweenData.Duration);

        // OnComplete runs before the callback. The callback is then cleared, so it fires only once
        // per ShowAction.
        OnComplete();
        if (OnActionFinished != null)
        {
            OnActionFinished(this);
        }
        OnActionFinished = null;
    }

    public virtual void OnSpawned()
    {
    }
    public virtual void OnDespawned()
    {
        // Cleared so that a pooled reuse cannot call a callback left over from the previous use.
        OnActionFinished = null;
    }

    /// <summary>
    /// A hook for subclasses, called when the flight ends.
    /// </summary>
    protected virtual void OnComplete() { }
}
