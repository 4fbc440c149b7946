-- Made-up rows for the shops and lucky boxes (ids 21000-21999 where free-form).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (21001,0,'icon_bed',0,'황금 침대','Golden bed','金のベッド','아주 비싸다.','Very dear.','とても高い。',0,1500,0,750,1,1,2,0,0,0,0,'obj_bed',2,2,64,64,1,1,1,2,20,1,21001);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextCancel_Kor,TextOkYes_Eng,TextCancel_Eng,TextOkYes_Jpn,TextCancel_Jpn) VALUES
 (7008,'골드가 부족합니다.','Not enough gold.','ゴールドが足りません。',3,'상점','닫기','Shop','Close','ショップ','閉じる'),
 (7010,'{0} {1}을(를) 사용할까요?','Pay {0} {1}?','{0} {1}を使いますか？',3,'예','아니오','Yes','No','はい','いいえ');
