-- Made-up shop and quest.
INSERT INTO ShopInfo(TabID,ShopType,TapType,TabIcon,TabName_Kor,TabName_Eng,TabName_Jpn,NpcId,SortIndex) VALUES (101,1,0,'icon_tab_tree','가구','Furniture','家具',1,1),(201,1,0,'icon_tab_gold','씨앗','Seeds','たね',1,2);
INSERT INTO ShopGoods(ShopID,ShopType,TabID,ItemId,ItemValue,BuyMethodType,StockTime,IsPass,ShopSortIndex) VALUES (1,1,101,1001,1,0,0,0,1),(2,1,101,1002,1,0,0,0,2),(3,1,201,3001,5,0,0,0,3);
INSERT INTO QuestInfoTable(QuestId,QuestTitle_Kor,QuestTitle_Eng,QuestTitle_Jpn,QuestType,ReqQuestId,ReqMinLv,ReqMaxLv,ReqNpcId,QuestNpcScript_Kor,QuestNpcScript_Eng,QuestNpcScript_Jpn,QuestGroupId,RewType1,RewStatusValue1,RewType2,RewStatusValue2) VALUES
 (1,'첫 수확','First harvest','はじめての収穫',0,0,1,99,1,'당근을 키워 봐.','Grow a carrot.','にんじんを育ててね。',1,1,10,2,100);
INSERT INTO QuestStepTable(StepId,QuestId,StepDesc_Kor,StepDesc_Eng,StepDesc_Jpn,StepType,Value1,Value2) VALUES (1,1,'당근 2개 수확','Harvest 2 carrots','にんじんを2つ収穫',1,3002,2);
