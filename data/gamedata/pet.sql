-- Made-up pet rows: a treat that draws the puppy (PetData 1) and feeds it, a pet nest to catch it at,
-- its buff, two pet levels, evolution by carrots, and the pet job's messages.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseAloneType,UseAloneValue,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,IsShow,SortIndex) VALUES
 (19001,19001,'icon_pettreat',0,'펫 간식','Pet treat','ペットのおやつ','펫을 부른다.','Calls a pet.','ペットをよぶ。',0,30,0,10,99,1,1,7,19001,NULL,0,0,64,64,0,1,1,4,1,19001),
 (19101,19101,'icon_petnest',0,'펫 둥지','Pet nest','ペットのす','펫이 온다.','Pets come here.','ペットがくる。',0,100,0,50,1,1,2,0,0,'obj_petnest',1,1,64,64,1,1,1,2,1,19101);
INSERT INTO PetFoodType(PetFoodPresetId,PetFoodGroupId,PetSpawnUsePetID,PetSpawnPetIdList,PetFoodUseType,PetSpawnRateGrade1,PetCatchRateGrade1,PetCatchTime,PetEatAddExp,PetEatAddGFPoint,PetEatCoolTime,PetFoodCoolTimeShowType,PassPriceType,PassPriceValue,IsTestData,IsShow) VALUES
 (19001,19001,1,'1',0,100,100,500,10,100,0,0,2,1,0,1);
INSERT INTO PetBuffInfo(PetBuffId,PetBuffType,PetBuffGrade,PetBuffEv1,PetBuffEv2,PetBuffEv3,PetBuffEv4,PetBuffEv5,PetRandomBuff,IsTestData,IsShow) VALUES
 (19001,1,1,19001,19002,19002,19002,19002,0,0,1);
INSERT INTO PetBuffPresetData(PBPId,PBPName_Kor,PBPName_Eng,PBPName_Jpn,PBPBuffType,PBPBuffType1ItemIdList,PBPBuffType1CntList,PBPBuffType1TermTime,PBPBuffType1TermStack,AddCraftCount,IsTestData,IsShow) VALUES
 (19001,'당근 찾기','Finds carrots','にんじんさがし',1,'3002','1',3600,1,0,0,1),
 (19002,'당근 많이 찾기','Finds more carrots','にんじんたくさん',1,'3002','2',3600,2,0,0,1);
INSERT INTO PetLvTable(PetLv,PetG1E1to2Exp,PetG1E2to3Exp,PetG1E3to4Exp,PetG1E4to5Exp,isTestData,IsShow) VALUES (1,0,0,0,0,0,1),(2,10,10,10,10,0,1);
INSERT INTO PetEvolutionInfo(PetEvolutionId,PetGrade,PetEv1To2ItemIdList,PetEv1To2ItemValueList,PetEv1To2BuyPriceType,PetEv1To2BuyPriceValue,PetEv2To3ItemIdList,PetEv2To3ItemValueList,PetEv2To3BuyPriceType,PetEv2To3BuyPriceValue,IsTestData,IsShow) VALUES
 (19001,1,'3002','5',0,0,'3002','50',0,0,0,1);
INSERT INTO PetGoodFeelingTable(PetGFId,PetGFName_Kor,PetGFName_Eng,PetGFName_Jpn,PetGFDesc_Kor,PetGFDesc_Eng,PetGFDesc_Jpn,PetGFMinValue,PetGFMaxValue,isTestData,IsShow) VALUES
 (19001,'보통','So-so','ふつう','','','',-5000,999,0,1),(19002,'좋음','Happy','ごきげん','','','',1000,5000,0,1);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7322,'포획을 그만둘까요?','Stop catching?','つかまえるのをやめますか？',3,'예','아니오','Yes','No','はい','いいえ'),
 (7327,'펫이 최고 레벨이 되었습니다.','Your pet reached its top level.','ペットのレベルが最大になりました。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7328,'펫을 보냈습니다. 선물은 우편함으로 옵니다.','The pet was sent away; its gift comes to the post box.','ペットを送りました。おくりものはポストにとどきます。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7329,'최고 레벨의 펫만 진화할 수 있습니다.','Only a pet at its top level can evolve.','レベルが最大のペットだけが進化できます。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7330,'데리고 있는 펫이 없습니다.','No pet is with you.','つれているペットがいません。',1,'확인',NULL,'OK',NULL,'OK',NULL);
