-- Made-up avatar rows: a new player's starting clothes and dye (the server stand-in's wardrobe), the nickname change's
-- price, and the dress room's and nickname change's messages (Ref_MessageBox: Dressroom_Revert 7044, Change_Nickname_* 7244-7252).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,UseSlot,MaxStack,IsUnique,Grade,ItemType,UseAloneType,SkinType,SkinName,IsSkinColorA,SkinColorAId,IsDyeingHair,IsDyeingCloth,IsDyeingEye,DyeColorIdList,ResId,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,IsShow,SortIndex,ReqBodyType) VALUES
 (16001,16001,'icon_hair_16001',0,'리본 머리','Ribbon hair','リボンヘア',0,100,0,50,1,1,1,1,3,NULL,1,'hair_16001',1,1,0,0,0,NULL,'hair_16001',64,64,0,1,1,1,1,16001,'100'),
 (16002,16002,'icon_cloth_16002',0,'세일러 원피스','Sailor dress','セーラーワンピース',0,200,0,100,1,1,1,1,3,NULL,3,'cloth_16002',1,3,0,0,0,NULL,'cloth_16002',64,64,0,1,1,1,1,16002,'100'),
 (16003,16003,'icon_eye_16003',0,'반짝 눈','Sparkly eyes','キラキラの目',0,100,0,50,1,1,1,1,3,NULL,0,'eye_16003',0,0,0,0,0,NULL,'eye_16003',64,64,0,1,1,1,1,16003,'100'),
 (16011,16011,'icon_dye_16011',0,'염색약','Dye','染料',0,50,0,10,1,99,0,1,1,1,NULL,NULL,0,4,1,1,0,'1|2|4',NULL,64,64,0,1,1,4,1,16011,NULL);
INSERT INTO CharChangeData(ChangeSetType,BuyPriceType,BuyPriceValue,IsSale,SaleValue,IsTestData) VALUES (1,1,5,0,0,0),(2,0,0,0,0,0);
INSERT INTO UIString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1430,'새 이름을 입력하세요','Enter a new name','新しい名前を入力');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7044,'바꾼 옷을 되돌릴까요?','Undo the outfit changes?','着替えを元に戻しますか？',3,'예','아니오','Yes','No','はい','いいえ'),
 (7244,'이름에 쓸 수 없는 글자가 있습니다.','The name has letters that cannot be used.','名前に使えない文字があります。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7245,'새 이름을 입력해 주세요.','Please enter a new name.','新しい名前を入力してください。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7249,'이름을 바꿀까요?','Change your name?','名前を変えますか？',3,'예','아니오','Yes','No','はい','いいえ'),
 (7250,'{0}(으)로 바꿀까요? ({1} 골드)','Change it to {0}? ({1} gold)','{0}に変えますか？（{1}ゴールド）',3,'예','아니오','Yes','No','はい','いいえ'),
 (7251,'이름이 바뀌었습니다.','Your name is changed.','名前が変わりました。',1,'확인',NULL,'OK',NULL,'OK',NULL);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7045,'바꾼 옷을 저장할까요?','Save the outfit?','着替えを保存しますか？',3,'저장','취소','Save','Cancel','保存','キャンセル'),
 (7150,'염색약이 없습니다.','You have no dye.','染料がありません。',1,'확인',NULL,'OK',NULL,'OK',NULL);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7309,'이름을 입력해 주세요.','Please enter a name.','名前を入力してください。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7317,'프리셋을 바꿨습니다.','The preset is changed.','プリセットを替えました。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7321,'프리셋이 추가되었습니다.','A preset is added.','プリセットが増えました。',1,'확인',NULL,'OK',NULL,'OK',NULL);
-- Perfumes: four use-on-me items (UseAloneType 6) of four buff groups, a day each, in a new player's bag;
-- their quest bonuses (BuffDesc 11, 13) and the perfume messages (Ref_MessageBox UseItem* 7275-7277, 7289).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,UseSlot,MaxStack,IsUnique,Grade,ItemType,UseType,UseAloneType,BuffTime,BuffDesc,BuffDescValue,BuffItemGroupId,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,IsShow,SortIndex) VALUES
 (16021,16021,'icon_perfume_16021',0,'장미 향수','Rose perfume','バラの香水',0,100,0,10,1,99,0,1,1,0,6,86400,'11','5',1,64,64,0,1,1,4,1,16021),
 (16022,16022,'icon_perfume_16022',0,'백합 향수','Lily perfume','ユリの香水',0,100,0,10,1,99,0,1,1,0,6,86400,'13','10',2,64,64,0,1,1,4,1,16022),
 (16023,16023,'icon_perfume_16023',0,'라벤더 향수','Lavender perfume','ラベンダーの香水',0,100,0,10,1,99,0,1,1,0,6,86400,'11','10',3,64,64,0,1,1,4,1,16023),
 (16024,16024,'icon_perfume_16024',0,'민트 향수','Mint perfume','ミントの香水',0,100,0,10,1,99,0,1,1,0,6,86400,'13','5',4,64,64,0,1,1,4,1,16024);
INSERT INTO BuffDesc(Value,BuffType,Desc_Kor,Desc_Eng,Desc_Jpn,ValueInDesc,ValueFormat,IsAddRemoveType,IsShow) VALUES
 (11,11,'퀘스트 경험치','Quest EXP','クエスト経験値',0,0,0,1),(13,13,'퀘스트 골드','Quest gold','クエストゴールド',0,0,0,1);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7275,'{0}을(를) 뿌렸습니다.','You put on {0}.','{0}をつけました。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7276,'{0}을(를) 쓰고 있습니다. {1}(으)로 바꿀까요?','{0} is on. Change it for {1}?','{0}をつけています。{1}に替えますか？',3,'예','아니오','Yes','No','はい','いいえ'),
 (7277,'{0}을(를) 지울까요?','Take off {0}?','{0}を外しますか？',3,'예','아니오','Yes','No','はい','いいえ'),
 (7289,'{0}이(가) 사라졌습니다.','{0} is gone.','{0}が消えました。',1,'확인',NULL,'OK',NULL,'OK',NULL);
-- The dye preview's notices (Ref_MessageBox.Preview_Dyeing_Fail 7351, Dyeing_Part_Fail 7353).
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7351,'염색할 수 있는 옷을 입고 있지 않습니다.','Nothing worn takes this dye.','この染料で染められる服を着ていません。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7353,'이 부위는 염색할 수 없습니다.','This part cannot be dyed.','この部分は染められません。',1,'확인',NULL,'OK',NULL,'OK',NULL);
-- The dress room's extension popup (Ref_UIString.Title_Dressroom_Expand 2026, Ref_GameString.Expand_Dressroom_Ask 1046).
INSERT INTO UIString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (2026,'드레스룸 공간','Dress room space','ドレスルームの空き');
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1046,'드레스룸을 넓힐까요?','Extend the dress room?','ドレスルームを広げますか？');
