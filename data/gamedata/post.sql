-- Made-up post box rows: the two items the welcome mails bring (use tab), the
-- result of a claim of no mail (shown as a popup only).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseType,UseAloneType,IsSell,IsStore,InvenTapType,BoxId,IsShow,SortIndex) VALUES
 (26001,26001,'icon_letter',0,'편지지','Letter paper','便箋','선물로 받았다.','A welcome gift.','贈り物。',0,0,0,5,99,1,0,0,0,1,1,4,0,1,26001),
 (26002,26002,'icon_seed',0,'꽃씨','Flower seed','花の種','선물로 받았다.','A welcome gift.','贈り物。',0,0,0,5,99,1,0,0,0,1,1,4,0,1,26002);
INSERT INTO CmdResult(Result_ID,Name_Kor,ResultAction,Name_Eng,Name_Jpn) VALUES (302000,'대상 없음',1,'Nothing to take','対象がありません');
-- The options' notices (Ref_MessageBox.Option_Sound_On .. Option_Indicator_Off).
INSERT INTO MessageBox(String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind) VALUES
 (7357,'사운드 켬','Sound on','サウンドON',0),(7358,'사운드 끔','Sound off','サウンドOFF',0),
 (7359,'음악 켬','Music on','音楽ON',0),(7360,'음악 끔','Music off','音楽OFF',0),
 (7361,'푸시 알림 켬','Push on','プッシュ通知ON',0),(7362,'푸시 알림 끔','Push off','プッシュ通知OFF',0),
 (7363,'야간 푸시 켬','Night push on','夜間プッシュON',0),(7364,'야간 푸시 끔','Night push off','夜間プッシュOFF',0),
 (7365,'닉네임 보이기 켬','Names on','名前表示ON',0),(7366,'닉네임 보이기 끔','Names off','名前表示OFF',0),
 (7367,'프로필 보이기 켬','Profile pictures on','プロフィール表示ON',0),(7368,'프로필 보이기 끔','Profile pictures off','プロフィール表示OFF',0),
 (7369,'필드 아이콘 켬','Field icons on','フィールドアイコンON',0),(7370,'필드 아이콘 끔','Field icons off','フィールドアイコンOFF',0);
