/*
 * Spawns pooled reward popups for experience, items and currencies at a field or UI position and
 * flies each one toward a registered HUD target, then returns it to the pool when it finishes.
 * Callers register a target handler per kind with SetTargetObject. Each Add method then looks up
 * the target position through GetHandlerPos, converts the source and target points into this
 * panel's local space, takes an object from mObjPool and initialises it with
 * OnFarmingResultFinished as its completion callback. When a popup spawns, the matching status
 * flag on CDHudDisplay is raised to HaveResultObj, and it is lowered to ZeroResultObj once the
 * last popup of that reward type is released. QuestItemMinus separately shows a pooled
 * item-decrease popup.
 */
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RsUIPanelResultObjMgr : MonoBehaviour
{
    /// <summary>
    /// Each value is cast to int and passed to mObjPool.UseItem as the kind of the object taken,
    /// and the object's PrefabKind is handed back to UnUseItem on release. FarmingResult kinds
    /// serve popups that start from a field position, and UIReward kinds serve popups that start
    /// from a UI position.
    /// </summary>
    public enum ePrefabKind
    {

        FarmingResultExp = 0,
        FarmingResultItem = 1,
        FarmingResultPrice = 2,
        UIRewardExp = 3,
        UIRewardGold = 4,
        UIRewardCash = 5,
        UIRewardHeart = 6,
        UIRewardItem = 7,
        QuestMinusItem = 8,
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at the instance being
    /// destroyed, so destroying an older instance does not clear a newer one.
    /// </summary>
    private static RsUIPanelResultObjMgr m_instance;
    public static RsUIPanelResultObjMgr Get { get { return m_instance; } }

    /// <summary>
    /// Optional source override read by TestFieldWorldPos and TestUIWorldPos; when it is null they
    /// use this object's own transform.
    /// </summary>
    public GameObject TestPos = null;

    private UIPanel MyPanel;

    //프리팹
    public RsFarmingResultExp Farming_Exp;
    /// <summary>
    /// Used only when the source is a field position. Farming_Price is shared by gold, cash, real
    /// cash and heart popups, and the tint colours below tell them apart.
    /// </summary>
    public RsFarmingResultExp Farming_Item;
    public RsFarmingResultExp Farming_Price;    
    /// <summary>
    /// These tints reach InitPrice only for field-origin currency popups; UI-origin currency popups
    /// use their own prefabs and get no tint.
    /// </summary>
    public Color Famring_Gold_TintColor;
    public Color Famring_Cash_TintColor;
    public Color Famring_Heart_TintColor;


    /// <summary>
    /// Used when the source position is already in UI space, as for quests and other non-harvest
    /// rewards.
    /// </summary>
    public RsFarmingResultExp UI_Exp;
    public RsFarmingResultExp UI_Item;
    public RsFarmingResultExp UI_Gold;
    public RsFarmingResultExp UI_Cash;
    public RsFarmingResultExp UI_Heart;
    public RsQuestMinusItem Quest_ItemMinus;

    /// <summary>
    /// Handlers are held weakly, so this map does not keep them alive. ResultTargetLastPosDic keeps
    /// each handler's position from registration time, so GetHandlerPos can still return a target
    /// after a handler has been collected.
    /// </summary>
    private Dictionary<eRsUIResultTargetKind, WeakReference> ResultTargetDic = new Dictionary<eRsUIResultTargetKind, WeakReference>();
    private Dictionary<eRsUIResultTargetKind, Vector3> ResultTargetLastPosDic = new Dictionary<eRsUIResultTargetKind, Vector3>();

    /// <summary>
    /// Both attach nodes are assigned in Awake, before any Add method uses the pool.
    /// </summary>
    protected RsUIPool mObjPool = new RsUIPool();

    [NonSerialized]
    public bool TestEffect_HarvestBonus = false;

    //==================================================================================================
    public void Awake()
    {
        m_instance = this;
        MyPanel = gameObject.GetComponent<UIPanel>();

        // The nodes are found or created as children of this transform. The unused node is moved
        // to RsUIPool.UnUsedItemWorldPos, so objects parked under it sit at that fixed world
        // position.
        mObjPool.UseAttachNode = RsUtil.FindChildOrMake(this.transform, "UseNode", true);
        mObjPool.UnUseAttachNode = RsUtil.FindChildOrMake(this.transform, "UnUseNode", true);
        mObjPool.UnUseAttachNode.transform.position = RsUIPool.UnUsedItemWorldPos;
        if (MyPanel == null)
        {
        }
    }
    //==================================================================================================
    public void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }
    //==================================================================================================
    private Vector3 fieldWorldPos = new Vector3();
    /// <summary>
    /// Converts TestPos, or this transform when TestPos is null, from UI to field coordinates. If a
    /// field tile manager exists, z is replaced with the manager's z plus FIELD_OBJECT_Z_VALUE so
    /// the point lies on the field object plane. The result is also kept in fieldWorldPos.
    /// </summary>
    public Vector3 TestFieldWorldPos
    {
        get
        {
            if (TestPos != null)
            {
                fieldWorldPos = RsCamera.UIPos_To_FieldPos(TestPos.transform.position, true);
            }
            else
            {
                fieldWorldPos = RsCamera.UIPos_To_FieldPos(this.transform.position, true);
            }

            if (RsFieldTileMgr.Get != null)
            {
                fieldWorldPos.z = RsFieldTileMgr.Get.gameObject.transform.position.z + Constants.FIELD_OBJECT_Z_VALUE;
                return fieldWorldPos;
            }

            return fieldWorldPos;
        }
    }

    /// <summary>
    /// Returns the UI world position as is, without any camera conversion.
    /// </summary>
    public Vector3 TestUIWorldPos
    {
        get
        {
            if (TestPos != null)
            {
                return TestPos.transform.position;
            }

            return this.transform.position;
        }
    }
    // 결과 타겟 - 정리---------------------------------------------------------------------------------------------


    public void ClearTargetObject()
    {
        // Only the weak handler map is cleared. The stored last positions stay, so GetHandlerPos
        // still succeeds for kinds that were registered before.
        ResultTargetDic.Clear();
    }
    //==================================================================================================
    public void SetTargetObject(eRsUIResultTargetKind kind, RsUIResultTargetHandler handler)
    {
        // A null handler is ignored and leaves any earlier registration in place. A non-null
        // handler replaces the earlier one for that kind.
        if (handler != null)
        {
            ResultTargetDic[kind] = new WeakReference(handler);
            // The position is recorded only at registration and is not updated later as the
            // handler moves.
            ResultTargetLastPosDic[kind] = handler.transform.position;
        }
    }
    //==================================================================================================
    public RsUIResultTargetHandler GetHandler(eRsUIResultTargetKind kind)
    {
        WeakReference weakRef;
        if (ResultTargetDic.TryGetValue(kind, out weakRef))
        {
            // Returns null when the referent has been collected, or when it is not an
            // RsUIResultTargetHandler.
            return weakRef.Target != null ? weakRef.Target as RsUIResultTargetHandler : null;
        }

        return null;
    }
    //==================================================================================================
    public bool GetHandlerPos(eRsUIResultTargetKind kind, ref RsUIResultTargetHandler handler, ref Vector3 handlerPos)
    {
        // Prefers the live handler's current position. Otherwise it falls back to the recorded
        // last position and still returns true, with handler left null, which callers pass on to
        // the popup as is. It returns false only when the kind was never registered.
        handler = null;

        WeakReference weakRef;
        if (ResultTargetDic.TryGetValue(kind, out weakRef))
        {
            if (weakRef != null && weakRef.Target != null)
            {
                handler = weakRef.Target as RsUIResultTargetHandler;
            }
        }

        if (handler != null)
        {
            handlerPos = handler.transform.position;
            return true;
        }

        Vector3 lastPos;
        if (ResultTargetLastPosDic.TryGetValue(kind, out lastPos))
        {
            handlerPos = lastPos;
            return true;
        }

        return false;
    }
    // 결과 오브젝트 추가------------------------------------------------------------------------------------------

    //==================================================================================================
    public void AddExp(long exp, long totalExp, ref int createIndex, bool isFieldWorldPos, Vector3 worldPos)
    {
        
        RsUIResultTargetHandler handler = null;
        Vector3 handlerPos = new Vector3();
        // Without a registered Exp target nothing is spawned.
        if (!this.GetHandlerPos(eRsUIResultTargetKind.Exp, ref handler, ref handlerPos))
        {
            return;
        }

        if (CDHudDisplay.Get != null)
        {
            if (CDHudDisplay.Get.LevelInfo.Status == eRsHudStatus.Wait)
            {
            }
        }
        

        // A zero or negative amount spawns nothing.
        if (exp <= 0)
        {
            return;
        }

        Vector3 resultPos = worldPos;
        RsFarmingResultExp prefab = null;
        ePrefabKind prefabKind = ePrefabKind.FarmingResultExp;


        //수확시(FieldWorldPos==true)
        if (isFieldWorldPos)
        {
            // Harvest positions are field coordinates, so they are first mapped to UI world space;
            // UI-origin positions are used directly.
            resultPos = RsCamera.FieldPos_To_UIPos(worldPos, true);
            prefab = Farming_Exp;
            prefabKind = ePrefabKind.FarmingResultExp;
        }
        //그외.. 퀘스트등
        else
        {
            prefab = UI_Exp;
            prefabKind = ePrefabKind.UIRewardExp;
        }

        if (prefab == null)
        {
            return;
        }
        // Source and target are both expressed in this panel's local space before being handed to
        // the popup. z is zeroed so the popup sits on the panel plane.
        Vector3 pos = this.transform.worldToLocalMatrix.MultiplyPoint(resultPos);
        pos.z = 0;
        RsFarmingResultExp UseIt = mObjPool.UseItem<RsFarmingResultExp>(prefab.gameObject, pos, (int)prefabKind);
        if (UseIt != null)
        {
            if (CDHudDisplay.Get != null)
            {
                 // The level HUD flag is raised only once a pooled object has actually been
                 // obtained.
                 CDHudDisplay.Get.LevelInfo.Status = eRsHudStatus.HaveResultObj;
            }

            Vector3 targetPos = handlerPos;
            Vector3 targetLocalPos = this.transform.worldToLocalMatrix.MultiplyPoint(targetPos);
            // OnFarmingResultFinished is the completion callback, and it returns the object to the
            // pool.
            UseIt.InitText(handler, Ref_RewardType.EXP, exp, totalExp, createIndex, pos, targetLocalPos, (int)prefabKind, OnFarmingResultFinished);
            // createIndex is passed by ref, so the caller's counter keeps growing across several
            // Add calls, and each popup gets the next index.
            createIndex++;
        }

    }
    //==================================================================================================
    public void AddItem(int itemID, int itemCount, ref int createIndex, bool isFieldWorldPos, Vector3 worldPos)
    {
        RsUIResultTargetHandler handler = null;
        Vector3 handlerPos = new Vector3();
        if (!this.GetHandlerPos(eRsUIResultTargetKind.Item, ref handler, ref handlerPos))
        {
            return;
        }

        Vector3 resultPos = worldPos;
        RsFarmingResultExp prefab = null;
        ePrefabKind prefabKind = ePrefabKind.FarmingResultItem;
        // onceCount is the item count at or above which a single popup carries the whole amount.
        // objectPos is forwarded unchanged to InitItem.
        int onceCount = 1;
        int objectPos = 0;
        //수확시(FieldWorldPos==true)
        if (isFieldWorldPos)
        {
            resultPos = RsCamera.FieldPos_To_UIPos(worldPos, true);
            prefab = Farming_Item;
            prefabKind = ePrefabKind.FarmingResultItem;
            onceCount = 10;
            objectPos = 2;
        }
        //그외.. 퀘스트등
        else
        {
            prefab = UI_Item;
            prefabKind = ePrefabKind.UIRewardItem;
            onceCount = 1;
            objectPos = 1;
        }



        if (prefab == null)
        {
            return;
        }


        Vector3 pos = this.transform.worldToLocalMatrix.MultiplyPoint(resultPos);
        pos.z = 0;

        int create = 0;
        int objectCreateCount = 0;
        // Harvest example with onceCount 10: itemCount 25 gives one popup carrying 25, and
        // itemCount 3 gives three popups carrying 1 each. On the UI path, with onceCount 1, any
        // positive count gives one popup. A count of zero or less sets create to that value, so
        // the loop spawns nothing.
        if (itemCount >= onceCount)
        {
            create = 1;
            objectCreateCount = itemCount;
        }
        else
        {
            create = itemCount;
            objectCreateCount = 1;
        }

        for (int i = 0; i < create; i++)
        {

            RsFarmingResultExp UseIt = mObjPool.UseItem<RsFarmingResultExp>(prefab.gameObject, pos, (int)prefabKind);
            if (UseIt != null)
            {
                if (CDHudDisplay.Get != null)
                {
                     // The inventory gauge flag is raised for each popup obtained.
                     CDHudDisplay.Get.InventoryGageInfo.Status = eRsHudStatus.HaveResultObj;
                }

                Vector3 targetPos = handlerPos;
                Vector3 targetLocalPos = this.transform.worldToLocalMatrix.MultiplyPoint(targetPos);
                UseIt.InitItem(handler, itemID, objectCreateCount, objectPos, createIndex, pos, targetLocalPos, (int)prefabKind, OnFarmingResultFinished);
                createIndex++;
            }
        }
    }
    //==================================================================================================
    public void AddPrice(Ref_PriceType priceType, long priceValue, long totalValue, ref int createIndex, bool isFieldWorldPos, Vector3 worldPos)
    {
        // A zero or negative amount returns before any HUD status is changed.
        if (priceValue <= 0)
        {
            return;
        }


        ePrefabKind prefabKind = ePrefabKind.FarmingResultPrice;
        Ref_RewardType rewardType = Ref_RewardType.Max;
        RsFarmingResultExp prefab = null;

        RsUIResultTargetHandler handler = null;
        Color color = Color.white;
        Vector3 handlerPos = new Vector3();
        bool getHandlerPos = false;
        int oncePrice = 1;
        // In each case the HUD status is raised here, before the handler and prefab checks below.
        switch (priceType)
        {
            case Ref_PriceType.GOLD:
                if (CDHudDisplay.Get != null)
                {
                    if (CDHudDisplay.Get.Gold.Status == eRsHudStatus.Wait)
                    {

                    }
                    CDHudDisplay.Get.Gold.Status = eRsHudStatus.HaveResultObj;
                }
                getHandlerPos = this.GetHandlerPos(eRsUIResultTargetKind.Gold, ref handler, ref handlerPos);
                if (isFieldWorldPos)
                {
                    color = Famring_Gold_TintColor;
                    prefab = Farming_Price;
                    prefabKind = ePrefabKind.FarmingResultPrice;
                }
                else
                {
                    prefab = UI_Gold;
                    prefabKind = ePrefabKind.UIRewardGold;
                }
                oncePrice = 1;
                rewardType = Ref_RewardType.GOLD;
                break;

            case Ref_PriceType.CASH:
                if (CDHudDisplay.Get != null)
                {
                    if (CDHudDisplay.Get.Cash.Status == eRsHudStatus.Wait)
                    {

                    }
                    CDHudDisplay.Get.Cash.Status = eRsHudStatus.HaveResultObj;
                }
                getHandlerPos = this.GetHandlerPos(eRsUIResultTargetKind.Cash, ref handler, ref handlerPos);
                if (isFieldWorldPos)
                {
                    color = Famring_Cash_TintColor;
                    prefab = Farming_Price;
                    prefabKind = ePrefabKind.FarmingResultPrice;
                }
                else
                {
                    prefab = UI_Cash;
                    prefabKind = ePrefabKind.UIRewardCash;
                }
                oncePrice = 1;
                rewardType = Ref_RewardType.CASH;
                break;

            case Ref_PriceType.HEART:
                if (CDHudDisplay.Get != null)
                {
                    if (CDHudDisplay.Get.Heart.Status == eRsHudStatus.Wait)
                    {

                    }
                    CDHudDisplay.Get.Heart.Status = eRsHudStatus.HaveResultObj;
                }
                getHandlerPos = this.GetHandlerPos(eRsUIResultTargetKind.Heart, ref handler, ref handlerPos);
                // Only field hearts use a threshold of 10; every other currency and origin uses 1.
                if (isFieldWorldPos)
                {
                    oncePrice = 10;
                    color = Famring_Heart_TintColor;
                    prefab = Farming_Price;
                    prefabKind = ePrefabKind.FarmingResultPrice;
                }
                else
                {
                    oncePrice = 1;
                    prefab = UI_Heart;
                    prefabKind = ePrefabKind.UIRewardHeart;
                }
                rewardType = Ref_RewardType.HEART;
                break;

            // Real cash shares the cash HUD element, the Cash target, the cash tint and reward
            // type CASH, so its popups are counted with cash in GetResultObjectCount.
            case Ref_PriceType.REALCASH:

                if (CDHudDisplay.Get != null)
                {
                    if (CDHudDisplay.Get.Cash.Status == eRsHudStatus.Wait)
                    {

                    }
                    CDHudDisplay.Get.Cash.Status = eRsHudStatus.HaveResultObj;
                }
                getHandlerPos = this.GetHandlerPos(eRsUIResultTargetKind.Cash, ref handler, ref handlerPos);
                if (isFieldWorldPos)
                {
                    color = Famring_Cash_TintColor;
                    prefab = Farming_Price;
                    prefabKind = ePrefabKind.FarmingResultPrice;
                }
                else
                {
                    prefab = UI_Cash;
                    prefabKind = ePrefabKind.UIRewardCash;
                }
                oncePrice = 1;
                rewardType = Ref_RewardType.CASH;
                break;

            // Any other price type leaves getHandlerPos false, so the method returns below.
            default:
                break;
        }

        if (!getHandlerPos)
        {
            return;
        }

        if (prefab == null)
        {
            return;
        }

        Vector3 resultPos = worldPos;


        //수확시(FieldWorldPos==true)
        if (isFieldWorldPos)
        {
            resultPos = RsCamera.FieldPos_To_UIPos(worldPos, true);
        }

        Vector3 pos = this.transform.worldToLocalMatrix.MultiplyPoint(resultPos);
        pos.z = 0;

        // With threshold 10, as for field hearts, priceValue 4 gives four popups carrying 1 each,
        // and priceValue 30 gives one popup carrying 30. With threshold 1, any positive value
        // gives a single popup carrying the full amount.
        long createCount = 0;
        long priceCreate = 1;
        if (priceValue >= oncePrice)
        {
            createCount = 1;
            priceCreate = priceValue;
        }
        else
        {
            createCount = priceValue;
            priceCreate = 1;
        }

        for (int ii = 0; ii < createCount; ii++)
        {
            RsFarmingResultExp UseIt = mObjPool.UseItem<RsFarmingResultExp>(prefab.gameObject, pos, (int)prefabKind);
            if (UseIt != null)
            {
                Vector3 targetPos = handlerPos;
                Vector3 targetLocalPos = this.transform.worldToLocalMatrix.MultiplyPoint(targetPos);

                // Field popups get the price type and tint through InitPrice. UI popups get the
                // reward type through InitText, with no tint.
                if (isFieldWorldPos)
                {
                    UseIt.InitPrice(handler, priceType, priceCreate, totalValue, color, createIndex, pos, targetLocalPos, (int)prefabKind, OnFarmingResultFinished);
                }
                else
                {
                    UseIt.InitText(handler, rewardType, priceCreate, totalValue, createIndex, pos, targetLocalPos, (int)prefabKind, OnFarmingResultFinished);
                }
                createIndex++;
            }
        }
    }
    //==================================================================================================
    public void OnFarmingResultFinished(RsFarmingResultMove move)
    {
        // Only RsFarmingResultExp objects are handled; for any other move the method does nothing.
        RsFarmingResultExp resultExp = move as RsFarmingResultExp;

        if (resultExp != null)
        {
            // The reward type is read before the object goes back to the pool.
            Ref_RewardType rewardType = resultExp.RewardType;
            // The object is released before counting, so the finishing popup is not counted among
            // those still in use.
            mObjPool.UnUseItem<RsFarmingResultExp>(resultExp, resultExp.PrefabKind);

            int count = GetResultObjectCount(rewardType);
            // When no popups of this type remain, the HUD flag is lowered to ZeroResultObj, but
            // only if it is currently HaveResultObj; any other state is left as it is.
            if (count <= 0)
            {
                if (CDHudDisplay.Get != null)
                {
                    switch (rewardType)
                    {
                        case Ref_RewardType.GOLD:
                            if (CDHudDisplay.Get.Gold.Status == eRsHudStatus.HaveResultObj)
                            {
                                CDHudDisplay.Get.Gold.Status = eRsHudStatus.ZeroResultObj;
                            }
                            break;
                        case Ref_RewardType.CASH:
                            if (CDHudDisplay.Get.Cash.Status == eRsHudStatus.HaveResultObj)
                            {
                                CDHudDisplay.Get.Cash.Status = eRsHudStatus.ZeroResultObj;
                            }
                            break;
                        case Ref_RewardType.HEART:
                            if (CDHudDisplay.Get.Heart.Status == eRsHudStatus.HaveResultObj)
                            {
                                CDHudDisplay.Get.Heart.Status = eRsHudStatus.ZeroResultObj;
                            }
                            break;
                        case Ref_RewardType.EXP:
                            if (CDHudDisplay.Get.LevelInfo.Status == eRsHudStatus.HaveResultObj)
                            {
                                CDHudDisplay.Get.LevelInfo.Status = eRsHudStatus.ZeroResultObj;
                            }
                            break;
                        case Ref_RewardType.ITEM:
                            if (CDHudDisplay.Get.InventoryGageInfo.Status == eRsHudStatus.HaveResultObj)
                            {
                                CDHudDisplay.Get.InventoryGageInfo.Status = eRsHudStatus.ZeroResultObj;
                            }
                            break;
                    }
                }
            }
        }
    }
    //==================================================================================================
    public int GetResultObjectCount(Ref_RewardType rewardType)
    {
        // Counts the pool's in-use RsFarmingResultExp objects whose RewardType matches. Zero means
        // none of that type are still on screen.
        List<RsFarmingResultExp> UsedItems = mObjPool.GetUsedItems<RsFarmingResultExp>();
        int ret = 0;
        for (int ii = 0; ii < UsedItems.Count; ii++)
        {
            RsFarmingResultExp usedItem = UsedItems[ii];
            if (usedItem.RewardType == rewardType)
            {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// pos is a world position and is converted to panel-local space. The return value is the
    /// popup's WaitTime when it has a tween player, and 0 otherwise, including when the pool
    /// supplies no object.
    /// </summary>
    public float QuestItemMinus(int ItemID, int count, Vector3 pos)
    {
        Vector3 localPos = this.transform.worldToLocalMatrix.MultiplyPoint(pos);
        var UseIt = mObjPool.UseItem<RsQuestMinusItem>(Quest_ItemMinus.gameObject, localPos, (int)ePrefabKind.QuestMinusItem);
        if (UseIt != null)
        {
            UseIt.SetItem(ItemID);
            // A count of 3, for example, shows "-3".
            UseIt.lacount.text = string.Format("-{0}", count.ToString());

            if (UseIt.tweenPlayer != null)
            {
                return UseIt.WaitTime;
            }
        }

        return 0;
    }
}
