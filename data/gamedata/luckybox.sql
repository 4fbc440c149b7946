-- Made-up rows for the lucky box (ids 21500-21999): a box opened with a ticket or 50 gold, its goods, M-point costs.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseType,UseAloneType,IsSell,IsStore,InvenTapType,BoxId,IsShow,SortIndex) VALUES
 (21501,21501,'icon_ticket',0,'행운 티켓','Lucky ticket','ラッキーチケット','행운상자를 연다.','Opens a lucky box.','ラッキーボックスを開ける。',0,0,0,0,99,1,0,0,0,0,1,4,0,1,21501),
 (21502,21502,'icon_doll',0,'곰 인형','Teddy bear','くまのぬいぐるみ','행운상자에서 나왔다.','From a lucky box.','ラッキーボックスから出た。',0,0,0,50,99,1,0,0,0,1,1,2,0,1,21502),
 (21503,21503,'icon_lamp',0,'별 램프','Star lamp','星のランプ','행운상자에서 나왔다.','From a lucky box.','ラッキーボックスから出た。',0,0,0,80,99,2,0,0,0,1,1,2,0,1,21503);
INSERT INTO LuckyBoxInfo(LBId,LBIcon,LBIconAtlasType,LBName_Kor,LBName_Eng,LBName_Jpn,LBDesc_Kor,LBDesc_Eng,LBDesc_Jpn,LBBuyPriceType,LBBuyPriceValue_1,LBBuyPriceValue_10,LBFreeCnt,LBFreeCoolTime,LBMustItemCnt,LBTicketItemId,LBTicketItemCnt,LBTicketAtlasType,LBTicketSmallIcon,LBItemCnt,SortIndex,SaleRate,IconTag,IsTestData,IsShow,UseDate,StartDate,EndDate,ShowExchangeHelp,MPointUse,MPointGradeValue,GetMPointValue_1,GetMPointValue,ReserveGroupId,IsBasicItem,UseReserve,ResStartTime,ResEndTime) VALUES
 (21501,'icon_lb',0,'행운상자','Lucky box','ラッキーボックス','','','',0,50,4500,0,0,0,21501,1,0,'icon_ticket',2,1,0,0,0,1,0,'2020-01-01','2100-01-01',0,1,'100|300|500',100,1000,0,0,0,'','');
INSERT INTO LuckyBoxGroup(LBGroupIndex,LBGroupId,LBId,"Desc") VALUES (21501,1,21501,'');
INSERT INTO LBGoods(LBRewardId,LBId,ItemId,ItemValue,LBItemGrade,LBItemLimit,LBMustItem,SortIndex,IsTestData) VALUES
 (21501,21501,21502,1,0,0,0,1,0),
 (21502,21501,21503,1,1,0,0,2,0);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextCancel_Kor,TextOkYes_Eng,TextCancel_Eng,TextOkYes_Jpn,TextCancel_Jpn) VALUES
 (7206,'{0}을(를) 열까요?','Open {0}?','{0}を開けますか？',3,'예','아니오','Yes','No','はい','いいえ'),
 (7207,'{0}을(를) 사용할까요?','Use a {0}?','{0}を使いますか？',3,'예','아니오','Yes','No','はい','いいえ');
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES
 (1147,'데이터 오류','Data error','データエラー'),
 (1197,'{0} M포인트로 교환할까요?','Change for {0} M-points?','{0}Mポイントと交換しますか？');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7336,'M포인트가 부족합니다.','Not enough M-points.','Mポイントが足りません。',1,'확인','OK','OK');
-- The coupon window (a coupon's lucky tickets come by mail).
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7173,'쿠폰을 사용했습니다. 우편함을 확인하세요.','Coupon used. See your post box.','クーポンを使いました。ポストを見てください。',1,'확인','OK','OK'),
 (7384,'이미 사용한 쿠폰입니다.','This coupon is already used.','もう使ったクーポンです。',1,'확인','OK','OK'),
 (7387,'사용할 수 없는 코드입니다.','This code cannot be used.','使えないコードです。',1,'확인','OK','OK');
INSERT INTO UIString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (2078,'쿠폰 번호를 입력하세요','Enter a coupon code','クーポンコードを入力');
