using System;
using UnityEngine;
using ZenteDex.GameData;

public class RsFarmingResultExp : RsFarmingResultMove
{
    public UILabel             expText;
    public UISprite            ItemIcon;
    public UISprite            ItemIconLayerA;
    public UISprite            ItemIconLayerB;

    public RsObjectHandler     ObjectHandler;
    public UISprite            HandlerTempBG;
    protected WeakReference    mWeakTargetHandler;

    public Ref_RewardType      RewardType;
    public long                RewardValue;
    public long                TotalValue;

    public RsUIResultTargetHandler TargetHandler
    {
        get
        {
            if (mWeakTargetHandler != null && mWeakTargetHandler.Target != null)
            {
                return mWeakTargetHandler.Target as RsUIResultTargetHandler;
            }
            return null;
        }
        set
        {
            if (value != null)
            {
                if (mWeakTargetHandler == null || mWeakTargetHandler.Target != value)
                {
                    mWeakTargetHandler = new WeakReference(value);
                }
                else
                {
                    var tempTargetHadler = mWeakTargetHandler.Target as RsUIResultTargetHandler;
                    if (tempTargetHadler != value)
                    {
                        mWeakTargetHandler = new WeakReference(value);
                    }
                }
            }
            else
            {
                mWeakTargetHandler = null;
            }
        }
    }

    public int PrefabKind { get; set; }

    public override void OnDespawned()
    {
        base.OnDespawned();

        TargetHandler = null;
    }

    public void InitText(RsUIResultTargetHandler handler, Ref_RewardType rewardType, long rewardValue, long totalValue, int createIndex,
                         UnityEngine.Vector3 currentPos, UnityEngine.Vector3 targetPos, int prefabKind, _OnActionFinished finished)
    {
        TargetHandler = handler;
        OnActionFinished = finished;
        PrefabKind = prefabKind;

        this.RewardType = rewardType;
        this.RewardValue = rewardValue;
        this.TotalValue = totalValue;

        RsUtil.SetActive(expText, true);
        RsUtil.SetActive(ItemIcon, false);
        RsUtil.SetActive(ItemIconLayerA, false);
        RsUtil.SetActive(ItemIconLayerB, false);

        RsUtil.SetLabelText(expText, string.Format("+{0}", rewardValue));

        ShowAction(createIndex, currentPos, targetPos);
    }

    public void InitPrice(RsUIResultTargetHandler handler, Ref_PriceType priceType, long priceValue, long totalValue, UnityEngine.Color priceTextColor, int createIndex,
                          UnityEngine.Vector3 currentPos, UnityEngine.Vector3 targetPos, int prefabKind, _OnActionFinished finished)
    {
        TargetHandler = handler;
        OnActionFinished = finished;
        PrefabKind = prefabKind;

        switch (priceType)
        {
            case Ref_PriceType.GOLD:
                RewardType = Ref_RewardType.GOLD;
                break;
            case Ref_PriceType.CASH:
                RewardType = Ref_RewardType.CASH;
                break;
            case Ref_PriceType.HEART:
                RewardType = Ref_RewardType.HEART;
                break;
            case Ref_PriceType.REALCASH:
                RewardType = Ref_RewardType.CASH;
                break;
            default:
                return;
        }
        RewardValue = priceValue;
        TotalValue = totalValue;

        if(priceValue>1)
        {
            RsUtil.SetActive(expText, true);
            RsUtil.SetLabelText(expText, string.Format("+{0}", priceValue));
            RsUtil.SetLabelColor(expText, priceTextColor);
        }
        else
        {
            RsUtil.SetActive(expText, false);           
        }

        var data = DBC_PriceType.GetData((int)priceType);
        RsUIAtlasManager.Get.SetSpriteInfo(ItemIcon, data.AtlasType, data.LargeIcon);
        RsUtil.SetActive(ItemIcon, true);
        RsUtil.SetActive(ItemIconLayerA, false);
        RsUtil.SetActive(ItemIconLayerB, false);

        ShowAction(createIndex, currentPos, targetPos);
    }

