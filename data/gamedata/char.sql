-- Made-up characters, parts and colours.
INSERT INTO CharData(CharId,ENUMName,ResName,BodyTypeName_Kor,BodyTypeName_Eng,BodyTypeName_Jpn,DefaultHairSkinPartId,DefaultHairColorPartId,DefaultBodyColorPartId,DefaultFaceSkinPartId,DefaultEyeColorPartId,DefaultClothSkinPartId,CharGender,SortIndex) VALUES
 (100,'GIRL','char_girl','소녀','Girl','女の子',11,51,61,21,41,31,0,1),
 (101,'BOY','char_boy','소년','Boy','男の子',12,52,61,22,41,32,1,2);
INSERT INTO CharPartData(CharPartId,CharPartType,Name_Kor,Name_Eng,Name_Jpn,IconId,ReqBodyType,DefaultCharId,DefaultHairSkin,DefaultClothSkin,DefaultFaceSkin,IsCreate,IsDressroom,SortIndex) VALUES
 (11,1,'긴 머리','Long hair','ロングヘア','icon_hair_11',1,100,'hair_11',NULL,NULL,1,1,1),
 (12,1,'짧은 머리','Short hair','ショートヘア','icon_hair_12',2,101,'hair_12',NULL,NULL,1,1,2),
 (21,5,'웃는 얼굴','Smile','えがお','icon_face_21',1,100,NULL,NULL,'face_21',1,1,1),
 (22,5,'웃는 얼굴','Smile','えがお','icon_face_22',2,101,NULL,NULL,'face_22',1,1,2),
 (31,3,'원피스','Dress','ワンピース','icon_cloth_31',1,100,NULL,'cloth_31',NULL,1,1,1),
 (32,3,'셔츠','Shirt','シャツ','icon_cloth_32',2,101,NULL,'cloth_32',NULL,1,1,2);
INSERT INTO CharPartData(CharPartId,CharPartType,Name_Kor,Name_Eng,Name_Jpn,IconId,DefaultEyeColorId,DefaultHairColorId,DefaultBodyColorId,IsCreate,IsDressroom,SortIndex) VALUES
 (41,0,'파란 눈','Blue eyes','青い目','icon_eye_41',1,0,0,1,1,1),(51,2,'갈색 머리','Brown hair','茶色の髪','icon_haircolor_51',0,1,0,1,1,1),
 (52,2,'검은 머리','Black hair','黒い髪','icon_haircolor_52',0,2,0,1,1,2),(61,4,'살구 피부','Peach skin','ピーチの肌','icon_body_61',0,0,1,1,1,1);
INSERT INTO ColorListData(ColorId,Name_Kor,Name_Eng,Name_Jpn,ColorR,ColorG,ColorB,ColorA) VALUES
 (1,'갈색','Brown','ブラウン',120,80,40,255),(2,'검정','Black','ブラック',20,20,20,255),(3,'살구','Peach','ピーチ',250,210,180,255),(4,'파랑','Blue','ブルー',40,90,200,255);
INSERT INTO CharHairColorSet(HairColorID,ColorName_Kor,ColorName_Eng,ColorName_Jpn,ColorId,SortIndex,ColorR,ColorG,ColorB,ColorA) VALUES (1,'갈색','Brown','ブラウン',1,1,120,80,40,255),(2,'검정','Black','ブラック',2,2,20,20,20,255);
INSERT INTO CharBodyColorSet(BodyColorID,ColorName_Kor,ColorName_Eng,ColorName_Jpn,ColorId,SortIndex,ColorR,ColorG,ColorB,ColorA) VALUES (1,'살구','Peach','ピーチ',3,1,250,210,180,255);
INSERT INTO CharEyeColorSet(EyeColorID,ColorName_Kor,ColorName_Eng,ColorName_Jpn,ColorId,SortIndex,ColorR,ColorG,ColorB,ColorA) VALUES (1,'파랑','Blue','ブルー',4,1,40,90,200,255),(2,'갈색','Brown','ブラウン',1,2,120,80,40,255);
-- Level up: a carrot juice made at the cooking table from a carrot gives 100 exp, the level 2 threshold (LevelTable).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,PlaceType,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (32001,32001,'icon_juice',0,'당근 주스','Carrot juice','にんじんジュース','달콤하다.','Sweet.','あまい。',0,0,0,30,99,1,0,0,0,0,64,64,0,1,1,3,0,1,32001);
INSERT INTO CraftingData(CraftId,CraftObjItemId,CraftObjGroupId,CraftType,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,CraftCount,ReqItemId,ReqItemValue,UserExp,GetItemId,GetItemValue,CraftPriceType,CraftPriceValue,CraftMax,AnimTime,ShowItemInfoShotcut,IsShow,SortIndex) VALUES
 (32001,18401,18401,6,'icon_juice',0,'당근 주스','Carrot juice','にんじんジュース',1,'3002','1',100,'32001','1',0,0,10,1,1,1,99002);
