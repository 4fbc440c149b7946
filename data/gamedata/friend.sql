-- Made-up friend and profile messages; {0} is the nickname.
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7171,'{0} 님을 찾을 수 없습니다.','No player named {0}.','{0}さんは見つかりません。',1,'확인','OK','OK'),
 (7133,'두 글자 이상 입력하세요.','Type at least two letters.','2文字以上入力してください。',1,'확인','OK','OK'),
 (7113,'{0} 님을 팔로우했습니다.','You follow {0}.','{0}さんをフォローしました。',1,'확인','OK','OK'),
 (7109,'{0} 님을 언팔로우했습니다.','You unfollowed {0}.','{0}さんのフォローを外しました。',1,'확인','OK','OK'),
 (7118,'{0} 님을 차단했습니다.','You blocked {0}.','{0}さんをブロックしました。',1,'확인','OK','OK'),
 (7147,'{0} 님의 차단을 해제했습니다.','You unblocked {0}.','{0}さんのブロックを解除しました。',1,'확인','OK','OK'),
 (7107,'방문할 수 없습니다.','You cannot visit.','訪問できません。',1,'확인','OK','OK');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7117,'{0} 님을 차단할까요?','Block {0}?','{0}さんをブロックしますか？',3,'차단','취소','Block','Cancel','ブロック','キャンセル'),
 (7146,'{0} 님의 차단을 해제할까요?','Unblock {0}?','{0}さんのブロックを解除しますか？',3,'해제','취소','Unblock','Cancel','解除','キャンセル'),
 (7108,'{0} 님을 언팔로우할까요?','Unfollow {0}?','{0}さんのフォローを外しますか？',3,'확인','취소','OK','Cancel','OK','キャンセル');
-- A heart flower bed in every home (planted with a turnip seed); a friend visiting while it grows takes a heart from its balloon.
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,MakeType,FarmType,FarmId,PlaceType,ResId,PlaceWidth,PlaceHeight,IconWidth,IconHeight,IsMove,IsSell,IsStore,InvenTapType,DecoPoint,IsShow,SortIndex) VALUES
 (23101,23101,'icon_field_crop',0,'하트 화단','Heart flower bed','ハートの花壇','하트 꽃을 심는다.','Plant heart flowers here.','ハートの花をまく。',0,300,0,0,1,1,2,1,5,23001,2,'obj_heartbed',2,2,64,64,0,0,1,2,0,1,23101);
INSERT INTO FarmData(FarmId,FarmType,MakeType,ItemId,ResId,IconId,Name_Kor,Name_Eng,Name_Jpn,FarmCnt,LifeCnt,UseItemId,BuyPriceType,BuyPriceValue,GrowthTime,GrowthDivideTime,UserExp,GetItemId,GetItemValue,IsHeartBalloon,HBRewHeartCntList,AmpouleItemId,IsShow,SortIndex) VALUES
 (23001,5,1,23101,'farm_turnip','icon_turnip','하트 꽃','Heart flower','ハートの花',1,1,18011,0,0,3600,1800,1,'18302','1',1,'2','18201',1,23001);
-- The word-of-the-day editor: its title and the question on closing with unsaved text.
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1158,'오늘의 한마디','Word of the day','今日のひとこと');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextCancel_Kor,TextOkYes_Eng,TextCancel_Eng,TextOkYes_Jpn,TextCancel_Jpn) VALUES
 (7263,'저장하지 않고 닫을까요?','Close without saving?','保存せずに閉じますか？',3,'확인','취소','OK','Cancel','OK','キャンセル');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7196,'{0}(은)는 쓸 수 없는 말입니다.','You cannot write {0}.','「{0}」は使えない言葉です。',1,'확인','OK','OK');
-- Profile greetings, photos and birthday: the random greetings a new player's friends read, and the messages.
INSERT INTO FriendScript(FsId,FsType,FsDesc_Kor,FsDesc_Eng,FsDesc_Jpn,FsRemoveTime,IsTestData) VALUES
 (3601,1,'하트 고마워!','Thanks for the heart!','ハートありがとう！',0,0),(3602,1,'또 와줘!','Come again!','また来てね！',0,0),(3603,1,'꽃이 잘 자라요.','My flowers grow well.','花がよく育ってるよ。',0,0),
 (3604,2,'맛있게 먹어!','Enjoy the food!','召し上がれ！',0,0),(3605,2,'배고프지?','Hungry?','おなかすいた？',0,0),(3606,2,'또 먹으러 와!','Come eat again!','また食べに来てね！',0,0);
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7104,'대표 사진을 바꿨습니다.','The main photo is changed.','メイン写真を変えました。',1,'확인','OK','OK'),
 (7105,'사진을 삭제했습니다.','The photo is deleted.','写真を削除しました。',1,'확인','OK','OK'),
 (7106,'날짜를 확인하세요.','Check the date.','日付を確認してください。',1,'확인','OK','OK'),
 (7168,'사진을 올리지 못했습니다.','The photo could not be uploaded.','写真をアップロードできませんでした。',1,'확인','OK','OK');
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1159,'하트 인사말','Heart greeting','ハートのあいさつ'),(1160,'음식 인사말','Food greeting','ごはんのあいさつ');
