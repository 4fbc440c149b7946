-- Patching: the patch question, check and failure messages.
INSERT INTO FreeBundleString(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxType,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn,TextCancel_Kor,TextCancel_Eng,TextCancel_Jpn) VALUES
 (108,'저장 공간이 부족합니다.','Not enough storage.','容量が不足しています。',1,'확인','OK','OK',NULL,NULL,NULL),
 (109,'패치에 실패했습니다.','Patch failed.','パッチに失敗しました。',1,'확인','OK','OK',NULL,NULL,NULL),
 (110,'다운로드 확인 중','Checking for downloads','ダウンロード確認中',0,NULL,NULL,NULL,NULL,NULL,NULL),
 (112,'다운로드에 실패했습니다. 다시 시도할까요?','Download failed. Try again?','ダウンロードに失敗しました。再試行しますか？',3,'다시 시도','Retry','再試行','종료','Quit','終了'),
 (113,'파일을 저장하지 못했습니다.','Could not save the files.','ファイルを保存できませんでした。',1,'확인','OK','OK',NULL,NULL,NULL),
 (1902,'추가 데이터 {0}를 다운로드합니다.','Download {0} of game data.','追加データ{0}をダウンロードします。',1,'확인','OK','OK',NULL,NULL,NULL);
