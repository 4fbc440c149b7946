-- Made-up strings (Japanese is the start language).
INSERT INTO FreeBundleString(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxType,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (100,'확인','OK','OK',0,NULL,NULL,NULL),(101,'취소','Cancel','キャンセル',0,NULL,NULL,NULL),
 (102,'예','Yes','はい',0,NULL,NULL,NULL),(103,'아니오','No','いいえ',0,NULL,NULL,NULL),
 (104,'다운로드 중','Downloading','ダウンロード中',0,NULL,NULL,NULL),(106,'시작하는 중','Starting','起動中',0,NULL,NULL,NULL),
 (107,'게임을 종료할까요?','Quit the game?','ゲームを終了しますか？',1,'예','Yes','はい'),
 (1008,'서버에 연결할 수 없습니다.','Cannot reach the server.','サーバーに接続できません。',0,'확인','OK','OK'),
 (2000,'서버 오류입니다.','Server error.','サーバーエラーです。',0,'확인','OK','OK');
INSERT INTO UIString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1,'확인','OK','OK'),(2,'취소','Cancel','キャンセル'),(3,'상점','Shop','ショップ'),(4,'가방','Bag','バッグ');
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1,'환영합니다!','Welcome!','ようこそ！'),(2,'레벨 업!','Level up!','レベルアップ！');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES (1,'골드가 부족합니다.','Not enough gold.','ゴールドが足りません。',0,'확인','OK','OK');
INSERT INTO CmdResult(Result_ID,Name_Kor,ResultAction,Name_Eng,Name_Jpn) VALUES (0,'성공',0,'Success','成功'),(1,'실패',0,'Failed','失敗');
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextNo_Kor,TextOkYes_Eng,TextNo_Eng,TextOkYes_Jpn,TextNo_Jpn) VALUES
 (7389,'작성을 그만둘까요?','Stop writing?','書くのをやめますか？',1,'예','아니오','Yes','No','はい','いいえ'),
 (7390,'수정을 그만둘까요?','Stop editing?','編集をやめますか？',1,'예','아니오','Yes','No','はい','いいえ'),
 (7391,'작성 중에 닫을까요?','Close while writing?','書いている途中で閉じますか？',1,'예','아니오','Yes','No','はい','いいえ'),
 (7392,'수정 중에 닫을까요?','Close while editing?','編集の途中で閉じますか？',1,'예','아니오','Yes','No','はい','いいえ');
