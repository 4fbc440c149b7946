-- NPC requests: the merchant asks for seeds (3001), then for more carrots (3002) than a new bag holds
INSERT INTO RequestData(RequestId,RequestType,RequestMinLv,RequestMaxLv,NpcGFMinLv,NpcGFMaxLv,NpcId,RequestItemId,RequestItemValue,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn,AnimName,NpcThankScript_Kor,NpcThankScript_Eng,NpcThankScript_Jpn,ThankAnimName,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewGfNpcId1,RewGfValue1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewGfNpcId2,RewGfValue2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,RewGfNpcId3,RewGfValue3,IsTestData,IsShow) VALUES
 (20001,0,1,99,0,99,1,3001,3,'씨앗 3개 주세요.','Three seeds, please.','たねを3つください。','stand01','고마워요!','Thank you!','ありがとう！','stand01',2,100,0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,1),
 (20002,0,1,99,0,99,1,3002,20,'당근 20개 주세요.','Twenty carrots, please.','にんじん20本ください。','stand01','고마워요!','Thank you!','ありがとう！','stand01',2,300,0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,0,1);
INSERT INTO CmdResult(Result_ID,Name_Kor,ResultAction,Name_Eng,Name_Jpn) VALUES (304002,'아이템이 부족합니다.',1,'Not enough items.','アイテムが足りません。');
-- The merchant's visit AI (NPCVISIT): he waits; a touch leads to his talk (the talk button, then his question and a reply)
INSERT INTO NPCAIDataGroup(AIGroupId,AITargetType,NPCId,NpcGFMinLv,NpcGFMaxLv,AICondition_ZoneOpenList,NPCAIDataId_List) VALUES (22001,2,1,1,10,NULL,'22001|22002');
INSERT INTO NPCAIData(AIGroupID,AIID,IsStartType,AIDes,AIType,Move_Point_TileCoord_X,Move_Point_TileCoord_Y,Move_ArriveText_Kor,Move_ArriveText_Eng,Move_ArriveText_Jpn,Move_ArriveRestTime,Move_NextAIID,ToTarget_Obj_ItemID,ToTarget_ArriveText_Kor,ToTarget_ArriveText_Eng,ToTarget_ArriveText_Jpn,ToTarget_ArriveRestTime,ToTarget_NextAIID,NoTarget_NextAIID,Totarget_TouchLinkAIID,Talk_AskText_Kor,Talk_AskText_Eng,Talk_AskText_Jpn,ReplyCount,Talk_RestTime,Talk_NoReplyAIID,Move_TouchLinkAIID,IsAttatchCamera,CameraOffset_X,CameraOffset_Y,ZoomFactor,Talk_Reply_AI_Id_List,Move_Anim_Names,Talk_ReplyTextList_Kor,Talk_ReplyTextList_Eng,Talk_ReplyTextList_Jpn) VALUES
 (22001,22001,1,'wait',1,0,0,'','','',600,22001,0,'','','',0,0,0,22002,'','','',0,0,0,0,0,0,0,0,NULL,'stand01',NULL,NULL,NULL),
 (22001,22002,0,'talk',4,0,0,'','','',10,22001,0,'','','',0,0,0,22002,'뭐 필요한 거 있어?','Need anything?','なにか いるかい？',1,10,22001,0,0,0,0,0,'22001','stand01','또 봐요','See you','またね');
-- The exchange machine (a new player's room has one): carrots (3002) are exchanged for seeds (3001), two a carrot
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseAloneType,UseAloneValue,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,IsShow,SortIndex) VALUES
 (22101,22101,'icon_exchange',0,'교환기','Exchange machine','こうかんき','아이템을 교환한다.','Exchanges items.','アイテムをこうかんする。',0,100,0,50,1,1,2,0,0,'obj_exchange',1,1,64,64,1,1,1,2,1,22101);
INSERT INTO ExchangeItemData(ItemId,ExchangePriceType,ExchangePriceValue,RewItemId,RewItemValue,RareItemCnt,RareItemId,RareItemValue,RareItemRate,RareItemRateMax,RareItemUIShow,IsTestData,IsShow) VALUES
 (3002,0,0,'3001','2',0,NULL,NULL,NULL,0,NULL,0,1);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7234,'교환할까요?','Exchange?','こうかんしますか？',3,'예','아니오','Yes','No','はい','いいえ');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7130,'{0} {1}로 부탁할까요?','Post the request for {0} {1}?','{0}{1}でおねがいしますか？',3,'예','아니오','Yes','No','はい','いいえ');
-- A plate's guest: the merchant, once met, can be invited to a plate; he eats a piece and leaves a little flower
INSERT INTO NpcInviteRewTable(NpcRewId,NpcId,NpcGFMinLv,NpcGFMaxLv,ReqLevel,RewItemId,RewItemValue,RewGFValue,IsTestData,IsShow) VALUES (22201,1,0,99,1,14001,1,10,0,1);
INSERT INTO NpcInviteScriptTable(ScriptId,NpcId,NpcGFMinLv,NpcGFMaxLv,AnimName,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn,IsTestData,IsShow) VALUES (22201,1,0,99,'stand01','잘 먹을게!','Thanks for the meal!','いただきます！',0,1);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7261,'초대하시겠습니까?','Invite this guest?','しょうたいしますか？',3,'예','아니오','Yes','No','はい','いいえ'),
 (7262,'지금은 올 수 없대요.','The guest cannot come now.','いまは来られないそうです。',1,'확인',NULL,'OK',NULL,'OK',NULL);
