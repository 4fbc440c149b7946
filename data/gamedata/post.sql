-- Made-up post box rows (issue 26): the two items the welcome mails bring (material tab), the
-- result of a claim of no mail (shown as a popup only).
INSERT INTO ItemData(ItemId,ItemGroupId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,Grade,ItemType,UseType,UseAloneType,IsSell,IsStore,InvenTapType,BoxId,IsShow,SortIndex) VALUES
 (26001,26001,'icon_letter',0,'편지지','Letter paper','便箋','선물로 받았다.','A welcome gift.','贈り物。',0,0,0,5,99,1,0,0,0,1,1,3,0,1,26001),
 (26002,26002,'icon_seed',0,'꽃씨','Flower seed','花の種','선물로 받았다.','A welcome gift.','贈り物。',0,0,0,5,99,1,0,0,0,1,1,3,0,1,26002);
INSERT INTO CmdResult(Result_ID,Name_Kor,ResultAction,Name_Eng,Name_Jpn) VALUES (302000,'대상 없음',1,'Nothing to take','対象がありません');
