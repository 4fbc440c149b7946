/*
 * Keeps track of effect controls attached to a skeletal-animation owner. Each RsSkelEffectInfo
 * holds one control with its key, attach mode and target name, and makes itself the control's
 * owner. RsSkelEffectData groups infos under one prefab name and looks them up by key.
 * UpdateTransform is meant to be called again and again: each pass reads the target transform from
 * the owner, then sets position and rotation according to the follow flags.
 */
#define USE_SHARE_MATERIAL

using static LansaNex.Event;
using System;
using UnityEngine;

public class RsSkelEffectInfo : RsEffectOwner
{
    [Flags]
    public enum eKind
    {
        Normal = 1 << 0,
        Skin = 1 << 1,
        Buff = 1 << 2,
        All = int.MaxValue
    }
    public RsSkelEffectInfo(string uniqueKey, RsEffectControl control, eAttachType attach, string targetName)
    {
        this.UniqueKey = uniqueKey;
        this.effectControl = control;
        this.attachType = attach;
        this.attachTargetName = targetName;
        // The control is dereferenced here, so a null control throws; the back reference lets
        // OnDespawnedEffect clear effectControl for this info.
        control.MyOwner = this;
    }

    public string UniqueKey;
    public RsEffectControl effectControl;
    public eAttachType attachType;
    public string attachTargetName;
    /// <summary>
    /// eKind values are bit flags; All is int.MaxValue, which sets every bit except the sign bit.
    /// </summary>
    public eKind effectKind = eKind.Normal;
    public bool isRealMirror = false;

    public void OnEnable()
    {
        if (effectControl != null && effectControl.gameObject != null)
        {
            effectControl.gameObject.SetActive(true);
        }
    }

    public void OnDisable()
    {
        if (effectControl != null && effectControl.gameObject != null)
        {
            effectControl.gameObject.SetActive(false);
        }
    }

    public void Despawn()
    {
        if (effectControl != null)
        {
            RsEffect.DeSpawnEffectCtrl(ref effectControl, false, false);
        }
    }

    private const string strUpdateTransform = "UpdateTransform";

    /// <summary>
    /// These static buffers are shared by all instances, so their values hold only until the next
    /// UpdateTransform call.
    /// </summary>
    private static Vector3 tempPos = new Vector3();
    private static Quaternion tempRot = new Quaternion();
    private static Vector3 tempLossyScale = new Vector3();

    public void UpdateTransform(RsSkelAnimControl owner)
    {
        // Short-circuit order matters: GetEffectTransform is called, and fills tempPos and
        // tempRot, only for a live, following effect; if it returns false nothing is changed.
        if (effectControl != null && effectControl.IsSpawned && LansaNex.Event.IsFollow(attachType)
           && owner.GetEffectTransform(this.attachTargetName, this.attachType, ref tempPos, ref tempRot, strUpdateTransform))
        {
            // The masked test requires every FollowPos bit, so a partial overlap with attachType
            // does not count.
            if ((attachType & eAttachType.FollowPos) == eAttachType.FollowPos)
            {
                this.effectControl.transform.position = tempPos;
            }
            if ((attachType & eAttachType.FollowRot) == eAttachType.FollowRot)
            {
                this.effectControl.transform.rotation = tempRot;
            }
            {
                // Scale is applied whenever the follow check passes, whatever the position and
                // rotation flags are. Taking absolute values turns a mirrored owner scale of (-1,
                // 1, 1) into (1, 1, 1), so the effect is not flipped.
                var lossyScale = owner.GetAnimOwnerLossyScale();
                tempLossyScale.x = Mathf.Abs(lossyScale.x);
                tempLossyScale.y = Mathf.Abs(lossyScale.y);
				tempLossyScale.z = Mathf.Abs(lossyScale.z);
                this.effectControl.ApplyCurrentScale(tempLossyScale, false);
            }
        }
    }

    public override void OnDespawnedEffect(RsEffectControl ctrl)
    {
        // The reference is cleared only for this info's own control; a despawn of any other
        // control leaves it in place.
        if (this.effectControl == ctrl)
            this.effectControl = null;
    }

    public void SetLayerRecursively(int layer)
    {
        if (this.effectControl != null)
        {
            RsUtil.SetLayerRecursively(this.effectControl.gameObject, layer);
        }
    }
}
public class RsSkelEffectData
{
    public string PrefabName;
    public RsSkelEffectInfo[] UniqueInfos;

    public RsSkelEffectData()
    {
    }

    public RsSkelEffectInfo GetEffectInfo(string uniqueKey)
    {
        if (UniqueInfos != null)
        {
            for (int i = 0; i < UniqueInfos.Length; ++i)
            {
                var info = UniqueInfos[i];
                // Null entries are skipped and the first matching key wins, so a later duplicate
                // key is never returned.
                if (info != null && info.UniqueKey == uniqueKey)
                {
                    return info;
                }
            }
        }
        return null;
    }

    public RsSkelEffectInfo AddEffectInfo(string uniqueKey, RsEffectControl control, eAttachType attach, string targetName, RsSkelEffectInfo.eKind kind, bool isRealMirror)
    {
        // Each add copies into a new array one element longer: two entries become three, and the
        // new info goes at index 2. Duplicate keys are not rejected.
        var orgLength = UniqueInfos != null ? UniqueInfos.Length : 0;
        RsSkelEffectInfo[] newInfos = new RsSkelEffectInfo[orgLength + 1];
        if (UniqueInfos != null)
        {
            for (int i = 0; i < UniqueInfos.Length; ++i)
            {
                newInfos[i] = UniqueInfos[i];
            }
        }
        var newInfo = new RsSkelEffectInfo(uniqueKey, control, attach, targetName);
        newInfo.effectKind = kind;
        newInfo.isRealMirror = isRealMirror;
        newInfos[orgLength] = newInfo;
        UniqueInfos = newInfos;
        return newInfo;
    }
}
