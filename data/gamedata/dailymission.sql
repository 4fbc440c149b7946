-- Made-up daily missions and the board's reward, for the daily missions job (ids 25700-25999).
INSERT INTO DailyMissionBoard(BoardId,MissionType,OpenLevel,IsTestData) VALUES (25701,0,1,0),(25702,0,1,0);
INSERT INTO DailyMissionInfoTable(MissionId,MissionType,ReqLevel,IsEssential,MissionDesc_Kor,MissionDesc_Eng,MissionDesc_Jpn,StepDesc_Kor,StepDesc_Eng,StepDesc_Jpn,StepType,Value1,Value2,Value3,Value4,Value5,Value6,Value7,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,IsShow,IsTestData) VALUES
 (25701,0,1,1,'오늘도 집에 오기','Come home today','今日も家に帰る','집에 오기','Come home','家に帰る',12,0,1,0,0,0,0,'',2,30,0,0,0,0,0,0,0,0,0,0,1,0),
 (25702,0,1,0,'순무 3개 모으기','Have three turnips','かぶを3つ持つ','순무 모으기','Gather turnips','かぶを集める',5,18302,3,0,0,0,0,'',3,2,0,0,0,0,0,0,0,0,0,0,1,0);
INSERT INTO DailyMissionRewardTable(RewardLv,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,IsTestData) VALUES (1,4,5,0,0,0,0,0,0,0,0,0,0,0);
INSERT INTO CmdResult(Result_ID,Name_Kor,ResultAction,Name_Eng,Name_Jpn) VALUES (301001,'잘못된 요청',1,'Not allowed','できません');
-- The missions' step kinds: a level has no shortcut; an item to have leads to where it is grown (and the cash shop), through the step's shortcut window.
INSERT INTO StepType(StepType,StepTypeIconType,StepTypeIcon,IsGuest,ShortcutType,ToInven,ToFarming,ToCashShop,CheckType,StepValue1Type) VALUES (12,0,'icon_step_level',1,0,0,0,0,0,0),(5,0,'icon_step_item',1,1,1,1,1,0,0);
INSERT INTO RewardType(Value,Name_Kor,Name_Eng,Name_Jpn,AtlasType,SmallIcon,MediumIcon) VALUES (4,'캐시','Cash','キャッシュ',0,'icon_cash_s','icon_cash_m');
