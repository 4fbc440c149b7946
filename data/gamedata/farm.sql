-- Made-up farming rows: a seed plot planted with seeds from the bag (use-item type; it stays where it stands, at the
-- edge of the living room's tiles), quick growth, an ampoule;
-- the seeds and turnips sort after the bag's carrot.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseType,UseAloneType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (18101,18101,'icon_field_crop',0,'씨앗 밭','Seed plot','種の畑','씨앗을 심는다.','Plant seeds here.','種をまく。',0,300,0,0,1,1,2,0,0,1,5,18001,2,'obj_seedplot',2,2,64,64,0,0,1,2,0,1,18101),
 (18011,18011,'icon_seed',0,'순무 씨앗','Turnip seed','かぶの種','밭에 심는다.','Plant it in a field.','畑にまく。',0,10,0,5,99,1,0,0,0,0,0,0,0,NULL,0,0,64,64,0,1,1,3,0,1,18011),
 (18302,18302,'icon_turnip',0,'순무','Turnip','かぶ','밭에서 자랐다.','Grown in a field.','畑で育った。',0,0,0,20,99,1,0,0,0,1,0,0,0,NULL,0,0,64,64,0,1,1,3,0,1,18302),
 (18201,18201,'icon_ampoule',0,'성장 앰플','Growth ampoule','成長アンプル','작물이 바로 자란다.','Crops grow at once.','作物がすぐ育つ。',0,0,0,5,99,1,1,0,2,0,0,0,0,NULL,0,0,64,64,0,1,1,4,0,1,18201);
INSERT INTO FarmData(FarmId,FarmType,MakeType,ItemId,ResId,IconId,Name_Kor,Name_Eng,Name_Jpn,FarmCnt,LifeCnt,UseItemId,BuyPriceType,BuyPriceValue,GrowthTime,GrowthDivideTime,UserExp,GetItemId,GetItemValue,AmpouleItemId,IsShow,SortIndex) VALUES
 (18001,5,1,18101,'farm_turnip','icon_turnip','순무','Turnip','かぶ',1,1,18011,0,0,20,10,1,'18302','3','18201',1,18001);
-- A pumpkin plot whose seed a new player does not own (its slot shows 0 and says so when tapped).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (18102,18102,'icon_field_crop',0,'호박 밭','Pumpkin plot','かぼちゃ畑','호박을 심는다.','Plant pumpkins here.','かぼちゃをまく。',0,300,0,0,1,1,2,1,5,18002,2,'obj_pumpkinplot',2,2,64,64,1,0,1,2,0,1,18102),
 (18301,18301,'icon_seed',0,'호박 씨앗','Pumpkin seed','かぼちゃの種','밭에 심는다.','Plant it in a field.','畑にまく。',0,10,0,5,99,1,0,0,0,0,0,NULL,0,0,64,64,0,1,1,3,0,1,18301);
INSERT INTO FarmData(FarmId,FarmType,MakeType,ItemId,ResId,IconId,Name_Kor,Name_Eng,Name_Jpn,FarmCnt,LifeCnt,UseItemId,BuyPriceType,BuyPriceValue,GrowthTime,GrowthDivideTime,UserExp,GetItemId,GetItemValue,AmpouleItemId,IsShow,SortIndex) VALUES
 (18002,5,1,18102,'farm_turnip','icon_turnip','호박','Pumpkin','かぼちゃ',1,1,18301,0,0,20,10,1,'18302','1','18201',1,18002);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7342,'씨앗이 없습니다.','You have none of these seeds.','この種がありません。',1,'확인','OK','OK');
-- Made-up crafting rows: a cooking table and a recipe turning three turnips into a turnip soup; roasted pumpkin seeds
-- (listed first) need the pumpkin seeds no one is given.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,CraftObjType,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex,IsFloor,FloorType,Upgradeable) VALUES
 (18401,18401,'icon_cooktable',0,'요리대','Cooking table','料理台','요리를 한다.','Cook here.','料理をする。',0,200,0,100,1,1,2,6,0,'obj_cooktable',2,2,64,64,1,1,1,2,5,1,18401,1,1,1),
 (18501,18501,'icon_soup',0,'순무 수프','Turnip soup','かぶのスープ','따뜻하다.','Warm.','あたたかい。',0,0,0,40,99,1,0,0,0,NULL,0,0,64,64,0,1,1,3,0,1,18501,0,0,0),
 (18502,18502,'icon_seed',0,'볶은 호박씨','Roasted pumpkin seeds','いったかぼちゃの種','고소하다.','Nutty.','こうばしい。',0,0,0,20,99,1,0,0,0,NULL,0,0,64,64,0,1,1,3,0,1,18502,0,0,0);
INSERT INTO CraftingData(CraftId,CraftObjItemId,CraftObjGroupId,CraftType,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,CraftCount,ReqItemId,ReqItemValue,UserExp,GetItemId,GetItemValue,CraftPriceType,CraftPriceValue,CraftMax,AnimTime,ShowItemInfoShotcut,IsShow,SortIndex) VALUES
 (18001,18401,18401,6,'icon_soup',0,'순무 수프','Turnip soup','かぶのスープ',1,'18302','3',1,'18501','1',0,0,10,2,1,1,18001),
 (18002,18401,18401,6,'icon_seed',0,'볶은 호박씨','Roasted pumpkin seeds','いったかぼちゃの種',1,'18301','2',1,'18502','1',0,0,10,2,1,1,18000);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7174,'재료가 부족합니다.','Not enough materials.','材料が足りません。',1,'확인','OK','OK');
