-- Made-up quests for the quest job (ids 25000-25999): a cut scene (its reward an ampoule), then three turnips to hand in.
INSERT INTO QuestInfoTable(QuestId,QuestTitle_Kor,QuestTitle_Eng,QuestTitle_Jpn,QuestType,ReqQuestId,ReqMinLv,ReqMaxLv,ReqNpcId,QuestNpcScript_Kor,QuestNpcScript_Eng,QuestNpcScript_Jpn,QuestGroupId,RewType1,RewStatusValue1,RewType2,RewStatusValue2,RewType3,RewItemId3,RewItemCnt3,RewDesc_Kor,RewDesc_Eng,RewDesc_Jpn) VALUES
 (25001,'마을 인사','Hello, town','町へのあいさつ',0,0,1,99,1,'어서 와!','Welcome to town!','ようこそ！',25001,1,10,2,100,5,18201,1,'보상','Reward','ごほうび'),
 (25002,'순무 수확','Turnip harvest','かぶの収穫',0,25001,1,99,1,'순무 3개를 가져다 줘.','Bring me three turnips.','かぶを3つ持ってきてね。',25002,1,20,2,150,0,0,0,'보상','Reward','ごほうび');
INSERT INTO QuestStepTable(StepId,QuestId,StepDesc_Kor,StepDesc_Eng,StepDesc_Jpn,StepType,Value1,Value2) VALUES (25001,25001,'상인의 이야기 듣기','Listen to the merchant','商人の話を聞く',30,0,1),
 (25002,25002,'순무 3개 주기','Give three turnips','かぶを3つわたす',58,18302,3);
INSERT INTO QuestCutSceneTable(CutSceneId,QuestId,NpcId,NpcPos,NpcAction,NpcAnim,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn) VALUES (25001,25001,'1','1','1','stand01','안녕!','Hello, newcomer!','こんにちは！');
-- The login bonus result: the day, and where the reward went (the post box).
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1113,'{0}일째 보상','Day {0} reward','{0}日目のごほうび');
INSERT INTO UIString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1259,'보상은 우편함으로 보냈습니다.','The reward was sent to your post box.','ごほうびはポストに送りました。');
