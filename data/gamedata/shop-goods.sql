-- Made-up rows for the shops and lucky boxes (ids 21000-21999 where free-form).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (21001,0,'icon_bed',0,'황금 침대','Golden bed','金のベッド','아주 비싸다.','Very dear.','とても高い。',0,1500,0,750,1,1,2,0,0,0,0,'obj_bed',2,2,64,64,1,1,1,2,20,1,21001);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextCancel_Kor,TextOkYes_Eng,TextCancel_Eng,TextOkYes_Jpn,TextCancel_Jpn) VALUES
 (7008,'골드가 부족합니다.','Not enough gold.','ゴールドが足りません。',3,'상점','닫기','Shop','Close','ショップ','閉じる'),
 (7010,'{0} {1}을(를) 사용할까요?','Pay {0} {1}?','{0} {1}を使いますか？',3,'예','아니오','Yes','No','はい','いいえ');
-- The cash shop: one store product (real money, sale group 1) and the store's price type.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,IsSell,IsStore,InvenTapType,IsShow,SortIndex) VALUES
 (21701,0,'icon_cash',0,'캐시 100','100 cash','キャッシュ100','','','',98,1200,0,0,1,1,101,0,0,0,1,21701);
INSERT INTO CashGoodsInfo(CashId,ItemId,MarketType,ProductId,ProductIdAdhoc,SaleGroup,IsTestData,IsUse) VALUES (21701,21701,1,'cash_100','',1,0,1);
INSERT INTO PriceType(Value,Name_Kor,Name_Eng,Name_Jpn,AtlasType,SmallIcon,MediumIcon) VALUES (98,'현금','Money','現金',0,'icon_cash_s','icon_cash_m');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextCancel_Kor,TextOkYes_Eng,TextCancel_Eng,TextOkYes_Jpn,TextCancel_Jpn) VALUES
 (7039,'구매에 실패했습니다.','The purchase failed.','購入に失敗しました。',3,'문의','닫기','Contact','Close','お問い合わせ','閉じる');
