/*
 * Keeps a registry of UI balloons pinned to positions in the game field, grouped first by balloon
 * kind and then by a 64-bit key. The key is usually a field object's client key, but can be a zone
 * ID, a pet UID or a Unity instance ID. AddBalloon creates or refreshes an entry, and
 * UpdateBalloonTransform takes an instance from BalloonPool, built from the template field that
 * matches the kind. RemoveBalloon hands the instance back to the pool under the kind's integer
 * value. Most Setting... methods mark every entry of a kind, re-add the entries that still qualify
 * (which clears their mark), then sweep whatever is still marked. LateUpdate projects each stored
 * world position to UI space every frame while the game is playing.
 */
using UnityEngine;
using System;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.Collections.Generic;
using ZenteDex.Network;

/// <summary>
/// Unity adds a UIPanel and a SpawnPool to the same GameObject when this script is attached. Awake
/// reads the UIPanel, and LateUpdate uses it for depth.
/// </summary>
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(PathologicalGames.SpawnPool))]
public class RsUIPanelFieldBalloon : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Awake and returned by Get. OnDestroy clears it only while it still
    /// points at this component, so destroying an older panel leaves a newer panel's registration
    /// in place.
    /// </summary>
    static private RsUIPanelFieldBalloon m_instance = null;

    /// <summary>
    /// Cached in Awake. LateUpdate takes its cached transform's z so that moving the panel changes
    /// only x and y.
    /// </summary>
    UIPanel MyPanel;

    /// <summary>
    /// Templates passed to BalloonPool.UseItem in SpawnBalloon, which picks one per kind in its
    /// switch. For most kinds a null template means nothing is spawned, and the entry keeps a null
    /// Balloon.
    /// </summary>
    public RsUIFieldBalloon Button_OpenZone;
    public RsUIFieldBalloon Button_EditZone;
    public RsUIFieldBalloon UI_UpgradeProgress;
    public RsUIFieldBalloon Button_DefaultBalloonIcon;
    public RsUIFieldBalloon Dialog;
    public RsUIFieldBalloon FriendVisitHeartBalloon;
    public RsUIFieldBalloon ShortCutBalloon;
    public RsUIFieldBalloon UILink_Balloon;
    public RsUIFieldBalloon Button_Cash_Food;
    public RsUIFieldBalloon Indicator_Inven_Free;
    public RsUIFieldBalloon Button_SummonNPC_Spawn;
    public RsUIFieldBalloon Button_SummonNPC_Despawn;
    public RsUIFieldBalloon AmpouleBalloon;
    public RsUIFieldBalloon ObjectXBalloon;
    public RsUIFieldBalloon HottimeEventBalloon;

    /// <summary>
    /// Static switch read by DestroyAllDespawned. While it is false, that method does not forward
    /// to the pool.
    /// </summary>
    public static bool IsDestroyAllDespawned = true;
    [System.NonSerialized]
    public RsUIPool BalloonPool = new RsUIPool();

    /// <summary>
    /// Two-level registry: balloon kind, then unique key, then the entry for one balloon. An entry
    /// can hold a null Balloon after a failed spawn. UpdateBalloonTransform, which LateUpdate calls
    /// for every entry, retries the spawn each frame.
    /// </summary>
    private Dictionary<Ref_BalloonIconType, Dictionary<long, RsUIFieldBalloonInfo>> KindDic = new Dictionary<Ref_BalloonIconType, Dictionary<long, RsUIFieldBalloonInfo>>();

    /// <summary>
    /// Singleton accessor. It returns null before any panel's Awake and after the registered panel
    /// is destroyed.
    /// </summary>
    public static RsUIPanelFieldBalloon Get
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Registers the singleton and wires the pool's attach nodes, creating the UseNode and
    /// UnUseNode children if they are missing. The unused node is moved to
    /// RsUIPool.UnUsedItemWorldPos, so items parked under it sit at that position.
    /// </summary>
    void Awake()
    {
        m_instance = this;
        MyPanel = gameObject.GetComponent<UIPanel>();
        BalloonPool.UseAttachNode = RsUtil.FindChildOrMake(transform, "UseNode");
        BalloonPool.UnUseAttachNode = RsUtil.FindChildOrMake(transform, "UnUseNode");
        BalloonPool.UnUseAttachNode.transform.position = RsUIPool.UnUsedItemWorldPos;
    }

    void Start()
    {

    }

    public void OnDestroy()
    {
        if (m_instance == this) m_instance = null;
    }

    /// <summary>
    /// Creates or refreshes the entry for (kind, uniqueKey) and returns it. The result is non-null
    /// on every path, though its Balloon may be null. Calling it again with a known key reuses the
    /// same entry and balloon, overwriting layer, position, callbacks and the effect flag, and
    /// clearing IsRemoveFlag. The callbacks and effectOn reach the balloon through Init only when
    /// it is first spawned; on reuse they are only stored in the entry, which CloseBalloon reads.
    /// </summary>
    public RsUIFieldBalloonInfo AddBalloon(Ref_BalloonIconType kind, long uniqueKey, int srcLayer, Vector3 worldPos,
            RsUITweenAnimPlayer.eTweenSelfState tweenSelfState,
            RsUIFieldBalloon._OnClick onClick = null, RsUIFieldBalloon._OnTweenEnableComplete onTweenEnabled = null,
            RsUIFieldBalloon._OnTweenDisableComplete onTweenDisabled = null, bool effectOn = false)
    {
        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        // The inner map for a kind is made on first use, so the kind appears in KindDic from its
        // first AddBalloon until RemoveBalloon(kind) drops it.
        if (KindDic.TryGetValue(kind, out uniqueKeyDic) == false)
        {
            uniqueKeyDic = new Dictionary<long, RsUIFieldBalloonInfo>();
            KindDic[kind] = uniqueKeyDic;
        }

        RsUIFieldBalloonInfo balloonInfo = null;
        // A duplicate key reaches the existing entry here instead of creating a second one, so
        // there is at most one balloon per kind and key.
        if (uniqueKeyDic.TryGetValue(uniqueKey, out balloonInfo) == false)
        {
            balloonInfo = new RsUIFieldBalloonInfo();
            balloonInfo.Kind = kind;
            balloonInfo.UniqueKey = uniqueKey;
            uniqueKeyDic[uniqueKey] = balloonInfo;
        }

        balloonInfo.SrcLayer = srcLayer;
        balloonInfo.SrcWorldPos = worldPos;
        balloonInfo.OnClick = onClick;
        balloonInfo.OnTweenEnabled = onTweenEnabled;
        balloonInfo.OnTweenDisabled = onTweenDisabled;
        // Clearing the flag lets a balloon that is re-added between SetRemoveFlagAll and
        // DoRemoveByFlag survive the sweep.
        balloonInfo.IsRemoveFlag = false;
        balloonInfo.IsEffectOn = effectOn;


        // Spawns the balloon if the entry has none yet, then places it at the projected position.
        UpdateBalloonTransform(balloonInfo);

        // None and Max are not real animation states, so they skip the tween. A failed spawn skips
        // it as well.
        if (tweenSelfState != RsUITweenAnimPlayer.eTweenSelfState.None &&
            tweenSelfState != RsUITweenAnimPlayer.eTweenSelfState.Max &&
                balloonInfo.Balloon != null)
        {
            balloonInfo.Balloon.SetTweenSelfAnimation(tweenSelfState);
        }

        return balloonInfo;
    }

    /// <summary>
    /// Maps the entry's stored field position to UI space, then into this panel's local space. A
    /// new balloon is spawned with z forced to 0; an existing balloon gets the full local position,
    /// including z. If spawning fails, Balloon stays null and the next call tries again.
    /// </summary>
    void UpdateBalloonTransform(RsUIFieldBalloonInfo balloonInfo)
    {
        Vector3 srcUIPos = RsCamera.FieldPos_To_UIPos(balloonInfo.SrcWorldPos);
        // worldToLocalMatrix turns the UI-space point into this transform's local coordinates, so
        // the result stays correct after LateUpdate moves the panel.
        Vector3 balloonPos = transform.worldToLocalMatrix.MultiplyPoint(srcUIPos);

        // Only an entry without a balloon spawns here. Refreshes of a live entry just move it.
        if (balloonInfo.Balloon == null)
        {
            balloonInfo.Balloon = SpawnBalloon(balloonInfo.Kind, balloonInfo.UniqueKey, new Vector3(balloonPos.x, balloonPos.y, 0.0f),
                            balloonInfo.OnClick, balloonInfo.OnTweenEnabled, balloonInfo.OnTweenDisabled, balloonInfo.IsEffectOn);
        }

        if (balloonInfo.Balloon != null)
        {
            balloonInfo.Balloon.transform.localPosition = balloonPos;
        }
    }

    /// <summary>
    /// Looks up the entry and closes it. Returns false when the key is unknown or the entry has no
    /// balloon.
    /// </summary>
    public bool CloseBalloon(Ref_BalloonIconType kind, long uniqueKey)
    {
       return  CloseBalloon(GetBalloonInfo(kind, uniqueKey));
    }
    /// <summary>
    /// Closes in one of two ways. With a disable callback set, it starts the Disable tween and
    /// returns true, and the entry is removed later by that callback
    /// (OnTweenDisable_DefaultBalloonIcon, in every caller here that sets one). Without a callback,
    /// it removes the entry at once. An entry with a null Balloon stays registered, and false is
    /// returned.
    /// </summary>
    public bool CloseBalloon(RsUIFieldBalloonInfo balloonInfo)
    {
        if (balloonInfo != null && balloonInfo.Balloon != null)
        {
            if (balloonInfo.OnTweenDisabled != null)
            {
                balloonInfo.Balloon.SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable);
                return  true;
            }
            else
            {
                // Disable 호출 없으면 그냥 제거.
                return  RemoveBalloon(balloonInfo.Kind, balloonInfo.UniqueKey);
            }
        }

        return false;
    }

    /// <summary>
    /// Applies the CloseBalloon split to every entry of a kind. Entries with a disable callback
    /// stay registered until their tween callback removes them; the others are removed after the
    /// loop.
    /// </summary>
    public void CloseBalloonAll(Ref_BalloonIconType kind)
    {
        List<long> uniqueKeyList = new List<long>();
        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        // An unknown kind does nothing, and the removal loop below then runs zero times.
        if (KindDic.TryGetValue(kind, out uniqueKeyDic) == true)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, RsUIFieldBalloonInfo> pair in uniqueKeyDic)
            {
                RsUIFieldBalloonInfo balInfo = pair.Value;
                if (balInfo != null)
                {
                    if (balInfo.OnTweenDisabled != null)
                    {
                        balInfo.Balloon.SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable);
                    }
                    else
                    {
                        uniqueKeyList.Add(balInfo.UniqueKey);
                    }
                }
            }
        }

        // Removal runs after the enumeration has ended, because RemoveBalloon deletes from the
        // dictionary that the foreach walks, and changing it mid-loop throws.
        for (int i = 0; i < uniqueKeyList.Count; ++i)
        {
            long unqKey = uniqueKeyList[i];
            RemoveBalloon(kind, unqKey);
        }
    }
    /// <summary>
    /// Returns the entry's balloon to the pool and deletes the entry. The result is true if the key
    /// was registered, even when it had no balloon. The generic type given to UnUseItem matches the
    /// concrete type SpawnBalloon used for that kind, and unlisted kinds fall back to
    /// RsUIFieldBalloon. An emptied inner map for the kind stays in KindDic.
    /// </summary>
    protected bool RemoveBalloon(Ref_BalloonIconType kind, long uniqueKey)
    {
        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        if (KindDic.TryGetValue(kind, out uniqueKeyDic) == true)
        {
            RsUIFieldBalloonInfo balloonInfo = null;

            if (uniqueKeyDic.TryGetValue(uniqueKey, out balloonInfo) == true)
            {
                if (balloonInfo != null && balloonInfo.Balloon != null)
                {
                    // CRAFTING below uses RsUIUILinkBalloon because SpawnBalloon builds it from
                    // the same UILink_Balloon template as UI_LINK.
                    if (kind == Ref_BalloonIconType.UPGRADEPROGRESS)
                    {
                        BalloonPool.UnUseItem<RsUIUpgradeProgressFieldBalloon>(balloonInfo.Balloon as RsUIUpgradeProgressFieldBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.ZONEOPEN)
                    {
                        BalloonPool.UnUseItem<RsUIZoneOpenFieldBalloon>(balloonInfo.Balloon as RsUIZoneOpenFieldBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.EDITMODE_ZONE)
                    {
                        BalloonPool.UnUseItem<RsUIZoneEditFieldBalloon>(balloonInfo.Balloon as RsUIZoneEditFieldBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.DIALOG)
                    {
                        BalloonPool.UnUseItem<RsUIDialogFieldBalloon>(balloonInfo.Balloon as RsUIDialogFieldBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.FRIENDHEART)
                    {
                        BalloonPool.UnUseItem<RsUIFriendVisitHeartBalloon>(balloonInfo.Balloon as RsUIFriendVisitHeartBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.SHORTCUT)
                    {
                        BalloonPool.UnUseItem<RsUIShortCutBalloon>(balloonInfo.Balloon as RsUIShortCutBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.UI_LINK)
                    {
                        BalloonPool.UnUseItem<RsUIUILinkBalloon>(balloonInfo.Balloon as RsUIUILinkBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.CRAFTING)
                    {
                        BalloonPool.UnUseItem<RsUIUILinkBalloon>(balloonInfo.Balloon as RsUIUILinkBalloon, (int)kind);//
                    }
                    else
                    {
                        BalloonPool.UnUseItem<RsUIFieldBalloon>(balloonInfo.Balloon, (int)kind);
                    }
                    // Cleared so that anything still holding this entry, such as a placement
                    // object's UIBalloonInfo, no longer points at a pooled instance.
                    balloonInfo.Balloon = null;
                }

                // The entry is dropped even when it had no balloon, so a failed spawn does not
                // keep retrying in LateUpdate after removal.
                uniqueKeyDic.Remove(uniqueKey);
                return  true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns every balloon of one kind to the pool and removes the kind's whole inner map from
    /// KindDic, so the next AddBalloon of that kind starts a fresh map. The inner map is only read
    /// inside the loop, and KindDic changes after the loop, so neither enumeration is disturbed.
    /// Returns false if the kind had no map.
    /// </summary>
    public bool RemoveBalloon(Ref_BalloonIconType kind)
    {
        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        if (KindDic.TryGetValue(kind, out uniqueKeyDic) == true)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, RsUIFieldBalloonInfo> pair in uniqueKeyDic)
            {
                RsUIFieldBalloonInfo balInfo = pair.Value;
                if (balInfo != null && balInfo.Balloon != null)
                {
                    if (kind == Ref_BalloonIconType.UPGRADEPROGRESS)
                    {
                        BalloonPool.UnUseItem<RsUIUpgradeProgressFieldBalloon>(balInfo.Balloon as RsUIUpgradeProgressFieldBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.ZONEOPEN)
                    {
                        BalloonPool.UnUseItem<RsUIZoneOpenFieldBalloon>(balInfo.Balloon as RsUIZoneOpenFieldBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.EDITMODE_ZONE)
                    {
                        BalloonPool.UnUseItem<RsUIZoneEditFieldBalloon>(balInfo.Balloon as RsUIZoneEditFieldBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.FRIENDHEART)
                    {
                        BalloonPool.UnUseItem<RsUIFriendVisitHeartBalloon>(balInfo.Balloon as RsUIFriendVisitHeartBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.SHORTCUT)
                    {
                        BalloonPool.UnUseItem<RsUIShortCutBalloon>(balInfo.Balloon as RsUIShortCutBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.UI_LINK)
                    {
                        BalloonPool.UnUseItem<RsUIUILinkBalloon>(balInfo.Balloon as RsUIUILinkBalloon, (int)kind);//
                    }
                    else if (kind == Ref_BalloonIconType.CRAFTING)
                    {
                        BalloonPool.UnUseItem<RsUIUILinkBalloon>(balInfo.Balloon as RsUIUILinkBalloon, (int)kind);//
                    }
                    else
                    {
                        BalloonPool.UnUseItem<RsUIFieldBalloon>(balInfo.Balloon, (int)kind);
                    }
                    balInfo.Balloon = null;
                }
            }

            // Removing the map also drops entries whose Balloon was null.
            KindDic.Remove(kind);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns the live balloon for a key, or null when the kind or key is unknown or the entry
    /// never spawned.
    /// </summary>
    public RsUIFieldBalloon GetBallon(Ref_BalloonIconType kind, long uniqueKey)
    {
        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        if (KindDic.TryGetValue(kind, out uniqueKeyDic) == true)
        {
            RsUIFieldBalloonInfo balInfo = null;
            if (uniqueKeyDic.TryGetValue(uniqueKey, out balInfo) == true)
            {
                return balInfo.Balloon;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the registry entry itself, which can hold a null Balloon. CloseBalloon(kind, key)
    /// depends on this lookup.
    /// </summary>
    public RsUIFieldBalloonInfo GetBalloonInfo(Ref_BalloonIconType kind, long uniqueKey)
    {
        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        if (KindDic.TryGetValue(kind, out uniqueKeyDic) == true)
        {
            RsUIFieldBalloonInfo balInfo = null;
            if (uniqueKeyDic.TryGetValue(uniqueKey, out balInfo) == true)
            {
                return balInfo;
            }
        }
        return null;
    }
    /// <summary>
    /// First half of the mark-and-sweep refresh: marks every entry of a kind. AddBalloon clears the
    /// mark for any key added again before DoRemoveByFlag runs. For example, if keys 10, 20 and 30
    /// are marked and only 20 is re-added, the sweep removes 10 and 30.
    /// </summary>
    public void SetRemoveFlagAll(Ref_BalloonIconType kind)
    {
        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        if (KindDic.TryGetValue(kind, out uniqueKeyDic) == true)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, RsUIFieldBalloonInfo> pair in uniqueKeyDic)
            {
                RsUIFieldBalloonInfo balInfo = pair.Value;
                if (balInfo != null)
                {
                    balInfo.IsRemoveFlag = true;
                }
            }
        }
    }
    /// <summary>
    /// Second half: removes every entry that is still marked, through RemoveBalloon, so its balloon
    /// goes back to the pool. Keys are collected first so the inner map is not changed while it is
    /// being enumerated.
    /// </summary>
    public void DoRemoveByFlag(Ref_BalloonIconType kind)
    {
        List<long> removeKeyList = new List<long>();
        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        if (KindDic.TryGetValue(kind, out uniqueKeyDic) == true)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, RsUIFieldBalloonInfo> pair in uniqueKeyDic)
            {
                RsUIFieldBalloonInfo balInfo = pair.Value;
                if (balInfo != null)
                {
                    if (balInfo.IsRemoveFlag == true)
                    {
                        removeKeyList.Add(pair.Key);
                    }
                }
                else
                {
                    removeKeyList.Add(pair.Key);
                }
            }
        }

        for (int i = 0; i < removeKeyList.Count; ++i)
        {
            long key = removeKeyList[i];
            RemoveBalloon(kind, key);
        }
    }

    /// <summary>
    /// Takes a pooled instance from the template for the kind, using the kind's integer as the pool
    /// slot, and runs any setup specific to that kind. It then calls Init with the callbacks and
    /// sets localPos. The pool is asked for Vector3.zero, and the real position is applied
    /// afterwards. Returns null when the template is missing or the pool gives nothing back.
    /// </summary>
    RsUIFieldBalloon SpawnBalloon(Ref_BalloonIconType kind, long uniqueKey, Vector3 localPos,
                RsUIFieldBalloon._OnClick onClick = null, RsUIFieldBalloon._OnTweenEnableComplete onTweenEnabled = null,
                RsUIFieldBalloon._OnTweenDisableComplete onTweenDisabled = null, bool effectOn = false)
    {
		RsUIFieldBalloon balloon = null;

        switch (kind)
        {
            case Ref_BalloonIconType.ZONEOPEN:
            {
		        if (Button_OpenZone != null)
		        {
                    RsUIZoneOpenFieldBalloon zoneOpenBalloon = BalloonPool.UseItem<RsUIZoneOpenFieldBalloon>(Button_OpenZone.gameObject, Vector3.zero, (int)kind);
                    if (zoneOpenBalloon != null)
                    {
                        // A zone-open balloon is given its key, which SettingZoneOpenBalloon sets
                        // to the zone ID. OnClick_OpenZone receives that same key.
                        zoneOpenBalloon.SetUniqueKey(uniqueKey);
			            balloon = zoneOpenBalloon;
                    }
		        }
            }
            break;
            case Ref_BalloonIconType.EDITMODE_ZONE:
            {
		        if (Button_EditZone != null)
		        {
                    RsUIZoneEditFieldBalloon zoneOpenBalloon = BalloonPool.UseItem<RsUIZoneEditFieldBalloon>(Button_EditZone.gameObject, Vector3.zero, (int)kind);
                    if (zoneOpenBalloon != null)
                    {
                        // For edit-zone balloons the key is a zone ID that SettingZoneEditBalloon
                        // passed in from an int, so the cast back to int keeps its value. A
                        // missing zone-list row shows an empty name.
                        int zoneNum = (int)uniqueKey;
                        DBC_ZoneList DBC_Zone = DBC_ZoneList.GetData(zoneNum);
                        if (DBC_Zone != null)
                        {
                            zoneOpenBalloon.SetData(zoneNum,DBC_Zone.Name);
                        }
                        else
                        {
                            zoneOpenBalloon.SetData(zoneNum, string.Empty);
                        }

                        balloon = zoneOpenBalloon;
                    }
		        }
            }
            break;
            case Ref_BalloonIconType.UPGRADEPROGRESS:
            {
                // The key handed to SetUpgradeProgressInfo is the field object's client key, as
                // set by SettingUpgradeProgressBalloon.
                RsUIUpgradeProgressFieldBalloon upgradeBalloon = BalloonPool.UseItem<RsUIUpgradeProgressFieldBalloon>(UI_UpgradeProgress.gameObject, Vector3.zero, (int)kind);
                if (upgradeBalloon != null)
                {
                    upgradeBalloon.SetUpgradeProgressInfo(uniqueKey);
                    balloon = upgradeBalloon;
                }
            }
            break;
            case Ref_BalloonIconType.DIALOG:
            {
                // Dialog balloons get no kind-specific setup here. AddDialogBalloon sets their
                // text after spawning.
                if (Dialog != null)
                {
                    balloon = BalloonPool.UseItem<RsUIDialogFieldBalloon>(Dialog.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            case Ref_BalloonIconType.FRIENDHEART:
            {
                if (FriendVisitHeartBalloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIFriendVisitHeartBalloon>(FriendVisitHeartBalloon.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            case Ref_BalloonIconType.SHORTCUT:
            {
                if (ShortCutBalloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIShortCutBalloon>(ShortCutBalloon.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            // UI_LINK and CRAFTING are both built from UILink_Balloon as RsUIUILinkBalloon.
            // AddUILinkBalloon and AddCraftingBalloon cast to that type to set the icon and
            // sub-state.
            case Ref_BalloonIconType.UI_LINK:
            {
                if (ShortCutBalloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIUILinkBalloon>(UILink_Balloon.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            case Ref_BalloonIconType.CRAFTING:
            {
                if (ShortCutBalloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIUILinkBalloon>(UILink_Balloon.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            // These kinds use the plain RsUIFieldBalloon type, which matches the fallback branch
            // in RemoveBalloon.
            case Ref_BalloonIconType.FRIENDCASHFOOD:
            {
                if (Button_Cash_Food != null)
                {
                    balloon = BalloonPool.UseItem<RsUIFieldBalloon>(Button_Cash_Food.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            case Ref_BalloonIconType.INVENFREE:
            {
                if (Indicator_Inven_Free != null)
                {
                    balloon = BalloonPool.UseItem<RsUIFieldBalloon>(Indicator_Inven_Free.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            case Ref_BalloonIconType.SUMMONNPC:
            {
                if (Button_SummonNPC_Spawn != null)
                {
                    balloon = BalloonPool.UseItem<RsUIFieldBalloon>(Button_SummonNPC_Spawn.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            case Ref_BalloonIconType.UNSUMMONNPC:
            {
                if (Button_SummonNPC_Despawn != null)
                {
                    balloon = BalloonPool.UseItem<RsUIFieldBalloon>(Button_SummonNPC_Despawn.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            case Ref_BalloonIconType.AMPOULE:
            {
                if (AmpouleBalloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIFieldBalloon>(AmpouleBalloon.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            case Ref_BalloonIconType.NOTARGETUSEITEM:
            {
                if (ObjectXBalloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIFieldBalloon>(ObjectXBalloon.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            case Ref_BalloonIconType.HOTTIMEEVENT:
            {
                if (HottimeEventBalloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIFieldBalloon>(HottimeEventBalloon.gameObject, Vector3.zero, (int)kind);
                }
            }
            break;
            // Kinds without their own case here, such as FARMINGRESULT, MARKETSALE, MARKETSOLD,
            // FRIENDFOOD and CLEANFOOD, share Button_DefaultBalloonIcon. Their callers then set
            // the icon image.
            default:
            {
		        if (Button_DefaultBalloonIcon != null)
		        {
			        balloon = BalloonPool.UseItem<RsUIFieldBalloon>(Button_DefaultBalloonIcon.gameObject, Vector3.zero, (int)kind);
		        }
            }
            break;
        }

		if (balloon != null) 
		{
			// Init is the only place the click and tween callbacks reach the balloon, and it runs
			// once per spawn.
			balloon.Init(kind, uniqueKey, onClick, onTweenEnabled, onTweenDisabled, effectOn);
			balloon.gameObject.transform.localPosition = localPos;
			return balloon;
		}

		return null;
    }    

    // 주의! Field 풍선 말고는 사용하지 말자!
    bool DespawnBalloon(Ref_BalloonIconType kind, long uniqueKey)
    {
        // Returns the balloon to the pool as the base type but keeps the entry, so the next
        // UpdateBalloonTransform (for example in LateUpdate) spawns a new balloon for it. Returns
        // true if the key is registered.
        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        if (KindDic.TryGetValue(kind, out uniqueKeyDic) == true)
        {
            RsUIFieldBalloonInfo balInfo = null;
            if (uniqueKeyDic.TryGetValue(uniqueKey, out balInfo) == true)
            {
                if (balInfo != null && balInfo.Balloon != null)
                {
                    BalloonPool.UnUseItem<RsUIFieldBalloon>(balInfo.Balloon, (int)kind);
                    balInfo.Balloon = null;
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rebuilds UI link balloons for every field object that has a placed instance. In edit mode,
    /// or with a null field, nothing is re-added, so the sweep removes every UI link balloon.
    /// AddUILinkBalloon decides for each object whether it qualifies.
    /// </summary>
    public void SettingUILinkBalloon(CDField cdField, bool IsEditMode)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.UI_LINK);

        if (IsEditMode == false && cdField != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, ZenteDex.GameContext.CDFieldObject> pair in cdField.FieldObjectDic)
            {
                if (pair.Value != null)
                {
                    // A field object with no placed instance is skipped, so a balloon it already
                    // had stays marked and is swept.
                    RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(pair.Value.FieldObject_ClientKey);
                    if (placementObj != null)
                    {
                        AddUILinkBalloon(placementObj, false);
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.UI_LINK);
    }

    /// <summary>
    /// Runs the same mark and sweep for CRAFTING balloons. They are rebuilt outside edit mode, or
    /// during an NPC visit even in edit mode; otherwise every CRAFTING balloon is removed.
    /// </summary>
    public void SettingUpgradeObjectBalloon(CDField cdField, bool IsEditMode,bool IsNpcVisit = false)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.CRAFTING);

        if (IsEditMode == false || IsNpcVisit)
        {
            if (cdField != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<long, ZenteDex.GameContext.CDFieldObject> pair in cdField.FieldObjectDic)
                {
                    if (pair.Value != null)
                    {
                        CheckUpgradeBalloon(pair.Value,IsNpcVisit);
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.CRAFTING);
    }

    /// <summary>
    /// Adds a crafting balloon, without the show tween, for one object that has a placed instance.
    /// It neither marks nor sweeps, so CRAFTING entries for other objects are left as they are.
    /// </summary>
    public void CheckUpgradeBalloon(ZenteDex.GameContext.CDFieldObject fieldObject,bool IsNpcVisit)
    {
        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
        if (placementObj != null)
        {
                AddCraftingBalloon(placementObj, false, IsNpcVisit);
        }
    }

    /// <summary>
    /// Marks INVENFREE balloons, then re-adds one for each object in the edit field whose item data
    /// has UseSlot false. It does the same for ObjectManager's attachObject when its item also has
    /// UseSlot false. IsForceHideFree skips both, so the sweep removes them all.
    /// </summary>
    public void SettingInvenFreeBalloon(bool IsForceHideFree)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.INVENFREE);

        if(IsForceHideFree == false)
        {
            CDField cdField = CDEditMode.Get.EditField;
            if (cdField != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<long, ZenteDex.GameContext.CDFieldObject> pair in cdField.FieldObjectDic)
                {
                    // Objects with no context data or no item data are skipped, and so are items
                    // with UseSlot true.
                    if (pair.Value != null && pair.Value.ItemData != null && pair.Value.ItemData.UseSlot == false)
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(pair.Value.FieldObject_ClientKey);
                        if (placementObj != null)
                        {
                            AddInvenFreeBalloon(placementObj, false);
                        }
                    }
                }
            }

            // attachObject is a Component, so the bare truth test uses Unity's overloaded null
            // check, which also counts a destroyed object as missing.
            if (ObjectManager.instance != null && ObjectManager.instance.attachObject &&
                ObjectManager.instance.attachObject.contextData != null && ObjectManager.instance.attachObject.contextData.ItemData != null)
            {
                if (ObjectManager.instance.attachObject.contextData.ItemData.UseSlot == false)
                {
                    AddInvenFreeBalloon(ObjectManager.instance.attachObject, false);
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.INVENFREE);
    }

    /// <summary>
    /// Anchors at the renderer's bounds center when the object has a renderer, otherwise at its
    /// grid center; most other kinds use BalloonPosition instead. No click callback is passed. The
    /// entry is stored on the placement object. Because AddBalloon returns a non-null entry, null
    /// comes back only for a null object.
    /// </summary>
    public RsUIFieldBalloonInfo AddInvenFreeBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (null == placementObject)
            return null;

        Vector3 worldPos = placementObject.GridCenterPosition;

        if (placementObject.MyRenderer != null)
            worldPos = placementObject.MyRenderer.bounds.center;

        RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.INVENFREE, placementObject.contextData.FieldObject_ClientKey, RsGameLayer.Field,
                    worldPos, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
                    null, null, OnTweenDisable_DefaultBalloonIcon);

        if (balloonInfo != null)
        {
            placementObject.UIBalloonInfo = balloonInfo;
            return balloonInfo;
        }

        return null;
    }

    /// <summary>
    /// Adds a UI link balloon when the item's UI link type has a data row with a non-empty
    /// BalloonIconName. Returns the entry even when the spawned balloon is not an
    /// RsUIUILinkBalloon; in that case the icon, state and UIBalloonInfo are not set.
    /// </summary>
    public RsUIFieldBalloonInfo AddUILinkBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (placementObject != null && placementObject.contextData != null
            && placementObject.contextData.ItemData != null)
        {
            DBC_UiLinkType dbc_balloon = DBC_UiLinkType.GetData((int)placementObject.contextData.ItemData.UiLinkType);
            if (dbc_balloon != null && string.IsNullOrEmpty(dbc_balloon.BalloonIconName) == false)
            {
                // In MyHome with the field-icon option off, summon-NPC items and wardrobe links
                // get no balloon. Returning null leaves any existing entry for them marked, so the
                // caller's sweep removes it.
                if(RsGlobalLocalDBMgr.Get.GameOption.Field_Icon_ON == false && ObjectManager.instance.CurFieldType == FieldType.MyHome)
                {

                    DBC_ItemData itemData = placementObject.contextData.ItemData;
                    if (itemData.IsSummonNpc)
                        return null;

                    if (itemData.UiLinkType == Ref_UiLinkType.WARDROBE)
                        return null;
                }

                RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.UI_LINK, placementObject.contextData.FieldObject_ClientKey, RsGameLayer.Field,
                  placementObject.BalloonPosition, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
                  this.OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);
                
                // 추가 처리.
                if (balloonInfo != null)
                {
                    // The icon and the Normal sub-state exist only on the link balloon type, so a
                    // spawn that produced another type, or none, skips them.
                    RsUIUILinkBalloon linkBalloon = balloonInfo.Balloon as RsUIUILinkBalloon;
                    if (linkBalloon != null)
                    {
                        if (balloonInfo != null && balloonInfo.Balloon != null)
                        {
                              balloonInfo.Balloon.SetIconImage(dbc_balloon.BalloonIconName);
                        }

                        placementObject.UIBalloonInfo = balloonInfo;
                        linkBalloon.SetState(eRsUISubState.Balloon_Crafting_Normal);
                    }
                    
                    return balloonInfo;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Takes the crafting type and icon name from the first Play_Crafting action controller whose
    /// crafting type has a data row. During an NPC visit, meeting a Play_Crafting controller with
    /// CraftObjItemId 0 before a match returns null at once. With no match or an empty icon name,
    /// nothing is added and null is returned. In MyHome with field icons off, some item types are
    /// filtered out before the balloon is added.
    /// </summary>
    public RsUIFieldBalloonInfo AddCraftingBalloon(RsPlacementObject placementObject, bool showAction, bool IsNpcVisit)
    {
        if (placementObject != null && placementObject.contextData != null)
        {
            {
                // Max marks that no crafting type was found; the check below tests for it.
                Ref_CraftType CraftingType = Ref_CraftType.Max;
                string balloonIconName = string.Empty;
                for (int i = 0; i < placementObject.ActionCtrls.Length; ++i)
                {
                    RsFieldActionCtrl actionCtrl = placementObject.ActionCtrls[i];
                    if (actionCtrl != null && actionCtrl.ActionType == RsFieldActionCtrl.eActionType.Play_Crafting)
                    {
                        // This runs before the data lookup, so a zero-item controller ends the
                        // search even if a later controller would match.
                        if(IsNpcVisit && actionCtrl.CraftObjItemId == 0)
                            return null;

                        DBC_CraftType dbCraftType = DBC_CraftType.GetData((int)actionCtrl.CraftingType);
                        if (dbCraftType != null)
                        {
                            CraftingType = actionCtrl.CraftingType;
                            balloonIconName = dbCraftType.BalloonIconName;
                            break;
                        }
                    }
                }

                CDFieldObject cdFiedlObject = placementObject.contextData;
                if (cdFiedlObject != null)
                {
                    DBC_ItemData itemData = placementObject.contextData.ItemData;

                    // For example, if controller 0 is Play_Crafting with no data row and
                    // controller 1 is Play_Crafting with one, the loop skips 0 and takes 1's type
                    // and icon name.
                    if (CraftingType != Ref_CraftType.Max && string.IsNullOrEmpty(balloonIconName) == false)
                    {
                        if(RsGlobalLocalDBMgr.Get.GameOption.Field_Icon_ON == false && ObjectManager.instance.CurFieldType == FieldType.MyHome)
                        {
                            // Enum comparison uses the underlying values, so this range covers
                            // every crafting type declared from WOODENCRAFTING to ALCHEMY. Items
                            // in that range with no upgrade state get no balloon.
                            if (itemData.CraftObjType >= Ref_CraftType.WOODENCRAFTING && itemData.CraftObjType <= Ref_CraftType.ALCHEMY && cdFiedlObject.UpgradeState == eFieldObjectState.None)
                                return null;

                            if (itemData.IsSummonNpc)
                                return null;

                            if (itemData.UiLinkType == Ref_UiLinkType.WARDROBE)
                                return null;
                        }

                        // Re-adding an existing key refreshes the entry and its tween but keeps
                        // the same pooled balloon.
                        RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.CRAFTING, placementObject.contextData.FieldObject_ClientKey, RsGameLayer.Field,
                          placementObject.BalloonPosition, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
                          this.OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);

                        // 추가 처리.
                        if (balloonInfo != null)
                        {
                            RsUIUILinkBalloon craftingBalloon = balloonInfo.Balloon as RsUIUILinkBalloon;
                            if (craftingBalloon != null)
                            {
                                if (balloonInfo != null && balloonInfo.Balloon != null)
                                {
                                    balloonInfo.Balloon.SetIconImage(balloonIconName);
                                }
                                placementObject.UIBalloonInfo = balloonInfo;
                                // When the item is upgradeable, UpgradeReady, UpgradeProgress and
                                // UpgradeFinish map to the Upgrade, Progress and Complete
                                // sub-states, and any other state shows Normal. Items that are not
                                // upgradeable show Normal.
                                if(itemData.Upgradeable)
                                {
                                    if (cdFiedlObject.UpgradeState == eFieldObjectState.UpgradeReady)
                                    {
                                        craftingBalloon.SetState(eRsUISubState.Balloon_Crafting_Upgrade);
                                    }
                                    else if (cdFiedlObject.UpgradeState == eFieldObjectState.UpgradeProgress)
                                    {
                                        craftingBalloon.SetState(eRsUISubState.Balloon_Crafting_Progress);
                                    }
                                    else if (cdFiedlObject.UpgradeState == eFieldObjectState.UpgradeFinish)
                                    {
                                        craftingBalloon.SetState(eRsUISubState.Balloon_Crafting_Complete);
                                    }
                                    else
                                    {
                                        craftingBalloon.SetState(eRsUISubState.Balloon_Crafting_Normal);
                                    }
                                }
                                else
                                {
                                    // 아이템 업그레이드 기능이 없는일반적 제작 기능.
                                    craftingBalloon.SetState(eRsUISubState.Balloon_Crafting_Normal);
                                }
                            }

                            return balloonInfo;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Keeps at most one UPGRADEPROGRESS balloon. It removes all of them and then, unless
    /// IsRemoveOnly is set, adds one for this object in place of its CRAFTING balloon. If this
    /// object already had one, that balloon is removed and not re-added. For example, with balloons
    /// for keys 5 and 7: a call for 7 removes both and adds none, and a call for 9 removes both and
    /// adds one for 9.
    /// </summary>
    public void SettingUpgradeProgressBalloon(CDFieldObject fieldObject, bool IsRemoveOnly = false, bool IsForceAdd = false)
    {
        bool existBalloon = false;

        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        List<long> keyList = new List<long>();
        if (KindDic.TryGetValue(Ref_BalloonIconType.UPGRADEPROGRESS, out uniqueKeyDic) == true)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, RsUIFieldBalloonInfo> pair in uniqueKeyDic)
            {
                // With IsForceAdd, finding this object's balloon returns before the removal loop,
                // so nothing at all changes.
                if (pair.Key == fieldObject.FieldObject_ClientKey)
                {
                    if (IsForceAdd)
                        return;
                    else
                        existBalloon = true;
                }

                keyList.Add(pair.Key);
            }
        }

        for (int i = 0; i < keyList.Count; ++i)
        {
            long key = keyList[i];
            RemoveBalloon(Ref_BalloonIconType.UPGRADEPROGRESS, key);
        }

        if (IsRemoveOnly == false)
        {
            if (existBalloon == false)
            {
                RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                if (placementObj != null)
                {
                    // The crafting balloon is removed without a tween, because a progress balloon
                    // takes its place on the same object.
                    RemoveBalloon(Ref_BalloonIconType.CRAFTING, fieldObject.FieldObject_ClientKey);

                    // No callbacks are passed, so CloseBalloon on this entry removes it at once
                    // instead of playing a Disable tween.
                    AddBalloon(Ref_BalloonIconType.UPGRADEPROGRESS, fieldObject.FieldObject_ClientKey, RsGameLayer.Field,
                placementObj.BalloonPosition, RsUITweenAnimPlayer.eTweenSelfState.Enable);
                }
            }
        }
    }
    /// <summary>
    /// Swaps the progress balloon for a crafting balloon, shown with the Enable tween.
    /// AddCraftingBalloon picks the Complete sub-state when the object's upgrade state is
    /// UpgradeFinish.
    /// </summary>
    public void ChangeUpgradeProgressToFinish(CDFieldObject fieldObject)
    {
        RemoveBalloon(Ref_BalloonIconType.UPGRADEPROGRESS, fieldObject.FieldObject_ClientKey);

        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
        if (placementObj != null)
        {
            AddCraftingBalloon(placementObj, true,false);
        }
    }

    /// <summary>
    /// Same as AddBasicBalloon, but does nothing in edit mode. The food and market paths add their
    /// balloons through this gate.
    /// </summary>
    public void AddDefaultBalloon(Ref_BalloonIconType kind, RsPlacementObject placementObject, bool showAction)
    {
        if (ObjectManager.instance.isEditMode)
            return;

        AddBasicBalloon(kind, placementObject, showAction);
    }

    /// <summary>
    /// Adds a balloon of any kind at the object's BalloonPosition, with the default click and
    /// disable callbacks. It then sets the food-lock state and the medium icon from the balloon
    /// icon data row for the kind. The entry is stored on the placement object even when no balloon
    /// spawned. A null contextData returns before anything is added.
    /// </summary>
    public void AddBasicBalloon(Ref_BalloonIconType kind, RsPlacementObject placementObject, bool showAction)
    {
        if (placementObject.contextData == null)
        {
            return;
        }

        RsUIFieldBalloonInfo balloonInfo = null;
        
        balloonInfo = AddBalloon(kind, placementObject.contextData.FieldObject_ClientKey, RsGameLayer.Field,
            placementObject.BalloonPosition, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
            this.OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);

        if (balloonInfo != null && balloonInfo.Balloon != null)
        {
            bool isHavePassword = false;
            // Only the two food kinds read the password flag. Every other kind passes false to
            // HaveFoodPassword, so the lock state is set on every add, including a refresh of an
            // existing balloon.
            if (kind == Ref_BalloonIconType.FRIENDFOOD || kind == Ref_BalloonIconType.FRIENDCASHFOOD)
            {
                CDFieldObject cdFiedlObject = placementObject.contextData;
                if (cdFiedlObject != null)
                {
                    isHavePassword = cdFiedlObject.isHavePassword;
                    if(isHavePassword)
                    {
                        // The stored color number is cast to the PasswordColor enum to choose the
                        // lock icon path.
                        balloonInfo.Balloon.SetFoodLockIconImage(CDFoodPassword.FoodLockColorIconPath((CDFoodPassword.PasswordColor)cdFiedlObject.foodPasswordColor));
                    }
                }
            }
            balloonInfo.Balloon.HaveFoodPassword(isHavePassword);

            RsUIFieldBalloon rsFieldBalloon = balloonInfo.Balloon;
            // Max is not a real kind, so it has no data row and is skipped. An empty MediumIcon
            // also keeps the template's icon.
            if (kind != Ref_BalloonIconType.Max)
            {
                DBC_BalloonIconType dbc_balloon = DBC_BalloonIconType.GetData((int)kind);
                if (dbc_balloon != null)
                {
                    if (string.IsNullOrEmpty(dbc_balloon.MediumIcon) == false)
                        rsFieldBalloon.SetIconImage(dbc_balloon.MediumIcon);
                }
            }
        }
        placementObject.UIBalloonInfo = balloonInfo;
    }

    /// <summary>
    /// Marks zone-open balloons, then, outside edit mode, adds one looping balloon for each closed
    /// zone, keyed by zone ID. A zone with no RsFieldZone in the tile manager is still added, but
    /// anchored at the world origin. Opened zones, and every zone in edit mode, end up swept.
    /// </summary>
    public void SettingZoneOpenBalloon(RsFieldTileMgr tileMgr, CDField cdField, bool IsEditMode = false)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.ZONEOPEN);

        if (tileMgr != null && IsEditMode == false)
        {
            Dictionary<int, RsFieldZone> fieldZones = tileMgr.FieldZones;
            if (cdField != null)
            {
                List<CDZone> zoneList = cdField.ZoneList;
                for (int i = 0; i < zoneList.Count; ++i)
                {
                    CDZone cdZone = zoneList[i];
                    if (cdZone != null)
                    {
                        if (cdZone.ZoneState == eRsZoneState.Closed)
                        {
                            Vector3 worldPos = Vector3.zero;

                            RsFieldZone fieldZone = null;
                            // An unknown zone ID leaves worldPos at Vector3.zero.
                            if (fieldZones.TryGetValue(cdZone.Zone_ID, out fieldZone) == true)
                            {
                                worldPos = fieldZone.transform.position;
                            }

                            AddBalloon(Ref_BalloonIconType.ZONEOPEN, cdZone.Zone_ID, RsGameLayer.Field,
                                       worldPos, RsUITweenAnimPlayer.eTweenSelfState.Loop, this.OnClick_OpenZone,
                                        null,OnTweenDisable_DefaultBalloonIcon);
                        }
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.ZONEOPEN);
    }
    
    /// <summary>
    /// Edit-mode counterpart of SettingZoneOpenBalloon. It adds one balloon for each opened zone
    /// other than zone ID 11, gives each balloon its zone's GameObject, and returns the list of
    /// edit balloons handled in this call. Outside edit mode, or with no tile manager, the list is
    /// empty and the sweep removes every edit-zone balloon.
    /// </summary>
    public List<RsUIZoneEditFieldBalloon> SettingZoneEditBalloon(RsFieldTileMgr tileMgr, CDField cdField, bool IsEditMode)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.EDITMODE_ZONE);

        List<RsUIZoneEditFieldBalloon> ZoneEditballoonList = new List<RsUIZoneEditFieldBalloon>();
        if (tileMgr != null && IsEditMode)
        {
            Dictionary<int, RsFieldZone> fieldZones = tileMgr.FieldZones;
            if (cdField != null)
            {
                List<CDZone> zoneList = cdField.ZoneList;
                for (int i = 0; i < zoneList.Count; ++i)
                {
                    CDZone cdZone = zoneList[i];
                    if (cdZone != null)
                    {
                        if (cdZone.ZoneState == eRsZoneState.Opened && cdZone.Zone_ID != 11)
                        {
                            Vector3 worldPos = Vector3.zero;

                            RsFieldZone fieldZone = null;
                            if (fieldZones.TryGetValue(cdZone.Zone_ID, out fieldZone) == true)
                            {
                                worldPos = fieldZone.transform.position;
                            }

                            // OnClick_OpenZone reacts only to ZONEOPEN, so clicking these
                            // edit-zone balloons has no effect through that handler.
                            RsUIFieldBalloonInfo BalloonInfo = AddBalloon(Ref_BalloonIconType.EDITMODE_ZONE, cdZone.Zone_ID, RsGameLayer.Field,
                                       worldPos, RsUITweenAnimPlayer.eTweenSelfState.Loop, this.OnClick_OpenZone,
                                        null, OnTweenDisable_DefaultBalloonIcon);

                            RsUIZoneEditFieldBalloon ZoneEditBalloun = (RsUIZoneEditFieldBalloon)BalloonInfo.Balloon;

                            ZoneEditBalloun.ZoneObject = fieldZone.transform.gameObject;
                            ZoneEditballoonList.Add(ZoneEditBalloun);

                        }
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.EDITMODE_ZONE);

        return  ZoneEditballoonList;
    }

    /// <summary>
    /// Rebuilds harvest-result balloons for objects outside locked zones, then calls
    /// RsFieldDepthChecker.SettingBalloonDepth with a caller tag.
    /// </summary>
    public void SettingFarmingBalloon(CDField cdField, bool IsEditMode)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.FARMINGRESULT);

        if (cdField != null && IsEditMode == false)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, ZenteDex.GameContext.CDFieldObject> pair in cdField.FieldObjectDic)
            {
                CDFieldObject fiedlObject = pair.Value;
                if (fiedlObject != null)
                {
                    RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fiedlObject.FieldObject_ClientKey);
                    if (placementObj != null)
                    {
                        // A positive CurrentLockZoneID skips the object, so a balloon it already
                        // had stays marked and is swept.
                        if (placementObj.CurrentLockZoneID <= 0)
                        {
                            AddFarmingBalloon(placementObj, false);
                        }
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.FARMINGRESULT);

        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingFarmingBalloon");
    }

    /// <summary>
    /// Adds a balloon only when the current farm is complete, has a non-empty icon name and the
    /// item data allows balloons. The farm's icon replaces the default one.
    /// </summary>
    public void AddFarmingBalloon(RsPlacementObject placementObject, bool showAction)
    {
        // 혹시 모르니 남겨둡시다.
        if (ObjectManager.instance.isEditMode)
            return;

        if (placementObject != null && placementObject.contextData != null
            && placementObject.contextData.CurrentFarm != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;
            string farmingIconName = fieldObject.CurrentFarm.FarmIconName;
            if (string.IsNullOrEmpty(farmingIconName) == false && fieldObject.CurrentFarm.StatusIsComplete
                && fieldObject.ItemData.BalloonShow)
            {
                RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.FARMINGRESULT, fieldObject.FieldObject_ClientKey, RsGameLayer.Field,
                    placementObject.BalloonPosition, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
                    this.OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);
                if (balloonInfo != null && balloonInfo.Balloon != null)
                {
                    balloonInfo.Balloon.SetIconImage(farmingIconName);
                }
                // The entry is stored only when the conditions above held. Otherwise UIBalloonInfo
                // keeps its previous value.
                placementObject.UIBalloonInfo = balloonInfo;
            }
        }
    }
    
    /// <summary>
    /// Handles four kinds together. On a friend's field in visit mode, each object outside a locked
    /// zone is offered a heart balloon, with a food balloon as the fallback. On one's own field
    /// outside edit mode, clean-food balloons are offered. A visit to a non-friend, or an edit
    /// field, re-adds nothing, so all four kinds are swept.
    /// </summary>
    public void SettingFieldObjectBalloon(CDField cdField, bool IsVisitMode, bool isEditField = false)
    {         
        SetRemoveFlagAll(Ref_BalloonIconType.FRIENDHEART);
        SetRemoveFlagAll(Ref_BalloonIconType.FRIENDFOOD);
        SetRemoveFlagAll(Ref_BalloonIconType.FRIENDCASHFOOD);
        SetRemoveFlagAll(Ref_BalloonIconType.CLEANFOOD);

        if (cdField != null)
        {
            if (IsVisitMode)
            {
                if (CDVisitInfo.Get.IsFriend)
                {
                    foreach (System.Collections.Generic.KeyValuePair<long, ZenteDex.GameContext.CDFieldObject> pair in cdField.FieldObjectDic)
                    {
                        CDFieldObject fieldObject = pair.Value;
                        if (fieldObject != null)
                        {
                            RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                            if (placementObj != null)
                            {
                                if (placementObj.CurrentLockZoneID <= 0)
                                {
                                    // At most one of the two is added per object, because
                                    // AddHeartBalloon returning false is what triggers the food
                                    // check. Both store into the same UIBalloonInfo.
                                    if (AddHeartBalloon(placementObj, false) == false)
                                    {
                                        AddFoodBalloon(placementObj, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if(isEditField == false)
            {
                foreach (System.Collections.Generic.KeyValuePair<long, ZenteDex.GameContext.CDFieldObject> pair in cdField.FieldObjectDic)
                {
                    CDFieldObject fieldObject = pair.Value;
                    if (fieldObject != null)
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                        if (placementObj != null)
                        {
                            if (placementObj.CurrentLockZoneID <= 0)
                            {
                                AddCleanFoodBalloon(placementObj, false);
                            }
                        }
                    }
                }
            }

        }

        DoRemoveByFlag(Ref_BalloonIconType.FRIENDHEART);
        DoRemoveByFlag(Ref_BalloonIconType.FRIENDFOOD);
        DoRemoveByFlag(Ref_BalloonIconType.FRIENDCASHFOOD);
        DoRemoveByFlag(Ref_BalloonIconType.CLEANFOOD);

        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingFriendVisitBalloon");
    }

    /// <summary>
    /// Hands the first placed object whose first RsFieldActionCtrl opens the Market UI mode to
    /// AddMarketBalloon, then leaves the loop. The mode is matched by comparing its enum name as a
    /// string. AddMarketBalloon runs its own mark and sweep, which the pair here surrounds.
    /// </summary>
    public void SettingMarketBalloon(CDField cdField, bool IsVisitMode)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.MARKETSALE);
        SetRemoveFlagAll(Ref_BalloonIconType.MARKETSOLD);

        if (cdField != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, ZenteDex.GameContext.CDFieldObject> pair in cdField.FieldObjectDic)
            {
                CDFieldObject fieldObject = pair.Value;
                if (fieldObject != null)
                {
                    RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                    if (placementObj != null)
                    {
                        // GetComponentInChildren returns only the first controller found, so an
                        // object whose market controller is not the first one is not matched.
                        RsFieldActionCtrl actionCtrl = placementObj.GetComponentInChildren<RsFieldActionCtrl>();
                        if (actionCtrl != null && actionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode)
                        {
                            if(actionCtrl.UIMode == eRsUIMode.Market.ToString())
                            {
                                AddMarketBalloon(placementObj, false, IsVisitMode);
                                break;
                            }
                            
                        }
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.MARKETSALE);
        DoRemoveByFlag(Ref_BalloonIconType.MARKETSOLD);

        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingFriendVisitBalloon");
    }


    /// <summary>
    /// Returns whether a heart balloon was requested. It refuses when today's heart count has
    /// reached the server's daily maximum, in edit mode, without a farm, without the farm's heart
    /// flag, when CDVisitInfo.IsAcquireObject is false for the object's unique key, or when the
    /// position check fails. It also refuses unless the farm is complete or in either produce
    /// status.
    /// </summary>
    public bool AddHeartBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (RsGlobalUserMgr.Get.MyData.Profile.TodayHeartCount >= RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_TOTAL)
        {
            return false;
        }

        if (ObjectManager.instance.isEditMode)
            return false;

        if (placementObject != null && placementObject.contextData != null && placementObject.contextData.CurrentFarm != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;
            if (fieldObject.CurrentFarm.FarmData == null || fieldObject.CurrentFarm.FarmData.IsHeartBalloon == false)
                return false;
            if (CDVisitInfo.Get.IsAcquireObject(fieldObject.FieldObject_UniqueKey) == false)
                return false;

            if (!ObjectManager.instance.CheckPositionCorrect(placementObject, RsObjectType.MAX))
            {
                return false;
            }

            if (fieldObject.CurrentFarm.StatusIsComplete || fieldObject.CurrentFarm.StatusIsProduce1 ||
                fieldObject.CurrentFarm.StatusIsProduce2 )
            {
                RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.FRIENDHEART, fieldObject.FieldObject_ClientKey, RsGameLayer.Field,
                    placementObject.BalloonPosition, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
                    this.OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);

                // Returns true once AddBalloon has been called, whether or not a balloon actually
                // spawned.
                placementObject.UIBalloonInfo = balloonInfo;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs its own mark and sweep for both market kinds, so it leaves at most one market balloon,
    /// on this object. When visiting, MARKETSALE appears if the friend has a sale; at home,
    /// MARKETSOLD appears if a sale has already sold. A null object, or edit mode through
    /// AddDefaultBalloon, clears both kinds.
    /// </summary>
    public void AddMarketBalloon(RsPlacementObject placementObject, bool showAction = false, bool IsVisitFriend = false)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.MARKETSALE);
        SetRemoveFlagAll(Ref_BalloonIconType.MARKETSOLD);

        if (placementObject != null)
        {
            // 장터의 내 집, 친구 집 여부에 따라 말풍선 결정
            if (IsVisitFriend)
            {
                if (RsGlobalUserMgr.Get.FriendData.IsExistSale)
                {
                    AddDefaultBalloon(Ref_BalloonIconType.MARKETSALE, placementObject, false);
                }
            }
            else
            {
                
                if (CDMarket.Get.IsExistAlreadySellSale)
                {
                    AddDefaultBalloon(Ref_BalloonIconType.MARKETSOLD, placementObject, false);
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.MARKETSALE);
        DoRemoveByFlag(Ref_BalloonIconType.MARKETSOLD);

        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingMarketBalloon");
    }

    /// <summary>
    /// Returns whether a food balloon was requested. It refuses at the daily food maximum, on a
    /// failed position check, in edit mode, for items that are not eatable or have EatableCnt of 0
    /// or below, when RemainCount is 0 or below, and when CDVisitInfo.IsCanEatFoodObject is false.
    /// Cash food gets its own kind and template.
    /// </summary>
    public bool AddFoodBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (RsGlobalUserMgr.Get.MyData.Profile.TodayFoodCount >= RsServerConstants.Get.DAILY_FOOD_BALLOON_MAX_TOTAL)
        {
            return false;
        }

        if (ObjectManager.instance.CheckPositionCorrect(placementObject, RsObjectType.MAX) == false)
        {
            return false;
        }

        if (ObjectManager.instance.isEditMode)
            return false;

        if (placementObject != null && placementObject.contextData != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;
            DBC_ItemData itemData = fieldObject.ItemData;
            if(itemData == null || itemData.Eatable == false || itemData.EatableCnt <= 0)
            {
                return false;
            }

            if(fieldObject.RemainCount <= 0)
            {
                return false;
            }

            if (CDVisitInfo.Get.IsCanEatFoodObject(fieldObject.FieldObject_UniqueKey) == false)
            {
                return false;
            }
                        
            // FRIENDCASHFOOD has its own template in SpawnBalloon, while FRIENDFOOD falls to the
            // default template. Both get a lock icon in AddBasicBalloon if the food has a
            // password.
            if(itemData.CashFood == true)
            {
                AddDefaultBalloon(Ref_BalloonIconType.FRIENDCASHFOOD, placementObject, showAction);
            }
            else
            {
                AddDefaultBalloon(Ref_BalloonIconType.FRIENDFOOD, placementObject, showAction);
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds a clean-food balloon only for eatable items whose RemainCount is exactly 0; a negative
    /// count does not qualify. Unlike AddFoodBalloon, it has no daily limit and no edit-mode check,
    /// and it goes straight to AddBasicBalloon.
    /// </summary>
    public bool AddCleanFoodBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (ObjectManager.instance.CheckPositionCorrect(placementObject, RsObjectType.MAX) == false)
        {
            return false;
        }

        if (placementObject != null && placementObject.contextData != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;
            DBC_ItemData itemData = fieldObject.ItemData;
            if (itemData == null || itemData.Eatable == false || itemData.EatableCnt <= 0)
            {
                return false;
            }

            if (fieldObject.RemainCount == 0)
            {
                AddBasicBalloon(Ref_BalloonIconType.CLEANFOOD, placementObject, showAction);
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Rebuilds shortcut balloons for the given list only, so objects missing from the list lose
    /// theirs in the sweep. The list's Count is read without a null check, so the list must be
    /// non-null.
    /// </summary>
    public void SettingShortCutBalloon( List<ZenteDex.GameContext.CDFieldObject> FieldObjects)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.SHORTCUT);

        for(int i = 0; i < FieldObjects.Count; ++i)
        {
            ZenteDex.GameContext.CDFieldObject fieldObject = FieldObjects[i];
            if (fieldObject != null)
            {
                RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                if (placementObj != null)
                {
                    if (placementObj.CurrentLockZoneID <= 0)
                    {
                        AddShortCutBalloon(placementObj, false);
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.SHORTCUT);

        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingShortCutBalloon");
    }

    /// <summary>
    /// Outside edit mode, adds a shortcut balloon for any object with context data. The click
    /// handler's SHORTCUT case only looks the object up.
    /// </summary>
    public void AddShortCutBalloon(RsPlacementObject placementObject, bool showAction)
    {
        // 혹시 모르니 남겨둡시다.
        if (ObjectManager.instance.isEditMode)
            return;

        if (placementObject != null && placementObject.contextData != null )
        {
            CDFieldObject fieldObject = placementObject.contextData;

            RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.SHORTCUT, fieldObject.FieldObject_ClientKey, RsGameLayer.Field,
                placementObject.BalloonPosition, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
                this.OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);
            placementObject.UIBalloonInfo = balloonInfo;
        }
    }

    /// <summary>
    /// Removes the balloon at once, with no disable tween. The object and its contextData must be
    /// non-null.
    /// </summary>
    public void RemoveFarmingBalloon(RsPlacementObject placementObject)
    {
        RemoveBalloon(Ref_BalloonIconType.FARMINGRESULT, placementObject.contextData.FieldObject_ClientKey);
    }

    /// <summary>
    /// Click handler for zone balloons. Only ZONEOPEN reacts, by opening the zone-open window for
    /// the zone whose ID is the key.
    /// </summary>
    public void OnClick_OpenZone(Ref_BalloonIconType kind, long uniqueKey)
    {
        if (kind == Ref_BalloonIconType.ZONEOPEN)
        {
            // 확장가능 상태 말풍선.
            RsUIMode.WindowZoneOpenReady.ShowZoneOpenReady((int)uniqueKey);
        }
    }

    /// <summary>
    /// Passed as the completion callback to DoActionStart in the UPGRADEREADY click path.
    /// </summary>
    public void OpenItemUpgradeUI(CDFieldObject fieldObject)
    {
        RsUIMode.WindowItemUpgrade.OpenItemUpgradeUI(fieldObject);
    }

    /// <summary>
    /// Clears both summon kinds by removing their whole maps rather than sweeping. Then, outside
    /// edit mode and with field icons on, it adds at most one summon balloon per summon-NPC object.
    /// If any NPC list is non-empty, it counts matches over the object's summon IDs. Zero matches,
    /// with fewer spawned summons than SUMMON_NPC_MAX_COUNT, gives a spawn balloon; otherwise an
    /// object whose isSpawnedSummonNPC is true gets a despawn balloon. If all lists are empty, only
    /// the lock-zone check applies.
    /// </summary>
    public void SettingSummonNPCBalloon(CDField cdField, bool IsEditMode = false)
    {
        SetRemoveFlagAll(Constants.SUMMON_NPC_SPAWN);
        SetRemoveFlagAll(Constants.SUMMON_NPC_DESPAWN);
        // Because whole kind maps are removed here, there is no sweep at the end; every summon
        // entry is rebuilt from scratch.
        RemoveBalloon(Constants.SUMMON_NPC_SPAWN);
        RemoveBalloon(Constants.SUMMON_NPC_DESPAWN);

        if (cdField != null && IsEditMode == false)
        {
            // This early return also skips the depth refresh at the end of the method.
            if (!RsGlobalLocalDBMgr.Get.GameOption.Field_Icon_ON)
                return;

            foreach (System.Collections.Generic.KeyValuePair<long, ZenteDex.GameContext.CDFieldObject> pair in cdField.FieldObjectDic)
            {
                CDFieldObject fieldObject = pair.Value;
                if (fieldObject != null)
                {
                    RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                    if (placementObj != null)
                    {
                        if (placementObj.contextData.ItemData.IsSummonNpc == true)
                        {
                            if (RsNPCManager.Get.SpawnedSummonNPCList.Count > 0 ||
                                RsNPCManager.Get.SpawnedNPCList.Count > 0 ||
                                RsNPCManager.Get.SpawnedQuestNPCList.Count > 0)
                            {
                                List<int> summonNpcList = new List<int>(placementObj.contextData.ItemData.SummonNpcIdArray);

                                int SpawnedSummonNPC = 0;

                                for (int i = 0; i < summonNpcList.Count; i++)
                                {
                                    int NPCID = summonNpcList[i];

                                    // One ID can add 2 if it is both in the summon list and
                                    // reported spawned. For example, with IDs 3 and 8, where only
                                    // 8 is spawned, the count is at least 1, so no spawn balloon
                                    // is added.
                                    if (RsNPCManager.Get.SpawnedSummonNPCList.ContainsKey(NPCID) == true)
                                        SpawnedSummonNPC++;

                                    if (RsNPCManager.Get.CheckNPCSpawned(NPCID) == true)
                                        SpawnedSummonNPC++;
                                }

                                if (SpawnedSummonNPC < 1 && RsNPCManager.Get.SpawnedSummonNPCList.Count < Constants.SUMMON_NPC_MAX_COUNT)
                                {
                                    AddSummonNPCBalloon(placementObj, false, Constants.SUMMON_NPC_SPAWN);
                                }
                                else if (placementObj.isSpawnedSummonNPC == true)
                                {
                                    AddSummonNPCBalloon(placementObj, false, Constants.SUMMON_NPC_DESPAWN);
                                }
                            }
                            else
                            {
                                if (placementObj.CurrentLockZoneID <= 0)
                                {
                                    AddSummonNPCBalloon(placementObj, false, Constants.SUMMON_NPC_SPAWN);
                                }
                            }
                        }
                    }
                }
            }
        }

        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingSummonNPCBalloon");
    }
    
    /// <summary>
    /// Adds a balloon of the given summon kind for summon-NPC items through AddBasicBalloon. It
    /// returns false on every path, so callers cannot use the result to tell whether a balloon was
    /// added.
    /// </summary>
    public bool AddSummonNPCBalloon(RsPlacementObject placementObject, bool showAction, Ref_BalloonIconType type)
    {
        if (placementObject != null && placementObject.contextData != null)
        {
            if (placementObject.contextData.ItemData.IsSummonNpc == true)
            {
                AddBasicBalloon(type, placementObject, showAction);
            }
        }

        return false;
    }

    /// <summary>
    /// Removes the balloon at once, with no disable tween. A null object or null contextData does
    /// nothing.
    /// </summary>
    public void RemoveAmpouleBalloon(RsPlacementObject placementObject)
    {
        if (placementObject != null && placementObject.contextData != null)
            RemoveBalloon(Ref_BalloonIconType.AMPOULE, placementObject.contextData.FieldObject_ClientKey);
    }

    /// <summary>
    /// Rebuilds ampoule balloons for farm objects outside locked zones, passing showAction false.
    /// AddAmpouleBalloon still decides whether each one qualifies.
    /// </summary>
    public void SettingAmpouleBalloon(CDField cdField, bool IsEditMode)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.AMPOULE);

        if (cdField != null && IsEditMode == false)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, ZenteDex.GameContext.CDFieldObject> pair in cdField.FieldObjectDic)
            {
                CDFieldObject fieldObject = pair.Value;
                if (fieldObject != null)
                {
                    RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                    if (placementObj != null && placementObj.contextData.CurrentFarm != null)
                    {
                        if (placementObj.CurrentLockZoneID <= 0)
                        {
                            AddAmpouleBalloon(placementObj, false);
                        }
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.AMPOULE);

        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingAmpouleBalloon");
    }

    /// <summary>
    /// Adds a balloon when the farm has an ampoule item ID above 0 and is in either produce status,
    /// or, with forceAdd, whenever a farm exists. For example, AmpouleItem_ID 0 in produce status 1
    /// adds nothing unless forceAdd is true.
    /// </summary>
    public void AddAmpouleBalloon(RsPlacementObject placementObject, bool showAction = true, bool forceAdd = false)
    {
        if (placementObject != null && placementObject.contextData != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;
            if (fieldObject.CurrentFarm != null)
            {
                if ( (fieldObject.CurrentFarm.AmpouleItem_ID > 0 && (fieldObject.CurrentFarm.StatusIsProduce1 || fieldObject.CurrentFarm.StatusIsProduce2)) || forceAdd)
                {
                    RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.AMPOULE, fieldObject.FieldObject_ClientKey, RsGameLayer.Field,
                                placementObject.BalloonPosition, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
                                this.OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);
                    placementObject.UIBalloonInfo = balloonInfo;
                }
            }
        }
    }
    
    /// <summary>
    /// Works like SettingShortCutBalloon, but re-adds with showAction true, so each refresh of a
    /// kept balloon starts the Enable tween again.
    /// </summary>
    public void SettingNoTargetUseItemBalloon(List<ZenteDex.GameContext.CDFieldObject> FieldObjects)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.NOTARGETUSEITEM);

        for (int i = 0; i < FieldObjects.Count; ++i)
        {
            ZenteDex.GameContext.CDFieldObject fieldObject = FieldObjects[i];
            if (fieldObject != null)
            {
                RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                if (placementObj != null)
                {
                    if (placementObj.CurrentLockZoneID <= 0)
                    {
                        AddNoTargetUseItemBalloon(placementObj, true);
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.NOTARGETUSEITEM);

        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingObjectXBalloon");
    }

    /// <summary>
    /// Outside edit mode, adds the balloon for any object with context data, with no further
    /// condition.
    /// </summary>
    public void AddNoTargetUseItemBalloon(RsPlacementObject placementObject, bool showAction)
    {
        // 혹시 모르니 남겨둡시다.
        if (ObjectManager.instance.isEditMode)
            return;

        if (placementObject != null && placementObject.contextData != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;

            RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.NOTARGETUSEITEM, fieldObject.FieldObject_ClientKey, RsGameLayer.Field,
                placementObject.BalloonPosition, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
                this.OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);
            placementObject.UIBalloonInfo = balloonInfo;
        }
    }
    
    /// <summary>
    /// Shows one hot-time balloon on the request-board object of the player's current home field.
    /// This happens only in MyHome or Square, outside edit mode, while CDRequest reports the event
    /// enabled; otherwise the sweep removes the balloon.
    /// </summary>
    public void SettingHottimeEventBalloon(bool IsEditMode)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.HOTTIMEEVENT);

        if (IsEditMode == false && ObjectManager.instance != null)
        {
            if (ObjectManager.instance.CurFieldType == FieldType.MyHome || ObjectManager.instance.CurFieldType == FieldType.Square)
            {
                if (CDRequest.Get.EnableEvent)
                {
                    CDFieldObject requestFiedlObject = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByUILinkeType(Ref_UiLinkType.REQUESTBOARD);
                    if (requestFiedlObject != null)
                    {
                        // The object is found by the field object's unique key, but
                        // AddHottimeEventBalloon still keys the balloon by its client key.
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(requestFiedlObject.FieldObject_UniqueKey);
                        if (placementObj != null)
                        {
                            AddHottimeEventBalloon(placementObj, false);
                        }
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.HOTTIMEEVENT);

        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingHottimeEventBalloon");
    }

    /// <summary>
    /// Adds the balloon for any object with context data and stores the entry on the object.
    /// </summary>
    public void AddHottimeEventBalloon(RsPlacementObject placementObject, bool showAction, bool forceAdd = false)
    {
        if (placementObject != null && placementObject.contextData != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;

            RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.HOTTIMEEVENT, fieldObject.FieldObject_ClientKey, RsGameLayer.Field,
                               placementObject.BalloonPosition, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
                               this.OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);
            placementObject.UIBalloonInfo = balloonInfo;
        }
    }

    /// <summary>
    /// Refreshes summon balloons for the player's current home field when not in edit mode, then
    /// refreshes balloon depth. SettingSummonNPCBalloon also does the depth refresh unless it
    /// returned early.
    /// </summary>
    public void UpdateSummonNPCBalloon()
    {
        CDField cdField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        if (cdField != null && ObjectManager.instance.isEditMode == false)
        {
            SettingSummonNPCBalloon(cdField, ObjectManager.instance.isEditMode);
        }

        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingSummonNPCBalloon");
    }
    
    /// <summary>
    /// Keys the entry by the pet's UID and anchors it at the talk button's world position at the
    /// moment of the call. LateUpdate re-projects that stored position, so the balloon stays in
    /// place until this method is called again. The food-lock state is cleared explicitly because
    /// pet balloons share AddBasicBalloon's icon setup.
    /// </summary>
    public void AddPetBalloon(Ref_BalloonIconType kind, RsPetAICtrl PetAICtrl, long PetUid, bool showAction)
    {
        if (PetAICtrl == null) return;

        RsUIFieldBalloonInfo balloonInfo = null;
        balloonInfo = AddBalloon(kind, PetUid, RsGameLayer.Field,
            PetAICtrl.TalkBtnPos.transform.position, showAction ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Disable,
            this.OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);

        if (balloonInfo != null && balloonInfo.Balloon != null && kind != Ref_BalloonIconType.Max)
        {
            DBC_BalloonIconType dbc_balloon = DBC_BalloonIconType.GetData((int)kind);
            if (dbc_balloon != null && string.IsNullOrEmpty(dbc_balloon.MediumIcon) == false)
            {
                balloonInfo.Balloon.SetIconImage(dbc_balloon.MediumIcon);
            }
            balloonInfo.Balloon.HaveFoodPassword(false);
        }

        PetAICtrl.UIBalloonInfo = balloonInfo;
    }
    
    /// <summary>
    /// Shared click handler for most balloon kinds, dispatched on kind; the key is usually the
    /// field object's client key. Ignored when there is no ObjectManager or in edit mode. Kinds
    /// without a case do nothing. An exception from any branch is caught and reported through
    /// RsUtil.Fabric_Exception along with the kind, so it does not propagate out of the click.
    /// </summary>
    public void OnClick_DefaultBalloonIcon(Ref_BalloonIconType kind, long uniqueKey)
    {
        if (ObjectManager.instance == null||ObjectManager.instance.isEditMode)
            return;

        try
        {
            switch (kind)
            {
                case Ref_BalloonIconType.UPGRADEREADY:
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                        if (placementObj != null)
                        {
                            RsFieldActionCtrl actionCtrl = placementObj.GetComponentInChildren<RsFieldActionCtrl>();
                            if (actionCtrl != null)
                            {
                                RsObjectHandler charHandler = RsObjectHandler.UniqueRoomCharHandler;
                                TileCoord moveCoord = new TileCoord();
                                bool bNeedRot = false;
                                // Finds a tile next to the object for the room character, starting
                                // from the character's current coordinate and walkable kind, and
                                // sets whether a rotation is needed. DoActionStart receives both
                                // and then calls OpenItemUpgradeUI.
                                placementObj.FindNearSurroundCoord(charHandler.CharObj.MyWalkableKind, charHandler.CharObj.MyCoord, ref moveCoord, ref bNeedRot);
                                if (actionCtrl != null)
                                {
                                    actionCtrl.DoActionStart(charHandler, moveCoord, bNeedRot, this.OpenItemUpgradeUI);
                                }
                            }
                        }
                    }
                    break;
                case Ref_BalloonIconType.UPGRADEFINISH:
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                        if (placementObj != null)
                        {
                            RsFieldActionCtrl actionCtrl = placementObj.GetComponentInChildren<RsFieldActionCtrl>();
                            if (actionCtrl != null)
                            {                               
                                RsUIMode.WindowItemUpgradeResult.Request_ItemUpgradeResult(placementObj, actionCtrl.CraftingType);
                            }
                        }
                    }
                    break;

                case Ref_BalloonIconType.MAILBOXNEW:
                    {
                        // Does nothing while the tutorial flag is set.
                        if (!Constants.IsStartTutorial)
                            RsUIMode.Begin(eRsUIMode.Post_main, RsUIMode.eOption.useWindowTask);
                    }
                    break;

                case Ref_BalloonIconType.FARMINGRESULT:
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                        if (placementObj != null)
                        {
                            placementObj.OnClicked_UIBalloon();
                        }
                    }
                    break;
                case Ref_BalloonIconType.FRIENDHEART:
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                        if (placementObj != null && placementObj.contextData != null)
                        {
                            RsRequest.Do_Visiting_Heart(placementObj);
                        }
                    }
                    break;
                case Ref_BalloonIconType.SHORTCUT:
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                    }
                    break;
                // Both food kinds open the password keypad first when the food is locked;
                // otherwise they send the eat request directly, passing the kind.
                case Ref_BalloonIconType.FRIENDFOOD:
                case Ref_BalloonIconType.FRIENDCASHFOOD:
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                        if (placementObj != null && placementObj.contextData != null)
                        {
                            CDFieldObject fieldObject = placementObj.contextData;
                            if (fieldObject.isHavePassword)
                            {
                                RsUIMode.WindowFoodPasswordKeypad.ShowPasswordkeypadFriendHome(placementObj, kind);
                            }
                            else
                            {
                                RsRequest.Do_Eat_Food(placementObj, kind);
                            }
                        }
                    }
                    break;
                case Ref_BalloonIconType.SUMMONNPC:                
                case Ref_BalloonIconType.UNSUMMONNPC:
                // These kinds only call the object's OnReleaseObject, as CRAFTING and CLEANFOOD do
                // below.
                case Ref_BalloonIconType.UI_LINK:
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                        if (placementObj != null)
                        {
                            placementObj.OnReleaseObject();
                        }
                    }
                    break;
                case Ref_BalloonIconType.CRAFTING:
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                        if (placementObj != null)
                        {
                            placementObj.OnReleaseObject();
                        }
                    }
                    break;

                case Ref_BalloonIconType.MARKETSOLD:
                    {
                        RsUIMode.Begin(eRsUIMode.Market, RsUIMode.eOption.useWindowTask);
                    }
                    break;
                case Ref_BalloonIconType.MARKETSALE:
                    {
                        RsUIMode.Begin(eRsUIMode.Market_Friend, RsUIMode.eOption.useWindowTask);
                    }
                    break;
                case Ref_BalloonIconType.CLEANFOOD:
                    {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                        if (placementObj != null && placementObj.contextData != null)
                        {
                            placementObj.OnReleaseObject();
                        }
                        else
                        {
                            // Reports which reference was missing instead of throwing, so the
                            // problem is logged with a specific message.
                            if (placementObj == null)
                            {
                                RsUtil.Fabric_Exception("RsUIPanelFieldBalloon.OnClick_DefaultBalloon", "CLEANFOOD placeObject is null ",2);
                            }else if (placementObj.contextData == null)
                            {
                                RsUtil.Fabric_Exception("RsUIPanelFieldBalloon.OnClick_DefaultBalloon", "CLEANFOOD placeObject.contextData is null ", 2);
                            }
                        }
                    }
                    break;
                case Ref_BalloonIconType.HOTTIMEEVENT:
                    {
                        RsUIMode.Begin(eRsUIMode.Request, RsUIMode.eOption.useWindowTask);
                    }
                    break;
                case Ref_BalloonIconType.PETBUFFGETITEM:
                    {
                        // 펫탐험모드에서 「하트x가능횟수」 아이템을 탐험 완료하는 동시에 수령해가게 수정
                        RsTask.Get.Request(RsRequest._ConfirmExplorePet(RsGlobalUserMgr.Get.MyData.PetHouse.EquipPetUid));
                    }
                    break;
            }
        }
        catch (Exception e)
        {
            RsUtil.Fabric_Exception("RsUIPanelFieldBalloon.OnClick_DefaultBalloon", "exception=" + e.ToString() + ", kind = " + kind,2);            
        }
    }    

    /// <summary>
    /// The disable-tween callback passed by every Add... path that sets one. It removes the entry
    /// once the tween completes, which is what finishes CloseBalloon and CloseBalloonAll.
    /// </summary>
    public void OnTweenDisable_DefaultBalloonIcon(Ref_BalloonIconType kind, long uniqueKey)
    {
        RemoveBalloon(kind, uniqueKey);
    }

    /// <summary>
    /// Keyed by the handler's Unity instance ID, so each handler has at most one dialog balloon,
    /// and calling again reuses it with new text. Edit mode returns null before anything is added.
    /// </summary>
    public RsUIFieldBalloonInfo AddDialogBalloon(RsUIDialogBalloonHandler handler, string text)
    {
        if (ObjectManager.instance.isEditMode)
            return null;

         RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.DIALOG, handler.GetInstanceID(), RsGameLayer.Field,
                    handler.transform.position, RsUITweenAnimPlayer.eTweenSelfState.None,
                    null, null, OnTweenDisable_DefaultBalloonIcon);

        if (balloonInfo != null)
        {
            RsUIDialogFieldBalloon dialogBalloon = balloonInfo.Balloon as RsUIDialogFieldBalloon;
            if (dialogBalloon != null)
            {
                // 텍스트 길이에 따른 크*기 설정을 위한 코드 (아이콘 숨김, Area 밑에 덮어씌움, 텍스트 입력 후 다시 보이게)
                dialogBalloon.SetTweenSelfAnimationInstant(RsUITweenAnimPlayer.eTweenSelfState.Enable);
                dialogBalloon.SetText(text);
                dialogBalloon.SetTweenSelfAnimationInstant(RsUITweenAnimPlayer.eTweenSelfState.Disable);
                // Starts the visible Enable animation from the Disable state that was set
                // instantly just before.
                dialogBalloon.SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState.Enable);
            }
        }
        
        return balloonInfo;
    }

    /// <summary>
    /// Shows or hides the GameObject of every balloon of a kind without touching the registry.
    /// Entries stay registered, and LateUpdate keeps positioning them while they are hidden.
    /// </summary>
    public void SetActiveBalloonAll(Ref_BalloonIconType kind, bool active)
    {
        Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = null;
        if (KindDic.TryGetValue(kind, out uniqueKeyDic) == true)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, RsUIFieldBalloonInfo> pair in uniqueKeyDic)
            {
                RsUIFieldBalloonInfo balInfo = pair.Value;
                if (balInfo != null)
                {
                    balInfo.Balloon.gameObject.SetActive(active);
                }
            }
        }
    }

    // Resource 차감 상황일  때. 반한될  수도 있음!
    public void DestroyAllDespawned()
    {
        // Forwards to the pool's DestroyAllDespawned only while the static switch allows it.
        // Entries in KindDic are not touched here.
        if (BalloonPool != null && IsDestroyAllDespawned)
        {
            BalloonPool.DestroyAllDespawned();
        }
    }

    /// <summary>
    /// Runs only while the game status is playing. It first moves the panel to the UI position of
    /// the field origin, keeping its own z, then recomputes every balloon's local position and
    /// spawns any entry still missing a balloon. LateUpdate runs after every Update in the frame,
    /// so the placement uses that frame's final camera and object state.
    /// </summary>
    void LateUpdate()
    {
        if( RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying == false)
            return;

        // Pinning the panel to the projected field origin means each balloon's local position,
        // computed with worldToLocalMatrix, is relative to where the field currently appears on
        // screen.
        Vector3 srcUIPos = RsCamera.FieldPos_To_UIPos(Vector3.zero,true);
        transform.position = new Vector3(srcUIPos.x,srcUIPos.y,MyPanel.cachedTransform.position.z);

        if (KindDic.Count > 0)
        {
            // UpdateBalloonTransform changes only the entries and never adds or removes dictionary
            // items, so both nested foreach loops stay valid.
            foreach (System.Collections.Generic.KeyValuePair<Ref_BalloonIconType, Dictionary<long, RsUIFieldBalloonInfo>> pair in KindDic)
            {
                Dictionary<long, RsUIFieldBalloonInfo> uniqueKeyDic = pair.Value;
                if (uniqueKeyDic != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<long, RsUIFieldBalloonInfo> pair2 in uniqueKeyDic)
                    {
                        RsUIFieldBalloonInfo balInfo = pair2.Value;
                        if (balInfo != null)
                        {
                            UpdateBalloonTransform(balInfo);
                        }
                    }
                }
            }
        }
    }
}
