-- Made-up furniture of the room job: a new player's two starting pieces.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,IsFloor,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (15001,15001,'icon_sofa',0,'소파','Sofa','ソファ','푹신하다.','Soft.','ふかふか。',0,300,0,150,1,1,2,0,0,0,0,1,'obj_sofa',1,1,64,64,1,1,1,2,5,1,15001),
 (15002,15002,'icon_lamp',0,'램프','Lamp','ランプ','밝다.','Bright.','明るい。',0,100,0,50,1,1,2,0,0,0,0,1,'obj_lamp',1,1,64,64,1,1,1,2,5,1,15002);
-- A second room (a Room-type field) a new player owns, for the room list, its rename and upgrade (100 gold to level 2); the blank-name message.
INSERT INTO FieldList(FieldId,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,FieldIcon,FieldPrefabName,MaxLv,MaxDecoPointEachLevelList,StartX,StartY,EndX,EndY,XminusY_Min,XminusY_Max,SaveToServer,FieldType,ReqUserLv,isFirstSquare,BGMPrefabName,SortIndex,isShow,BuyPriceType,UpgradeMat1ItemIdList,Upgrademat1ItemCntList,UpgradeMat2ItemIdList,Upgrademat2ItemCntList,UpgradePriceTypeList,UpgradePriceValue,AnimTime) VALUES
 (15001,'작은 방','Small room','小さな部屋','두 번째 방.','A second room.','二つめの部屋。','icon_room_15001','Room_1',3,'100|200|300',0,0,12,12,-12,12,1,2,1,0,'bgm_room',3,1,99,'0|0','0|0','0|0','0|0','0|0','100|200',1);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7309,'방 이름이 비어 있습니다.','The room name is empty.','部屋の名前が空です。',1,'확인',NULL,'OK',NULL,'OK',NULL);
-- Two closed zones of the home (no tiles of their own): a porch for 100 gold at user level 1, an attic at level 10.
INSERT INTO OpenData(OpenDataId,OpenType,Desc_Kor,Desc_Eng,Desc_Jpn) VALUES (15001,1,'유저 레벨','User level','ユーザーレベル');
INSERT INTO ZoneList(ZoneId,FieldId,ItemId,ZoneGroupId,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,IsPass,BuyPriceType,BuyPriceValue,ZoneType,IconId,AtlasType,OpenDataId,OpenValue,ReqItemId,ReqItemValue,AnimTime,PlaceableTileCount,SortIndex) VALUES
 (15001,1,0,15001,'현관','Porch','玄関','작은 현관.','A small porch.','小さな玄関。',0,'0','100',0,'icon_zone_15001',0,'15001','1',NULL,NULL,1,0,15001),
 (15002,1,0,15002,'다락','Attic','屋根裏','높은 다락.','A high attic.','高い屋根裏。',0,'0','100',0,'icon_zone_15002',0,'15001','10',NULL,NULL,1,0,15002);
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1173,'방을 업그레이드했습니다!','The room is upgraded!','部屋をアップグレードしました！'),(1174,'최대 인테리어 {0} → {1}','Max deco {0} → {1}','最大インテリア {0} → {1}'),(1177,'방 이름 바꾸기','Rename the room','部屋の名前を変える'),(1008,'구역이 열렸습니다.','The zone is open.','エリアが開きました。'),(1026,'{0} 오픈!','{0} is open!','{0}オープン！');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7059,'아직 열 수 없는 구역입니다.','This zone cannot be opened yet.','このエリアはまだ開けません。',1,'확인',NULL,'OK',NULL,'OK',NULL);
-- The small room's back yard: a zone of the yard's group, so the room can be visited and swapped with the home's yard; a potted plant stands in it.
INSERT INTO ZoneList(ZoneId,FieldId,ItemId,ZoneGroupId,Name_Kor,Name_Eng,Name_Jpn,ZoneType,IconId,PlaceableTileCount,SortIndex) VALUES
 (15003,15001,0,2,'뒷마당','Back yard','裏庭',1,'icon_zone_15003',65,15003);
INSERT INTO ZoneAreaInfo(ZoneId,AreaId,AreaKind,IsWall,StartX,StartY,EndX,EndY,PlaceableTileCount) VALUES (15003,15003,0,0,8,0,12,12,65);
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,IsFloor,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (32002,32002,'icon_pot',0,'화분','Potted plant','鉢植え','푸르다.','Green.','みどり。',0,100,0,50,1,1,2,0,0,0,0,1,'obj_pot',1,1,64,64,1,1,1,2,5,1,32002);
