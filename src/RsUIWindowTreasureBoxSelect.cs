/*
 * Lets the player pick a required number of rewards from a selectable treasure box before it is
 * opened. ShowTreasureSelectBox stores the stack item and box data, resets the count and both
 * selection lists, fills the icon and count labels, builds the reward slots through SetItemList
 * and shows the window. SelectItem and DeselectItem keep SelectItemList, SelectIdList and
 * CurrentCount in step and refresh the count label, which also turns the open button on only when
 * CurrentCount equals LimitCount. OnClick_Open passes the picks to the confirm window, and init
 * reruns setup with the stored item and box to clear the selection.
 */
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUIWindowTreasureBoxSelect : RsUIWindow
{
    public UISprite Sprite_Item_Icon;
    public RsUILayoutScrollView ItemListScrollView;
    public UIRect ItemListRect;
    public UILabel Label_Item_Count;
    public UILabel Label_Item_SelectCount;
    public RsUIButton Button_Open;

    /// <summary>
    /// IDs of chosen rewards, added and removed together with SelectItemList so IsSelectedItem can
    /// answer by ID.
    /// </summary>
    public List<int> SelectIdList = new List<int>();
    public List<SelectTreasureItem> SelectItemList = new List<SelectTreasureItem>();
    private CDInventoryStackItem mCurrentStackItem;
    private DBC_BoxData mCurrentBoxData;
    /// <summary>
    /// Picks the box requires, from SelRewItemCnt; selecting stops and the open button turns on at
    /// this count.
    /// </summary>
    private int LimitCount;
    private int CurrentCount;
    private int BoxId;

    [UnityEngine.HideInInspector]
    public string BoxName;

    //보물상자 선택 창의 보물상자 정보를 셋팅한다
    public void ShowTreasureSelectBox(CDInventoryStackItem item, DBC_BoxData BoxData)
    {
        // Both arguments are required; if either is null the call does nothing and the window
        // keeps its previous state.
        if (item != null && BoxData != null)
        {

            mCurrentStackItem = item;
            mCurrentBoxData = BoxData;
            BoxId = BoxData.BoxId;
            // Reset before SetSelectCountLabel so the label starts at zero, e.g. (0/3) for a box
            // that grants three picks.
            CurrentCount = 0;
            LimitCount = BoxData.SelRewItemCnt;
            BoxName = item.ItemData.Name;
            SelectItemList.Clear();
            if (SelectIdList != null)
            {
                SelectIdList = new List<int>();
            }
            SelectIdList.Clear();

            //보물상자 이미지 셋팅
            RsUIAtlasManager.Get.SetSpriteInfo(Sprite_Item_Icon, item.ItemData.AtlasType, item.ItemData.IconId);

            //보물상자에 들은 아이템 개수 셋팅(선택 가능 아이템 개수)
            RsUtil.SetLabelText(Label_Item_Count, LimitCount + string.Empty);

            //선택한 아이템 개수 셋팅(0/?)
            SetSelectCountLabel();

            //선택가능 아이템 리스트 생성
            SetItemList(BoxData);
            ShowWindow();

            //확인 버튼 비활성화
            Button_Open.isEnabled = false;
        }
    }

    //선택창 새로고침
    public void init()
    {        
        // Replays setup with the stored item and box, which clears every pick; before the first
        // ShowTreasureSelectBox both are null, so nothing happens.
        ShowTreasureSelectBox(mCurrentStackItem, mCurrentBoxData);
    }



    //보물상자 선택창의 아이템 리스트 셋팅
    public void SetItemList(DBC_BoxData BoxData)
    {
        List<RsUILayoutItem.DrawData> drawItems = new List<RsUILayoutItem.DrawData>();

        // The ID and count arrays are paired by index: slot i shows SelIdList[i] with
        // SelCntList[i], so the count array needs at least as many entries as the ID array.
        List<int> SelIdList = new List<int>(BoxData.SelRewItemIdListArray);
        List<int> SelCntList = new List<int>(BoxData.SelRewCntListArray);

        for (int i = 0; i < SelIdList.Count; i++)
        {
            drawItems.Add(new RsUILayoutTreasureItemSelectSlot.ItemData(SelIdList[i], SelCntList[i], ItemListRect));
        }


        // Clears the previous layout, then fills it with one slot per selectable reward.
        ItemListScrollView.ClearLayout(false);
        ItemListScrollView.AutoSettingLayout(false, drawItems.Count, drawItems);
    }


    //보물상자 아이템을 선택한다
    public void SelectItem(SelectTreasureItem item)
    {
        // At the limit, a further pick shows the failure message with the current count and
        // changes nothing.
        if (CurrentCount >= LimitCount)
        {
            RsString.MsgBox(Ref_MessageBox.Box_Select_Fail, null, CurrentCount);
        }
        else if (CurrentCount < LimitCount && !SelectItemList.Contains(item))
        {
            // SelectTreasureItem does not override Equals, so the Contains check matches only the
            // same instance, and a new object with an equal ID is added again.
            SelectItemList.Add(item);
            SelectIdList.Add(item.ItemID);
            // Taken from the list length, e.g. the third pick gives 3.
            CurrentCount = SelectItemList.Count;

            //선택한 아이템 개수 셋팅(?/?)
            SetSelectCountLabel();
        }
    }


    //보물상자 아이템을 선택 해제한다
    public void DeselectItem(int itemId)
    {

        if (SelectIdList.Contains(itemId))
        {
            int RemoveNum = 0;
            // Finds the last index whose ItemID matches; RemoveNum starts at 0 and is overwritten
            // on each match.
            for (int i = 0; i < SelectItemList.Count; i++)
            {
                if (SelectItemList[i].ItemID == itemId)
                {
                    RemoveNum = i;
                }
            }
            SelectItemList.RemoveAt(RemoveNum);
            // List.Remove drops only the first matching ID, so each list loses one entry per call.
            SelectIdList.Remove(itemId);
            CurrentCount = SelectItemList.Count;

            //선택한 아이템 개수 셋팅(?/?)
            SetSelectCountLabel();
        }
    }


    //선택되어있는 아이템인지 반환
    public bool IsSelectedItem(int itemId)
    {
        return SelectIdList.Contains(itemId);
    }

    //선택한 아이템 개수 셋팅(0/?)
    private void SetSelectCountLabel()
    {
        RsUtil.SetLabelText(Label_Item_SelectCount, string.Format("({0}/{1})", CurrentCount, LimitCount));

        //아이템을 지정개수만큼 확인하면 확인 버튼 활성화
        if (CurrentCount == LimitCount)
        {
            Button_Open.isEnabled = true;
        }
        else
        {
            Button_Open.isEnabled = false;
        }
    }


    //확인버튼 누를시 재확인 창 제작
    public void OnClick_Open()
    {
        // Checked again, so a click while the counts differ does nothing.
        if (CurrentCount == LimitCount)
        {
            // Passes the live SelectItemList object and the box's Item_ID to the confirm window.
            RsUIMode.WindowTreaseurSelectConfirm.ShowTreasureBox(SelectItemList, mCurrentStackItem.Item_ID);
        }
    }

    //창 닫기
    public void Close()
    {
        CloseWindow();
    }



    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
    }
}



//선택 보물상자 고유값을 가진 아이템 오브젝트
public class SelectTreasureItem
{
    public int ItemID;
    public int ItemCount;
}
