-- Made-up farming rows (issue 18): a seed plot planted with seeds from the bag (use-item type), quick growth, an ampoule.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseType,UseAloneType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (18101,18101,'icon_field_crop',0,'씨앗 밭','Seed plot','種の畑','씨앗을 심는다.','Plant seeds here.','種をまく。',0,300,0,0,1,1,2,0,0,1,5,18001,2,'obj_seedplot',2,2,64,64,1,0,1,2,0,1,18101),
 (18201,18201,'icon_ampoule',0,'성장 앰플','Growth ampoule','成長アンプル','작물이 바로 자란다.','Crops grow at once.','作物がすぐ育つ。',0,0,0,5,99,1,1,0,2,0,0,0,0,NULL,0,0,64,64,0,1,1,4,0,1,18201);
INSERT INTO FieldPreset(FieldId,ZoneId,CreateIndex,ParentIndex,ItemId,IsFlip,TileCoordX,TileCoordY) VALUES (1,1,18001,0,18101,0,2,8);
INSERT INTO FarmData(FarmId,FarmType,MakeType,ItemId,ResId,IconId,Name_Kor,Name_Eng,Name_Jpn,FarmCnt,LifeCnt,UseItemId,BuyPriceType,BuyPriceValue,GrowthTime,GrowthDivideTime,UserExp,GetItemId,GetItemValue,AmpouleItemId,IsShow,SortIndex) VALUES
 (18001,5,1,18101,'farm_carrot','icon_carrot','당근','Carrot','にんじん',1,1,3001,0,0,20,10,1,'3002','3','18201',1,18001);
