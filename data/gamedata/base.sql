-- Made-up game data: versions, levels, the new player's start, value types.
INSERT INTO DataVersion(VerId,Version) VALUES (1,'1.0.0');
INSERT INTO LevelTable(UserLevel,UserExp,RewCashValue,ActionPointMax,RoomMax) VALUES
 (1,'0',0,30,1),(2,'100',5,32,1),(3,'300',5,34,2),(4,'600',10,36,2),(5,'1000',10,38,3);
INSERT INTO UserPreset(UserLevel,UserExp,Gold,CashFree,CashPay,Heart,DecoPoint,CharId,EyeDataID,HairDataID,BodyDataID,GFLv,GFExp,GuestUserNick_Kor,GuestUserNick_Eng,GuestUserNick_Jpn,GuestUserCharId,GuestLevelMax)
 VALUES (1,0,1000,10,0,50,0,100,41,51,61,1,0,'손님','Guest','ゲスト',100,5);
INSERT INTO InvenPreset(ItemId,ItemValue,CharId,IsEquip) VALUES (2001,1,100,1),(2002,1,100,1),(1001,1,100,0),(3001,5,100,0);
INSERT INTO PriceType(Value,Name_Kor,Name_Eng,Name_Jpn,AtlasType,SmallIcon,MediumIcon) VALUES
 (0,'골드','Gold','ゴールド',0,'icon_gold_s','icon_gold_m'),(1,'캐시','Cash','キャッシュ',0,'icon_cash_s','icon_cash_m'),
 (2,'하트','Heart','ハート',0,'icon_heart_s','icon_heart_m'),(3,'행동력','Action','行動力',0,'icon_ap_s','icon_ap_m');
INSERT INTO RewardType(Value,Name_Kor,Name_Eng,Name_Jpn,AtlasType,SmallIcon,MediumIcon) VALUES
 (1,'경험치','EXP','経験値',0,'icon_exp_s','icon_exp_m'),(2,'골드','Gold','ゴールド',0,'icon_gold_s','icon_gold_m'),
 (3,'하트','Heart','ハート',0,'icon_heart_s','icon_heart_m'),(5,'아이템','Item','アイテム',0,'icon_item_s','icon_item_m');
INSERT INTO ValueFormatType(Value,ValueFormat_Kor,ValueFormat_Eng,ValueFormat_Jpn) VALUES (0,'{0}','{0}','{0}'),(1,'{0}개','{0} pcs','{0}個');
INSERT INTO UserGender(Value,Name_Kor,Name_Eng,Name_Jpn) VALUES (0,'여자','Female','女性'),(1,'남자','Male','男性');
INSERT INTO UserZodiac(Value,Month,Day,Name_Kor,Name_Eng,Name_Jpn) VALUES (1,1,20,'물병자리','Aquarius','みずがめ座'),(2,2,19,'물고기자리','Pisces','うお座');
INSERT INTO LoadingData(LoadingStringId,Desc_Kor,Desc_Eng,Desc_Jpn,LoadingType,ProcessMax,IsShow) VALUES (1,'방을 꾸며 보세요.','Decorate your room.','部屋を飾ろう。',0,1,1);
INSERT INTO OpenData(OpenDataId,OpenType,Desc_Kor,Desc_Eng,Desc_Jpn) VALUES (100,1,'캐시 상품','Cash goods','キャッシュ商品');
