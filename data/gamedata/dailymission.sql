-- Made-up daily missions and the board's reward, for the daily missions job (ids 25700-25999).
INSERT INTO DailyMissionBoard(BoardId,MissionType,OpenLevel,IsTestData) VALUES (25701,0,1,0),(25702,0,1,0);
INSERT INTO DailyMissionInfoTable(MissionId,MissionType,ReqLevel,IsEssential,MissionDesc_Kor,MissionDesc_Eng,MissionDesc_Jpn,StepDesc_Kor,StepDesc_Eng,StepDesc_Jpn,StepType,Value1,Value2,Value3,Value4,Value5,Value6,Value7,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,IsShow,IsTestData) VALUES
 (25701,0,1,1,'오늘도 집에 오기','Come home today','今日も家に帰る','집에 오기','Come home','家に帰る',12,0,1,0,0,0,0,'',2,30,0,0,0,0,0,0,0,0,0,0,1,0),
 (25702,0,1,0,'퀘스트 1개 완료','Finish a quest','クエストを1つ終える','퀘스트 완료','Finish a quest','クエストを終える',29,0,1,0,0,0,0,'',3,2,0,0,0,0,0,0,0,0,0,0,1,0);
INSERT INTO DailyMissionRewardTable(RewardLv,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,IsTestData) VALUES (1,4,5,0,0,0,0,0,0,0,0,0,0,0);
INSERT INTO CmdResult(Result_ID,Name_Kor,ResultAction,Name_Eng,Name_Jpn) VALUES (301001,'잘못된 요청',1,'Not allowed','できません');
