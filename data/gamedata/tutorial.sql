-- The main-room tutorial: base 1 starts in the MainRoom scene; its steps are in Resources/Singleton/TutorialManager.prefab
INSERT INTO TutorialData(TutorialId,TutorialStartType,TutorialStartValue,IsTestData) VALUES (1,0,'MainRoom',0);
INSERT INTO TutorialString(TutorialStringId,Name_Kor,Name_Eng,Name_Jpn,IsTestData) VALUES
 (14001,'어서 와요! 가방을 열어 봐요.','Welcome! Open your bag.','ようこそ！バッグを開けてみよう。',0),
 (14002,'잘했어요! 이제 가방을 닫아요.','Well done! Now close the bag.','よくできました！バッグを閉じよう。',0);
INSERT INTO TutorialSavePoint(SavePointId,TutorialRewardId,TutorialId,IsTestData) VALUES (14001,0,1,0),(14002,14001,1,0),(14003,0,1,0);
INSERT INTO TutorialReward(TutorialRewardId,Reward_Cash,Reward_Exp,Reward_Gold,Reward_Heart,Reward_Items,Reward_Item_Amount,IsPopup,IsTestData) VALUES (14001,0,0,0,0,'14001','3',1,0);
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseType,UseAloneType,IsSell,IsStore,InvenTapType,BoxId,IsShow,SortIndex) VALUES
 (14001,14001,'icon_flower',0,'작은 꽃','Little flower','小さな花','튜토리얼 선물.','A tutorial gift.','チュートリアルのおくりもの。',0,0,0,5,99,1,1,0,0,1,1,4,0,1,14001);
