-- Made-up food rows: a plate of cookies three friends can eat from, and the food job's messages.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseAloneType,UseAloneValue,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,IsShow,SortIndex,Eatable,EatableCnt,EatFriendRewHeartCnt,IsFloor,FloorType) VALUES
 (19201,19201,'icon_cookieplate',0,'쿠키 접시','Cookie plate','クッキーのお皿','친구가 먹을 수 있다.','Friends can eat from it.','ともだちが食べられる。',0,50,0,10,1,1,2,0,0,'obj_foodplate',1,1,64,64,1,1,1,2,1,19201,1,3,1,1,1);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7094,'음식을 먹을 수 없습니다.','The food is gone.','もう食べられません。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7283,'비밀번호를 걸었습니다.','The password is set.','あんしょうばんごうをかけました。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7284,'비밀번호를 풀었습니다.','The password is removed.','あんしょうばんごうをはずしました。',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7285,'정답입니다!','Right!','せいかい！',1,'확인',NULL,'OK',NULL,'OK',NULL),
 (7286,'비밀번호가 틀렸습니다.','Wrong password.','あんしょうばんごうがちがいます。',1,'확인',NULL,'OK',NULL,'OK',NULL);
