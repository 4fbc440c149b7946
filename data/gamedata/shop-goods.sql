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
-- The gift shop (sale group 2, gift tab 401): a bouquet sent to a friend as mail.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,IsSell,IsStore,InvenTapType,IsShow,SortIndex) VALUES
 (21101,0,'icon_bouquet',0,'꽃다발','Bouquet','花束','선물용.','For a friend.','贈り物用。',0,200,0,10,99,1,0,1,1,4,1,21101);
INSERT INTO PresentShopInfo(PresentShopId,TabId,BuyPriceType,SaleRate,OriginalValue,BuyPriceValue,ProductId,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,PresentItemId,PresentItemValue,BonusItemId,BonusItemValue,IconTag,ShowDetailPopUp,SaleGroup,IsTestData,IsShow,SortIndex,StartDate,EndDate) VALUES
 (21101,401,0,0,200,200,'','꽃다발','Bouquet','花束','친구에게.','For a friend.','友だちに。',21101,1,0,0,0,0,2,0,1,1,'','');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7188,'선물을 보내지 못했습니다.','The gift was not sent.','プレゼントを送れませんでした。',1,'확인','OK','OK'),
 (7189,'선물을 보냈습니다.','The gift was sent.','プレゼントを送りました。',1,'확인','OK','OK');
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1142,'{0}님에게 {1}을(를) 선물했습니다.','Sent {1} to {0}.','{0}さんに{1}を贈りました。');
INSERT INTO MailBox(Value,"Desc",Name_Kor,Name_Eng,Name_Jpn,IsExpire,ExpireTime,NpcId,IsTestData) VALUES (10,'friend present','친구의 선물입니다.','A gift from a friend.','友だちからのプレゼントです。',0,0,0,0);
-- Goods a new player can buy, listed first (one cell each): a stool placed from the shop (edit mode),
-- a watering can into the bag.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (21201,0,'icon_chair',0,'둥근 의자','Stool','まるいす','작은 의자.','A small seat.','小さないす。',0,5,0,2,1,1,2,0,0,0,0,'obj_chair',1,1,1,1,1,1,1,2,1,1,21201),
 (21202,0,'icon_can',0,'물뿌리개','Watering can','じょうろ','물을 준다.','For watering.','水をやる。',0,2,0,1,99,1,0,0,0,0,0,NULL,0,0,1,1,0,1,1,3,0,1,21202);
INSERT INTO ShopGoods(ShopID,ShopType,TabID,ItemId,ItemValue,BuyMethodType,StockTime,IsPass,ShopSortIndex) VALUES (21201,1,101,21201,1,0,0,0,0),(21202,1,101,21202,1,1,0,0,0);
INSERT INTO OpenTooltipType(Value,"Desc",AtlasType,MediumIcon) VALUES (1,'開く条件',0,'icon_lock'),(3,'買う条件',0,'icon_lock');
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES
 (1018,'보유 {0}/{1}','Owned {0}/{1}','持っている数 {0}/{1}'),(1019,'장식 포인트 {0}','Deco points {0}','デコポイント {0}'),
 (1128,'멋진 방이네!','What a nice room!','すてきな部屋だね！');
-- Season-off goods (tab 107): a furniture set of the stool and the watering can, 20% off, paid in cash.
INSERT INTO ShopInfo(TabID,ShopType,TapType,TabIcon,TabName_Kor,TabName_Eng,TabName_Jpn,NpcId,SortIndex) VALUES (107,1,0,'icon_tab_season','시즌 오프','Season off','シーズンオフ',1,3);
INSERT INTO SeasonShopSetInfo(SeasonSetId,SetItemType,BannerResName,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,SaleRate,IconTag,IsTestData,IsShow,SortIndex) VALUES
 (21301,2,'banner_winter','겨울 세트','Winter set','ふゆのセット','지난 계절의 가구.','Last season''s furniture.','前の季節の家具。',20,0,0,1,1);
INSERT INTO SeasonShopSetItem(SetItemIndex,SeasonSetId,ItemId,IsTestData,IsShow,SortIndex) VALUES (21301,21301,21201,0,1,1),(21302,21301,21202,0,1,2);
-- Promotions: a promotion bought in the shop's way is confirmed with the code's message.
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7254,'{0}을(를) 구매했습니다.','You bought {0}.','{0}を買いました。',1,'확인','OK','OK');
-- The NPC's shop counter and the market stall, standing in every home: touched, they open the NPC shop
-- and the market (a friend's stall: the friend's market).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (21601,21601,'icon_npcshop',0,'상점 카운터','Shop counter','おみせのカウンター','상인의 가게.','The merchant''s shop.','しょうにんのお店。',0,0,0,0,1,1,2,0,0,0,0,'obj_npcshop',1,1,1,1,0,0,0,2,0,1,21601),
 (21602,21602,'icon_marketstall',0,'장터 노점','Market stall','マーケットの屋台','내 물건을 판다.','Sells my goods.','わたしの品を売る。',0,0,0,0,1,1,2,0,0,0,0,'obj_marketstall',1,1,1,1,0,0,0,2,0,1,21602);
INSERT INTO FieldPreset(FieldId,ZoneId,CreateIndex,ParentIndex,ItemId,IsFlip,TileCoordX,TileCoordY) VALUES (1,1,21601,0,21601,0,7,4),(1,1,21602,0,21602,0,7,7);
-- The NPC shop's goods: pet food, into the bag, back in stock a day after it is bought.
INSERT INTO ShopGoods(ShopID,ShopType,TabID,ItemId,ItemValue,BuyMethodType,StockTime,IsPass,IsAppointed,ShopSortIndex) VALUES (21611,3,0,3101,1,1,86400,0,'0|0|0|0|0|0|0',1);
