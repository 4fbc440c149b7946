-- Made-up rows for the guide book (board 25700, mission 25803, book 258xx): a vegetables collection book, and a daily mission whose
-- step (COLLECT_PROGRESS, 65) opens the book from its Go button (shortcut MOVEFIELD, the link UIOPEN of BOOK 17).
INSERT INTO BookData(BookId,BookType,NpcId,CollectionType,CollectionItemId,CollectionName_Kor,CollectionName_Eng,CollectionName_Jpn,CollectionDesc_Kor,CollectionDesc_Eng,CollectionDesc_Jpn,StartDate,EndDate,AchieveIds,IconTag,SortIndex,IsTestData,IsShow,RegDate) VALUES
 (25801,0,0,0,3002,'채소','Vegetables','野菜','밭의 채소를 모아 보자.','Collect the vegetables of the field.','畑の野菜を集めよう。','','',NULL,0,1,0,1,'');
INSERT INTO BookCollection(BookCollectionId,BookId,ReqItemId,SortIndex,IsTestData,IsShow) VALUES (25811,25801,3002,1,0,1),(25812,25801,18302,2,0,1),(25813,25801,18301,3,0,1);
INSERT INTO DailyMissionBoard(BoardId,MissionType,OpenLevel,IsTestData) VALUES (25700,0,1,0);
INSERT INTO StepType(StepType,StepTypeIconType,StepTypeIcon,IsGuest,ShortcutType,ToFarming,UILink,CheckType,StepValue1Type) VALUES (65,0,'icon_step_book',1,8,0,17,0,0);
INSERT INTO DailyMissionInfoTable(MissionId,MissionType,ReqLevel,IsEssential,MissionDesc_Kor,MissionDesc_Eng,MissionDesc_Jpn,StepDesc_Kor,StepDesc_Eng,StepDesc_Jpn,StepType,Value1,Value2,Value3,Value4,Value5,Value6,Value7,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,IsShow,IsTestData) VALUES
 (25803,0,1,0,'도감 모으기','Fill the guide book','図鑑を集める','도감 수집','Collect for the book','図鑑に集める',65,0,2,0,0,0,0,'myhomelink://UIOPEN.17',2,30,0,0,0,0,0,0,0,0,0,0,1,0);
-- An NPC page of the book (book 25802): the baker, met through the turnip harvest quest (NpcOpenType 1, quest 25002).
INSERT INTO NpcData(NpcId,NpcIcon,NpcName_Kor,NpcName_Eng,NpcName_Jpn,NpcDesc_Kor,NpcDesc_Eng,NpcDesc_Jpn,NpcObjName,WorldId,IsGFTable,IsInvitable,VisitRoom,NpcOpenType,NpcOpenValue,SortIndex) VALUES
 (25850,'icon_npc_25850','빵집','Baker','パン屋','빵을 굽는다.','Bakes bread.','パンを焼く。','npc_merchant',1,0,0,0,1,'25002',2);
INSERT INTO BookData(BookId,BookType,NpcId,CollectionType,CollectionItemId,CollectionName_Kor,CollectionName_Eng,CollectionName_Jpn,CollectionDesc_Kor,CollectionDesc_Eng,CollectionDesc_Jpn,StartDate,EndDate,AchieveIds,IconTag,SortIndex,IsTestData,IsShow,RegDate) VALUES
 (25802,1,25850,0,0,'빵집','Baker','パン屋','','','','','',NULL,0,2,0,1,'');
INSERT INTO GameString(String_ID,Name_Kor,Name_Eng,Name_Jpn) VALUES (1171,'이 퀘스트를 마치면 만날 수 있어요','Met after this quest','このクエストのあとで会える');