    public void InitItem(RsUIResultTargetHandler handler, int ItemID, int itemCount, int textShowCount, int createIndex,
                         UnityEngine.Vector3 currentPos, UnityEngine.Vector3 targetPos, int prefabKind, _OnActionFinished finished)
    {
        TargetHandler = handler;
        PrefabKind = prefabKind;

        var data = DBC_ItemData.GetData(ItemID);
        RewardType = Ref_RewardType.ITEM;
        RewardValue = itemCount;
        TotalValue = RsRequest.HarvestDirectionInventoryCount;

        string iconName = RsUIAtlasManager.Get.GetSpriteName(data.AtlasType, data.IconId, "dummy_item_icon");

        OnActionFinished = finished;

        if (itemCount > 0 && itemCount >= textShowCount)
        {
            RsUtil.SetActive(expText, true);
            RsUtil.SetLabelText(expText, string.Format("+{0}", itemCount));
        }
        else
        {
            RsUtil.SetActive(expText, false);
        }

        // 오브젝트 스폰 아이템의 경우 프리팹 형태로 보여지게 해본다.
        if (data.ItemType == Ref_ItemType.PLACEITEM &&
            (data.PlaceType == Type_ItemPlaceType.NONE ||
            data.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
        {
            RsUtil.SetActive(ItemIcon, false);
            RsUtil.SetActive(ItemIconLayerA, false);
            RsUtil.SetActive(ItemIconLayerB, false);

            RsUtil.SetActive(HandlerTempBG, true);
            if(ObjectHandler != null)
            {
                if (data.PlaceType == Type_ItemPlaceType.NONE)
                {
                    ObjectHandler.DisplayType = RsObjectHandler.eDisplay.FieldObject;
                    ObjectHandler.DisplayFieldObjectID = data.ItemId;
                    ObjectHandler.DisplayFarmObjectID = 0;
                }
                else if (data.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                {
                    ObjectHandler.DisplayType = RsObjectHandler.eDisplay.FarmObject;
                    ObjectHandler.DisplayFieldObjectID = 0;
                    ObjectHandler.DisplayFarmObjectID = data.ItemId;
                }

                ObjectHandler.SpawnObject();
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("The ObjectHandler is null. ItemID : " + ItemID);
#endif
            }
        }
        // 일반적인 아이템의 경우에는 기존 표시 형태를 유지
        else
        {
            RsUtil.SetActive(HandlerTempBG, false);
            if (ObjectHandler != null)
            {
                ObjectHandler.DisplayFieldObjectID = 0;
                ObjectHandler.DisplayFarmObjectID = 0;
                ObjectHandler.DespawnObject(false);
            }

            RsUtil.SetActive(ItemIcon, true);
            RsUtil.SetActive(ItemIconLayerA, true);
            RsUtil.SetActive(ItemIconLayerB, true);

            RsUIAtlasManager.Get.SetSpriteInfo(ItemIcon, data.AtlasType, data.IconId);
            if (string.IsNullOrEmpty(data.IconId_ColorA))
            {
                RsUtil.SetActive(ItemIconLayerA, false);
            }
            else
            {
                RsUtil.SetActive(ItemIconLayerA, true);
                RsUIAtlasManager.Get.SetSpriteInfo(ItemIconLayerA, data.AtlasType, data.IconId_ColorA);
                RsUtil.SetWidgetColor(ItemIconLayerA, RsUtil.GetColorById(data.SkinColorAId));
            }

            if (string.IsNullOrEmpty(data.IconId_ColorB))
            {
                RsUtil.SetActive(ItemIconLayerB, false);
            }
            else
            {
                RsUtil.SetActive(ItemIconLayerB, true);
                RsUIAtlasManager.Get.SetSpriteInfo(ItemIconLayerB, data.AtlasType, data.IconId_ColorB);
                RsUtil.SetWidgetColor(ItemIconLayerB, RsUtil.GetColorById(data.SkinColorBId));
            }
        }

        ShowAction(createIndex, currentPos, targetPos);
    }

    protected override void OnComplete()
    {
        base.OnComplete();

        if (ObjectHandler != null)
        {
            ObjectHandler.DisplayFieldObjectID = 0;
            ObjectHandler.DisplayFarmObjectID = 0;
            ObjectHandler.DespawnObject(false);
        }

        if (TargetHandler != null)
        {
            TargetHandler.OnResultObjectArrive();
        }

        if (CDHudDisplay.Get != null)
        {
            switch (RewardType)
            {
                case Ref_RewardType.GOLD:
                    CDHudDisplay.Get.Gold.SetTargetValue(TotalValue);
                    break;
                case Ref_RewardType.CASH:
                    CDHudDisplay.Get.Cash.SetTargetValue(TotalValue);
                    break;
                case Ref_RewardType.HEART:
                    CDHudDisplay.Get.Heart.SetTargetValue(TotalValue);
                    break;
                case Ref_RewardType.EXP:
                    CDHudDisplay.Get.LevelInfo.SetTargetValue((int)TotalValue);
                    break;
                case Ref_RewardType.ITEM:
                    CDHudDisplay.Get.InventoryGageInfo.SetTargetValue(TotalValue);
                   break;
            }
        }
    }
}
