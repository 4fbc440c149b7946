-- Made-up furniture of the room job (issue 15): a new player's two starting pieces.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,IsFloor,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (15001,15001,'icon_sofa',0,'소파','Sofa','ソファ','푹신하다.','Soft.','ふかふか。',0,300,0,150,1,1,2,0,0,0,0,1,'obj_sofa',1,1,64,64,1,1,1,2,5,1,15001),
 (15002,15002,'icon_lamp',0,'램프','Lamp','ランプ','밝다.','Bright.','明るい。',0,100,0,50,1,1,2,0,0,0,0,1,'obj_lamp',1,1,64,64,1,1,1,2,5,1,15002);
