-- Made-up rows for the guest book and the timeline: their titles, "... ago" times and messages.
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES
 (1092,'{0}초 전','{0} s ago','{0}秒前'),(1093,'{0}분 전','{0} min ago','{0}分前'),(1094,'{0}시간 전','{0} h ago','{0}時間前'),
 (1162,'내 방명록','My guest book','マイゲストブック'),(1161,'방명록','Guest book','ゲストブック'),(1164,'답글','Reply','返信'),(1165,'수정','Edit','編集'),
 (1053,'{0}님이 방명록에 글을 남겼습니다.','{0} wrote in your guest book.','{0}さんがゲストブックに書き込みました。');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextCancel_Kor,TextOkYes_Eng,TextCancel_Eng,TextOkYes_Jpn,TextCancel_Jpn) VALUES
 (7065,'삭제할까요?','Delete it?','削除しますか？',3,'확인','취소','OK','Cancel','OK','キャンセル'),
 (7066,'답글과 함께 삭제할까요?','Delete it with its reply?','返信ごと削除しますか？',3,'확인','취소','OK','Cancel','OK','キャンセル'),
 (7154,'답글을 삭제할까요?','Delete the reply?','返信を削除しますか？',3,'확인','취소','OK','Cancel','OK','キャンセル'),
 (7389,'쓰기를 그만둘까요?','Stop writing?','書くのをやめますか？',3,'확인','취소','OK','Cancel','OK','キャンセル'),
 (7390,'수정을 그만둘까요?','Stop editing?','編集をやめますか？',3,'확인','취소','OK','Cancel','OK','キャンセル'),
 (7082,'삭제할까요?','Delete it?','削除しますか？',3,'확인','취소','OK','Cancel','OK','キャンセル');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7067,'삭제했습니다.','Deleted.','削除しました。',1,'확인','OK','OK'),
 (7075,'등록했습니다.','Written.','書き込みました。',1,'확인','OK','OK'),
 (7076,'내용을 입력하세요.','Write something.','内容を入力してください。',1,'확인','OK','OK'),
 (7266,'수정하지 못했습니다.','Could not edit.','編集できませんでした。',1,'확인','OK','OK'),
 (7079,'등록했습니다.','Posted.','投稿しました。',1,'확인','OK','OK'),
 (7080,'내용을 입력하세요.','Write something.','内容を入力してください。',1,'확인','OK','OK'),
 (7084,'삭제했습니다.','Deleted.','削除しました。',1,'확인','OK','OK'),
 (7331,'검색어와 일치하는 결과가 없습니다.','Nothing matches.','一致する結果がありません。',1,'확인','OK','OK');
INSERT INTO UIString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (2014,'{0}님의 방명록','{0}''s guest book','{0}さんのゲストブック');
-- A post's and a comment's settings: delete, report, hide.
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextCancel_Kor,TextOkYes_Eng,TextCancel_Eng,TextOkYes_Jpn,TextCancel_Jpn) VALUES
 (7083,'댓글과 함께 삭제할까요?','Delete it with its comments?','コメントごと削除しますか？',3,'확인','취소','OK','Cancel','OK','キャンセル'),
 (7085,'신고할까요?','Report it?','通報しますか？',3,'확인','취소','OK','Cancel','OK','キャンセル'),
 (7088,'숨길까요?','Hide it?','非表示にしますか？',3,'확인','취소','OK','Cancel','OK','キャンセル');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7087,'숨겼습니다.','Hidden.','非表示にしました。',1,'확인','OK','OK'),
 (7172,'신고하고 숨겼습니다.','Reported and hidden.','通報して非表示にしました。',1,'확인','OK','OK');
INSERT INTO UIString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1183,'공감','Sympathy','いいね');
-- A shared craft on the timeline: the game feed's text and hashtag ({0} is the item's name), the write window's title.
INSERT INTO GameFeed(Value,TemplateType,Desc_Kor,Desc_Eng,Desc_Jpn,SharePriceType,SharePriceValue,Tag) VALUES
 (4,0,'{0}을(를) 만들었습니다!','Made {0}!','{0}を作りました！',0,0,'{0}');
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1096,'게시','Post','投稿');
-- A shared lucky box on the timeline: the game feed's text ({0} is the box's name), its hashtags (the box, then each goods' item).
INSERT INTO GameFeed(Value,TemplateType,Desc_Kor,Desc_Eng,Desc_Jpn,SharePriceType,SharePriceValue,Tag) VALUES
 (14,0,'{0}을(를) 열었습니다!','Opened a {0}!','{0}を開けました！',0,0,'ラッキーボックス|{0}');
