using UnityEngine;
using ZenteDex.GameData;

//---------------------------------------------------
// 먹이 주기 친구 목록 슬롯
//---------------------------------------------------
public class RsUILayoutFoodEatFriendSlot : RsUILayoutDrawItem
{
    public RsUIUrlImageLoader ImageLoader;                  //URL 로딩으로 화면 표시 되는 것 		
    public UISprite NpcImageSprite;                         //Npc 이미지는 URL로 올리는 것과 다르기 때문에 따로 뺀다.	
    public UIWidget m_KaKaoFriendWidget;                    // 카카오 친구 홍보 이미지
    public UILabel m_friendNameLabel;                       //친구 이름을 담고 있는 특정 폰트 라벨	

    public SlotData m_slotData;	//필요데이터
    
    // 슬롯이 가지고 있는 유저 ID
    public string playerID
    {
        get
        {
            // Throws if no slot data has been set.
            return m_slotData.PlayerID;
        }
    }

    //-------------------------------------------------------
    // 슬롯 상태 갱신
    //-------------------------------------------------------
    public void UpdateSlotState()
    {
        if (m_slotData != null)
        {
            string friendName = string.Empty;

            //Npc에 해당하는 유저라면 
            if (m_slotData.IsNpc == true)
            {
                RsUtil.SetActive(NpcImageSprite, true);
                // The NPC code is taken from characters 4 to 6 of the player ID; a shorter ID or
                // non-digits throw here.
                int NpcCode = System.Convert.ToInt32(m_slotData.PlayerID.Substring(4, 3));

                if (NpcCode >= 0)
                {
                    //아틀라스 이미지 표출.
                    var dbcNpcData = DBC_NpcData.GetData(NpcCode);
                    if (dbcNpcData != null)
                    {
                        RsUIAtlasManager.Get.SetSpriteInfo(NpcImageSprite, Type_AtlasType.ICONATLAS, dbcNpcData.NpcIcon);

                        friendName = dbcNpcData.NpcName;
                    }
                }

                // NPC and blocked or invalid users clear the URL image and use the atlas sprite
                // instead.
                RsUtil.SetProfileImage(null, ImageLoader, null, true, true);
                RsUtil.SetActive(m_KaKaoFriendWidget, false);
            }
            else
            {
                if (RsUtil.IsBlockOrBlocker(m_slotData.PlayerID) == true || m_slotData.IsInvalidUser)
                {
                    // NPC row 3 supplies the placeholder icon for blocked or invalid users.
                    DBC_NpcData nilImageNpcData = DBC_NpcData.GetData(3);
                    if (nilImageNpcData != null)
                    {
                        RsUIAtlasManager.Get.SetSpriteInfo(NpcImageSprite, Type_AtlasType.ICONATLAS, nilImageNpcData.NpcIcon);
                    }

                    RsUtil.SetActive(NpcImageSprite, true);
                    RsUtil.SetProfileImage(null, ImageLoader, null, true, true);
                    RsUtil.SetActive(m_KaKaoFriendWidget, false);
                }
                else
                {
                    RsUtil.SetActive(NpcImageSprite, false);
                    RsUtil.SetProfileImage(m_slotData.ProfileUrl, ImageLoader, null, true, true);
                    RsUtil.SetActive(m_KaKaoFriendWidget, RsKaKaoFriendInfo.Get.IsKaKaoFriend(m_slotData.PlayerID));
                }
                // The nickname is shown even for blocked or invalid users.
                friendName = m_slotData.PlayerNickName;
            }

            if (m_friendNameLabel != null)
            {
                m_friendNameLabel.text = friendName;
            }
        }
    }

    override public eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        //--  가져온 데이타 셋팅
        m_slotData = this.GetDrawData<SlotData>();
       
        UpdateSlotState();	//슬롯이 가지고 있는 데이터를 참조하여 현재 슬롯 상태 갱신

        return eRsLayoutSpawnResult.None;
    }

    override public void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        // The URL image is cleared on despawn so a pooled slot does not flash the previous
        // friend's picture.
        ImageLoader.SetProfileImage(null, true, null);
    }

	protected override void OnClick()
	{
		base.OnClick();
	}

    //프로필 보기
    public void OnClick_ShowProfile()
    {
        SlotData _data = this.GetDrawData<SlotData>();
        if (_data != null)
        {
            // NPC, blocked and invalid entries open no profile.
            if(RsUtil.IsBlockOrBlocker( _data.PlayerID ) || _data.IsInvalidUser || _data.IsNpc )
            {
                // 이미 블럭 처리하여 다른 곳에서 확인 할수 없기 때문에
                // 아무런 동작 처리를 하지 않는다.
            }
            else
            {
                RsTask.Get.Request(RsRequest._GetUserProfile(_data.PlayerID));
            }
        }
    }

    // 사용한 텍스쳐 해제
    public void ReleaseLoadedTexture()
    {
        if (ImageLoader != null)
            ImageLoader.ReleaseLoadedTexture();
    }


    //------------------- 정보 클래스----------------
    public class SlotData : RsUILayoutItem.DrawData
    {        
        public string PlayerID;
        public string ProfileUrl;		// 프로필 Url
        public string PlayerNickName;	// 플레이어 닉네임
        public bool IsInvalidUser;		//유효하지 않은 유저
        public bool IsNpc;				//npc여부

        // 슬롯 정보 클래스
        public SlotData(CDProfileImageSlot slot)
        {
            PlayerID = slot.PlayerID;
            ProfileUrl = slot.ProfileUrl;
            IsInvalidUser = slot.IsInvalidUser;
            IsNpc = slot.IsNpc;
            
            PlayerNickName = slot.PlayerNickName;
        }
    }

    //------------------------------------------------
}
