-- Made-up emotions of the square's emoji window (Value is Ref_UserEmotion: HAPPY 1, HI 7).
INSERT INTO UserEmotion(Value,Name_Kor,Name_Eng,Name_Jpn,AnimName,MediumIcon,EmotionTarget,ChatMsg,ChatMsg01_Kor,ChatMsg02_Kor,ChatMsg03_Kor,ChatMsg04_Kor,ChatMsg01_Eng,ChatMsg02_Eng,ChatMsg03_Eng,ChatMsg04_Eng,ChatMsg01_Jpn,ChatMsg02_Jpn,ChatMsg03_Jpn,ChatMsg04_Jpn,IsTestData,IsShow) VALUES
 (1,'기쁨','Happy','うれしい','stand01','emotion_happy',0,'','{0}님이 기뻐합니다.','{0}님에게 기뻐했습니다.','{0}님이 나에게 기뻐합니다.','{0}님이 {1}님에게 기뻐합니다.','{0} is happy.','You are happy with {0}.','{0} is happy with you.','{0} is happy with {1}.','{0}さんはうれしい。','{0}さんにうれしい。','{0}さんがあなたにうれしい。','{0}さんが{1}さんにうれしい。',0,1),
 (7,'인사','Hi','あいさつ','stand01','emotion_hi',0,'','{0}님이 인사합니다.','{0}님에게 인사했습니다.','{0}님이 나에게 인사합니다.','{0}님이 {1}님에게 인사합니다.','{0} says hi.','You say hi to {0}.','{0} says hi to you.','{0} says hi to {1}.','{0}さんがあいさつした。','{0}さんにあいさつした。','{0}さんがあなたにあいさつした。','{0}さんが{1}さんにあいさつした。',0,1);
-- The standing animation the emoji buttons check for (RndAnimLists NULL: no random follow-up).
INSERT INTO AnimationLists(AnimName,AnimLoopType,DefaultNextAnim,RndMinTime,RndMaxTime,RndAnimLists,AnimDesc,IsTestData,IsUse,ExistFrontAnim,ExistBackAnim,UseAnimationSkin,HairSkin,ClothesSkin,AttachedSkin,HideAccPartType) VALUES
 ('stand01',1,'',0,0,NULL,'stand',0,1,1,1,0,'','','',NULL);
-- The square's way home: a signpost in field 101's preset (its prefab runs RsFieldActionCtrl GoHome).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (27001,27001,'icon_gohome',0,'집으로','Home','おうちへ','집으로 돌아간다.','Back home.','おうちにかえる。',0,0,0,0,1,1,2,0,0,0,0,'obj_gohome',1,1,64,64,0,0,0,2,0,0,27001);
INSERT INTO FieldPreset(FieldId,ZoneId,CreateIndex,ParentIndex,ItemId,IsFlip,TileCoordX,TileCoordY) VALUES (101,0,13,0,27001,0,14,8);
