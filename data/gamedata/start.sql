-- Made-up rows the start path reads: the slot-expansion tables RsNetGameData.InitGameData indexes by their
-- last row, and the message box the prologue's skip asks (Ref_MessageBox.Opening_Skip_Confirm = 7343).
INSERT INTO InventoryExpandData(InvenId,MaxCnt,AddCnt,BuyPriceType,BuyPriceValue,BuyLabel_Kor,BuyLabel_Eng,IsTestData) VALUES
 (0,40,0,0,0,'기본','Basic',0),(1,60,20,2,50,'확장','Expand',0);
INSERT INTO DressroomExpandData(DressroomId,MaxCnt,AddCnt,BuyPriceType,BuyPriceValue,BuyLabel_Kor,BuyLabel_Eng,IsTestData) VALUES
 (1,40,0,0,0,'기본','Basic',0),(2,60,20,2,50,'확장','Expand',0);
INSERT INTO PetHouseExpend(PetHouseId,PetHouseSlotNum,PetHouseBuyPriceType,PetHouseBuyPriceValue,IsTestData,IsShow) VALUES
 (1,1,0,0,0,1),(2,2,2,50,0,1);
INSERT INTO AvatarInventoryExpandData(AvatarId,MaxCnt,BuyPriceType,BuyPriceValue,SlotDefaultName,IsTestData,IsShow) VALUES
 (1,1,0,0,'Avatar 1',0,1),(2,2,2,50,'Avatar 2',0,1);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7343,'오프닝을 건너뛸까요?','Skip the opening?','オープニングをスキップしますか？',1,'예','아니오','Yes','No','はい','いいえ');
INSERT INTO MarketExpandData(MarketId,MaxCnt,AddCnt,BuyPriceType,BuyPriceValue,BuyLabel_Kor,BuyLabel_Eng,IsTestData) VALUES
 (1,4,0,0,0,'기본','Basic',0),(2,6,2,2,50,'확장','Expand',0);
-- account creation (RsUIWindowAccountCreate, RsRequest.OnRes_CheckNickName)
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7096,'이름에 쓸 수 없는 글자가 있습니다.','The name has letters that cannot be used.','名前に使えない文字があります。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7097,'이름을 입력해 주세요.','Please enter a name.','名前を入力してください。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7099,'이미 있는 이름입니다.','That name is taken.','その名前は使われています。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7100,'쓸 수 없는 단어가 있습니다.','The name has a word that cannot be used.','使えない言葉があります。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7101,'이 이름으로 할까요?','Use this name?','この名前にしますか？',1,'예','아니오','Yes','No','はい','いいえ');
-- the cash shop's three tabs RsRequestEtcData.OnRes_EtcData_Login reads (201-203; MONEYSHOP = 2)
INSERT INTO ShopGoods(ShopID,ShopType,TabID,ItemId,ItemValue,BuyMethodType,StockTime,IsPass,ShopSortIndex) VALUES
 (901,2,201,3001,1,0,0,0,1),(902,2,202,3001,1,0,0,0,2),(903,2,203,3001,1,0,0,0,3);
