-- Made-up push row: the local notification of a crop grown on the home field.
INSERT INTO PushData(Value,PushPlace,Online,Offline,PushTitle_Kor,PushTitle_Eng,PushTitle_Jpn,PushDesc_Kor,PushDesc_Eng,PushDesc_Jpn,IsTestData) VALUES
 (1,0,0,1,'농장','Farm','畑','{0}이(가) 다 자랐습니다.','Your {0} is grown.','{0}が育ちました。',0);
