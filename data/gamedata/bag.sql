-- Made-up bag rows: a treasure box (use tab) and the ribbon it holds (material tab, sold for hearts); a select box
-- (BoxType 2) whose one pick is two ribbons or three buttons.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseType,UseAloneType,IsSell,IsStore,InvenTapType,BoxId,IsShow,SortIndex) VALUES
 (17001,17001,'icon_box',0,'보물 상자','Treasure box','宝箱','열어 보자.','Open it.','開けてみよう。',0,0,0,30,99,1,1,0,8,1,1,4,17001,1,17001),
 (17002,17002,'icon_ribbon',0,'리본','Ribbon','リボン','상자에서 나왔다.','Found in a box.','箱から出た。',0,0,2,25,99,1,0,0,0,1,1,3,0,1,17002),
 (17003,17003,'icon_box',0,'선택 상자','Choice box','選べる箱','하나 골라 보자.','Pick one.','一つ選ぼう。',0,0,0,30,99,1,1,0,8,1,1,4,17003,1,17003),
 (17004,17004,'icon_button',0,'단추','Button','ボタン','상자에서 골랐다.','Picked from a box.','箱から選んだ。',0,0,2,5,99,1,0,0,0,1,1,3,0,1,17004);
INSERT INTO BoxData(BoxId,BoxType,IsPreview,RanRew1ItemIdList,RanRew1RateList,RanRew1CntList,RanRew1CntRateList,SelRewItemCnt) VALUES
 (17001,1,0,'17002','100','2','100',0);
INSERT INTO BoxData(BoxId,BoxType,IsPreview,SelRewItemCnt,SelRewItemIdList,SelRewCntList) VALUES (17003,2,0,1,'17002|17004','2|3');
-- The next bag size after start.sql's two rows (ids are 0-based, as RsNetGameData.IsNextInventoryExpandData counts them).
INSERT INTO InventoryExpandData(InvenId,MaxCnt,AddCnt,BuyPriceType,BuyPriceValue,BuyLabel_Kor,BuyLabel_Eng,IsTestData) VALUES (2,80,20,2,50,'확장','Expand',0);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7009,'하트가 부족합니다.','Not enough hearts.','ハートが足りません。',3,'상점','닫기','Shop','Close','ショップ','閉じる');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES (7345,'{0}개까지 고를 수 있습니다.','Pick up to {0}.','選べるのは{0}個までです。',1,'확인','OK','OK');
-- The bag's extension popup and its result's title (Ref_UIString.Title_Inventory_Expand 2027, Ref_GameString.Expand_Inventory_Ask 1045).
INSERT INTO UIString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (2027,'가방 공간','Bag space','バッグの空き');
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1045,'가방을 넓힐까요?','Extend the bag?','バッグを広げますか？');