-- A carrot crop on the seed plot: planted with a carrot from the bag, ready in a second, harvested by
-- dragging the gather tool (a scythe) onto it; the pumpkin plot's carrot crop opens at level 5, locked for a new player.
INSERT INTO FarmData(FarmId,FarmType,MakeType,GatherUIType,GatherUIGroup,ItemId,ResId,IconId,Name_Kor,Name_Eng,Name_Jpn,FarmCnt,OpenDataId,OpenValue,LifeCnt,UseItemId,BuyPriceType,BuyPriceValue,GrowthTime,GrowthDivideTime,UserExp,GetItemId,GetItemValue,AmpouleItemId,IsShow,SortIndex) VALUES
 (18004,5,1,1,1,18101,'farm_carrot','icon_carrot','당근','Carrot','にんじん',1,NULL,NULL,1,3002,0,0,1,1,0,'3002','1','18201',1,18004),
 (18003,5,1,NULL,0,18102,'farm_carrot','icon_carrot','당근','Carrot','にんじん',1,'18601','5',1,3002,0,0,20,10,0,'3002','2','18201',1,18003);
INSERT INTO GatherUIType(Value,IconSpriteName) VALUES (1,'icon_scythe');
INSERT INTO OpenData(OpenDataId,OpenType,Desc_Kor,Desc_Eng,Desc_Jpn) VALUES (18601,1,'레벨 {0}부터','From level {0}','レベル{0}から');
-- A recipe in a new player's bag: clicked in the bag it opens its window; Use makes a carrot juice from two carrots
-- (a recipe crafting, at no table; the juice is the cooking table's, char.sql).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseType,UseAloneType,UseAloneValue,IsSell,IsStore,InvenTapType,IsShow,SortIndex) VALUES
 (18503,18503,'icon_recipe',0,'당근 주스 레시피','Carrot juice recipe','にんじんジュースのレシピ','당근 주스를 만든다.','Makes a carrot juice.','にんじんジュースを作る。',0,0,0,10,99,1,1,0,5,18003,1,1,4,1,18503);
INSERT INTO CraftingData(CraftId,CraftObjItemId,CraftObjGroupId,CraftType,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,CraftCount,ReqItemId,ReqItemValue,UserExp,GetItemId,GetItemValue,CraftPriceType,CraftPriceValue,CraftMax,AnimTime,ShowItemInfoShotcut,IsShow,SortIndex) VALUES
 (18003,0,0,6,'icon_juice',0,'당근 주스','Carrot juice','にんじんジュース',1,'3002','2',0,'32001','1',0,0,10,2,0,1,18003);
-- A mine in the yard: reserved farming (FarmType 6) in a two-slot window, the second slot opening at level 5;
-- a stone is dug in a minute (an ampoule makes it ready at once).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex,FarmSlotId) VALUES
 (18106,18106,'icon_mine',0,'광산','Mine','こうざん','돌을 캔다.','Dig stones here.','石をほる。',0,300,0,0,1,1,2,7,6,18005,2,'obj_mine',2,2,64,64,0,0,1,2,0,1,18106,18001),
 (18505,18505,'icon_stone',0,'돌','Stone','いし','광산에서 캤다.','Dug in a mine.','こうざんでほった。',0,0,0,5,99,1,0,0,0,0,0,NULL,0,0,64,64,0,1,1,3,0,1,18505,0);
INSERT INTO FarmData(FarmId,FarmType,MakeType,ItemId,ResId,IconId,Name_Kor,Name_Eng,Name_Jpn,FarmCnt,LifeCnt,UseItemId,BuyPriceType,BuyPriceValue,GrowthTime,GrowthDivideTime,UserExp,GetItemId,GetItemValue,AmpouleItemId,IsShow,SortIndex) VALUES
 (18005,6,7,18106,'obj_mine','icon_stone','돌','Stone','いし',1,1,0,0,0,60,60,0,'18505','1','18201',1,18005);
-- The second slot opens from its notice (below level 5) or its extension popup (100 gold).
INSERT INTO FarmSlotData(FarmSlotIndex,FarmSlotId,SlotType,SlotOpenId,SlotOpenValue,SlotOpenPriceType,SlotOpenPriceValue,SortIndex,FarmSlotCnt) VALUES
 (18001,18001,0,0,0,NULL,NULL,1,1),(18002,18001,0,18601,5,'0','100',2,2);
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES
 (1208,'슬롯을 늘릴까요?','Open another slot?','スロットをふやしますか？'),(1211,'슬롯 확장','Extend slots','スロットの拡張');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7354,'슬롯이 열렸습니다.','A slot is open.','スロットが開きました。',1,'확인','OK','OK');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind) VALUES
 (7356,'레벨 {0}부터 열 수 있습니다.','Opens at level {0}.','レベル{0}から開けます。',0);
