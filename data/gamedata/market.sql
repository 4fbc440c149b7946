-- Made-up market rows: its messages, the fee and search texts, and the push telling a seller a sale was bought.
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,TextOkYes_Kor,TextOkYes_Eng,TextOkYes_Jpn) VALUES
 (7035,'{0}을(를) 가방에 넣었습니다.','{0} is in your bag.','{0}をバッグに入れました。',1,'확인','OK','OK'),
 (7093,'이미 팔린 물건입니다.','Already sold.','もう売れました。',1,'확인','OK','OK'),
 (7176,'판매 대금을 받았습니다.','You received the money of the sale.','売上を受け取りました。',1,'확인','OK','OK'),
 (7302,'이미 팔린 물건입니다.','Already sold.','もう売れました。',1,'확인','OK','OK'),
 (7375,'검색 결과가 없습니다.','Nothing found.','見つかりません。',1,'확인','OK','OK');
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES
 (1072,'수수료 {0}%','Fee {0}%','手数料 {0}%'),(1073,'취소 수수료 {0}%','Cancel fee {0}%','取消手数料 {0}%'),
 (1074,'검색어를 넣으세요.','Type a keyword.','キーワードを入力してください。'),(1075,'그런 물건이 없습니다.','No such item.','そのアイテムはありません。'),
 (1076,'판매 중인 물건이 없습니다.','Nothing on sale.','販売中のものはありません。');
INSERT INTO PushData(Value,PushPlace,Online,Offline,PushTitle_Kor,PushTitle_Eng,PushTitle_Jpn,PushDesc_Kor,PushDesc_Eng,PushDesc_Jpn,IsTestData) VALUES
 (6,0,1,0,'시장','Market','マーケット','물건이 팔렸습니다.','Your item was sold.','アイテムが売れました。',0);
