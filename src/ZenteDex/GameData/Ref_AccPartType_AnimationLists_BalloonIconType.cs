namespace ZenteDex.GameData {
	/// <summary>
	/// Ref_AccPartType (쿼리 데이터 없음: 직접 데이터 작성 필요)
	/// </summary>
	public enum Ref_AccPartType{
		/// <summary>
		///  Eye : 눈
		/// </summary>
		EYE,

		/// <summary>
		///  Ear : 귀
		/// </summary>
		EAR,

		/// <summary>
		///  Face : 얼굴
		/// </summary>
		FACE,

		/// <summary>
		///  Mole : 점
		/// </summary>
		MOLE,

		/// <summary>
		///  HeadBand : 머리
		/// </summary>
		HEAD,

		/// <summary>
		///  Back : 즐감류
		/// </summary>
		BACK,

		/// <summary>
		///  Arm : 들감류
		/// </summary>
		ARM,

		/// <summary>
		///  Tail : 꼬리
		/// </summary>
		TAIL,

		// 엔트리 출력용
		Max,
	}


	// 5/23 이전 버전 애니메이션 옵션 하드코딩
	public enum Ref_AnimationLists
	{
		/// <summary>
		/// Indices are sequential from 0, so each animation's value depends on its position. New
		/// entries in this block must not push the following ones out of order.
		/// </summary>
		stand01 = 0,
		stand02,
		idle01,
		idle02,
		walk01,
		walk02,
		walk03,
		sitchairstart01,
		sitchairstand01,
		sitchairstandidle01,
		liebedstart01,
		liebedstand01,
		liebedstandidle01,
		happy01,
		happy02,
		sad01,
		sad02,
		shy01,
		throw01,
		push01,
		pull01,
		talk01,
		Loading_Furniture01,
		Loading_Furniture02,
		change_cloth01,
		change_hair01,
		change_eye01,
		lookaround01,
		shake_tree,
		cut_tree,
		search_down,
		start_mine,
		start_fishing,
		hi01,
		talk02,
		angry01,
		shock01,
		cry01,
		love01,
		spark01,
		realize01,
		stare01,
		farm_start01,
		farm_start02,
		farm_stand01,
		farm_stand02,
		farm_stand03,
		farm_idle01,
		farm_idle02,
		farm_idle03,
		farm_selecting01,
		farm_selecting02,
		farm_selecting03,
		farm_walk01,
		craft_cook01,
		craft_cook02,
		craft_wood,
		craft_ceramic,
		craft_leather,
		craft_metal,
		craft_sewing,
		craft_alchemy,
		so_state01_stand01,
		so_state02_stand01,
		so_state03_stand01,
		farm_gathering,
		so_state04_stand01,
		touch_tree,
		eat01,
		zoneopen_field01,
		zoneopen_room01,
		farm_gathering02,
		craft_wood_touch01,
		craft_wood_touch02,
		craft_cook01_touch01,
		craft_cook01_touch02,
		craft_cook02_touch01,
		craft_cook02_touch02,
		craft_ceramic_touch01,
		craft_ceramic_touch02,
		craft_leather_touch01,
		craft_leather_touch02,
		craft_metal_touch01,
		craft_metal_touch02,
		craft_sewing_touch01,
		craft_sewing_touch02,
		craft_alchemy_touch01,
		craft_alchemy_touch02,
		obj_stand01,
		obj_idle01,
		idle03,
		change_acc01,
		cheer,
		craft_square,
		craft_square_touch01,
		craft_square_touch02,
		sit_mat_start01,
		sit_mat_stand01,
		sit_mat_stand_idle01,
		obj_stand02,
		obj_idle02,
		bathstart01,
		bathstand01,
		bathidle01,
		bathidle02,
		bathidle03,

		// 펫 관련 추가
		Pet_stand01,
		Pet_idle01,
		Pet_idle02,
		Pet_idle03,
		Pet_idle04,
		Pet_idle05,
		Pet_walk01,
		Pet_eating01,
		Pet_happy01,
		Pet_angry01,
		Pet_tamingSpawn01,
		Pet_tamingSpawn_Stand01,
		Pet_tamingPoint01,
		Pet_levelup01,
		Pet_love01,

		// 사용하지 말 것. 제작용으로 쓰는 경우도 있음
		OP01_Part01_01=1000,
		OP01_Part01_01_AfterTouch,
		OP01_Part02_01,
		OP01_Part03_01,
		OP01_Part03_02,
		OP01_Part03_02_AfterTouch,
		OP01_Part04_01,
		OP01_Part04_01_AfterTouch,
		OP01_Part04_02,
		OP01_Part05_01,
		Max
	}


    public enum Ref_BalloonIconType
    {
        /// <summary>
        /// The first block is numbered 0 upward by position. Entries added here must stay below
        /// 1000, where FARMINGRESULT begins.
        /// </summary>
        FRIENDHEART = 0,
        UPGRADEREADY,
        UPGRADEFINISH,
        MAILBOXNEW,
        FRIENDFOOD,
        MARKETSOLD,
        MARKETSALE,


        CLEANFOOD,
        FRIENDCASHFOOD,
        INVENFREE,
        SUMMONNPC,
        UNSUMMONNPC,
        AMPOULE,

        //호텔 내 오브젝트 사용타입
        NOTARGETUSEITEM,

        //편집 화면에 매장 버튼 토글링
        EDITMODE_ZONE,
        PETBUFFGETITEM,
        HOTTIMEEVENT,

        //farming_code

        FARMINGRESULT = 1000,
        DIALOG,
        UPGRADEPROGRESS,
        ZONEOPEN,
        SHORTCUT,

        UI_LINK,
        CRAFTING,
        Max,
    }//  public enum Ref_BalloonIconType
}
