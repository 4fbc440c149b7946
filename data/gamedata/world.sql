-- Made-up items, fields, zones, farms, pets, NPCs.
INSERT INTO ItemType(Value,Name_Kor,Name_Eng,Name_Jpn,MediumIcon,SortIndex) VALUES
 (0,'재료','Material','素材','icon_mat',1),(1,'소비','Use','消費','icon_use',2),(2,'배치','Furniture','家具','icon_place',3),(3,'의상','Clothes','衣装','icon_cloth',4);
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (1001,1001,'icon_chair',0,'나무 의자','Wooden chair','木のいす','앉을 수 있다.','You can sit on it.','座れます。',0,100,0,50,1,1,2,0,0,0,0,'obj_chair',1,1,64,64,1,1,1,2,5,1,1),
 (1002,1002,'icon_table',0,'나무 탁자','Wooden table','木のテーブル','작은 탁자.','A small table.','小さなテーブル。',0,200,0,100,1,1,2,0,0,0,0,'obj_table',2,2,64,64,1,1,1,2,10,1,2),
 (1101,1101,'icon_field_crop',0,'밭','Field','畑','작물을 키운다.','Grows crops.','作物を育てる。',0,300,0,0,1,1,2,1,1,1,2,'obj_field',2,2,64,64,1,0,1,2,0,1,3),
 (2001,2001,'icon_cloth_31',0,'원피스','Dress','ワンピース',NULL,NULL,NULL,0,0,0,0,1,1,3,0,0,0,0,'cloth_31',0,0,64,64,0,0,1,1,0,1,4),
 (2002,2002,'icon_hair_11',0,'긴 머리','Long hair','ロングヘア',NULL,NULL,NULL,0,0,0,0,1,1,3,0,0,0,0,'hair_11',0,0,64,64,0,0,1,1,0,1,5),
 (3001,3001,'icon_seed',0,'씨앗','Seed','たね','밭에 심는다.','Plant it in a field.','畑にまく。',0,10,0,5,99,1,0,0,0,0,0,NULL,0,0,64,64,0,1,1,3,0,1,6),
 (3002,3002,'icon_carrot',0,'당근','Carrot','にんじん','밭에서 자랐다.','Grown in a field.','畑で育った。',0,0,0,20,99,1,0,1,0,0,0,NULL,0,0,64,64,0,1,1,3,0,1,7),
 (3101,3101,'icon_petfood',0,'펫 사료','Pet food','ペットフード','펫이 좋아한다.','Pets like it.','ペットの好物。',0,30,0,10,99,1,1,0,0,0,0,NULL,0,0,64,64,0,1,1,4,0,1,8);
INSERT INTO WorldData(WorldId,WorldType,IconId,Name_Kor,Name_Eng,Name_Jpn,IsShow,SortIndex) VALUES (1,0,'icon_world_1','마을','Village','村',1,1);
INSERT INTO FieldList(FieldId,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,FieldIcon,FieldPrefabName,MaxLv,MaxDecoPointEachLevelList,StartX,StartY,EndX,EndY,XminusY_Min,XminusY_Max,SaveToServer,FieldType,ReqUserLv,isFirstSquare,BGMPrefabName,SortIndex,isShow,BuyPriceType) VALUES
 (1,'내 방','My room','マイルーム','나의 첫 방.','My first room.','はじめての部屋。','icon_room_1','Room_1',3,'100|200|300',0,0,12,12,-12,12,1,1,1,0,'bgm_room',1,1,99),
 (101,'광장','Square','広場','모두의 광장.','Everyone''s square.','みんなの広場。','icon_square_101','Square_101',1,'0',0,0,20,20,-20,20,0,1,1,1,'bgm_square',2,1,0);
INSERT INTO ZoneList(ZoneId,FieldId,ItemId,ZoneGroupId,Name_Kor,Name_Eng,Name_Jpn,ZoneType,IconId,PlaceableTileCount,SortIndex) VALUES
 (1,1,0,1,'거실','Living room','リビング',0,'icon_zone_1',64,1),(2,1,0,2,'마당','Yard','庭',1,'icon_zone_2',64,2);
INSERT INTO ZoneAreaInfo(ZoneId,AreaId,AreaKind,IsWall,StartX,StartY,EndX,EndY,PlaceableTileCount) VALUES (1,1,0,0,0,0,7,7,64),(2,2,0,0,8,0,12,12,64);
-- The home's table and chair are placed in the player's record at the first login (GameRoutes.Room.cs); the field plot stays a preset.
INSERT INTO FieldPreset(FieldId,ZoneId,CreateIndex,ParentIndex,ItemId,IsFlip,TileCoordX,TileCoordY) VALUES (1,2,3,0,1101,0,9,2);
INSERT INTO FarmData(FarmId,FarmType,MakeType,ItemId,ResId,IconId,Name_Kor,Name_Eng,Name_Jpn,FarmCnt,LifeCnt,UseItemId,BuyPriceType,BuyPriceValue,GrowthTime,GrowthDivideTime,UserExp,GetItemId,GetItemValue,IsShow,SortIndex) VALUES
 (1,1,1,1101,'farm_carrot','icon_carrot','당근 밭','Carrot field','にんじん畑',1,1,3001,0,10,60,3,5,'3002','2',1,1);
INSERT INTO FarmSlotData(FarmSlotIndex,FarmSlotId,SlotType,SlotOpenId,SlotOpenValue,SortIndex,FarmSlotCnt) VALUES (1,1,0,0,0,1,1),(2,1,0,1,2,2,1);
INSERT INTO PetData(PetId,PetE1PrefabName,PetE2PrefabName,PetE1SkinId,PetName_Kor,PetName_Eng,PetName_Jpn,PetGrade,PetSpawnFieldIdList,PetRewItemIdList,PetRewItemValueList,PetSpawnUseFood,IsShow) VALUES
 (1,'pet_puppy','pet_puppy',1,'강아지','Puppy','こいぬ',1,'1','3002','1',3101,1);
INSERT INTO NpcData(NpcId,NpcIcon,NpcName_Kor,NpcName_Eng,NpcName_Jpn,NpcDesc_Kor,NpcDesc_Eng,NpcDesc_Jpn,NpcObjName,WorldId,IsGFTable,IsInvitable,VisitRoom,NpcOpenType,SortIndex) VALUES
 (1,'icon_npc_1','상인','Merchant','しょうにん','물건을 판다.','Sells goods.','品物を売る。','npc_merchant',1,1,1,0,0,1);
INSERT INTO FieldSpawnTileCoord(SpawnIndex,FromFieldId,ToFieldId,StartPosTileX,StartPosTileY,StartPosWidth,StartPosHeight) VALUES (1,1,101,10,10,2,2),(2,101,1,6,6,1,1);
INSERT INTO StepType(StepType,StepTypeIconType,StepTypeIcon,IsGuest,ShortcutType,ToFarming,CheckType,StepValue1Type) VALUES (1,0,'icon_step_farm',1,0,1,0,0);
UPDATE ItemData SET IsTrade=1 WHERE ItemId IN (3002,17001);
