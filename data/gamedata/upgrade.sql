-- Made-up upgrade rows: the cooking table's grades (group 18401), each next grade taking a nail;
-- the nail is made from a carrot at the table (its recipe sorts after the soup); the code's no-materials message.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,CraftObjType,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex,IsFloor,FloorType,Upgradeable,ReqItemId,ReqItemValue,GrowthTime) VALUES
 (17401,18401,'icon_cooktable',0,'좋은 요리대','Fine cooking table','上等な料理台','요리를 한다.','Cook here.','料理をする。',0,0,0,100,1,2,2,6,0,'obj_cooktable',2,2,64,64,1,1,1,2,5,1,17401,1,1,1,'17601','1',3),
 (17402,18401,'icon_cooktable',0,'최고의 요리대','Best cooking table','最高の料理台','요리를 한다.','Cook here.','料理をする。',0,0,0,100,1,3,2,6,0,'obj_cooktable',2,2,64,64,1,1,1,2,5,1,17402,1,1,1,'17601','1',3),
 (17601,17601,'icon_nail',0,'못','Nail','くぎ','업그레이드에 쓴다.','Used for upgrades.','アップグレードに使う。',0,0,0,1,99,1,0,0,0,NULL,0,0,64,64,0,1,1,3,0,1,17601,0,0,0,NULL,NULL,0);
INSERT INTO CraftingData(CraftId,CraftObjItemId,CraftObjGroupId,CraftType,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,CraftCount,ReqItemId,ReqItemValue,UserExp,GetItemId,GetItemValue,CraftPriceType,CraftPriceValue,CraftMax,AnimTime,ShowItemInfoShotcut,IsShow,SortIndex) VALUES
 (17001,18401,18401,6,'icon_nail',0,'못','Nail','くぎ',1,'3002','1',1,'17601','1',0,0,10,1,1,1,99001);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7033,'업그레이드 재료가 부족합니다.','Not enough materials for the upgrade.','アップグレードの材料が足りません。',1,'확인','OK','OK');
INSERT INTO GroupItemData(ItemGroupId,ItemId,Grade,IsTestData) VALUES (18401,18401,1,0),(18401,17401,2,0),(18401,17402,3,0);
