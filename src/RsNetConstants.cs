using UnityEngine;
#if !DISABLE_LANGUAGE_TEXT
#endif
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using ZenteDex.Network;
using ZenteDex.GameData;



public static class RsNetConstants
{
    public const float PI = 3.1415927f;

    public const float ClientPacketWatingTime = 10.0f;
	public const int ACTIONPOINT_RECHARGE_MAX_COUNT = 5;
	public const int ACTIONPOINT_RECHARGE_SECONDS = 900;		//< 900초 = 15분
	public const string REQUEST_ACCEPT_RESULT_ANIMNAME = "happy01";
	public const string REQUEST_ITEMCOUNT_COLOR_ENOUGH = "[6c9231FF]";
	public const string REQUEST_ITEMCOUNT_COLOR_ENOUGH_EVENT = "[e88414FF]";
	public const string REQUEST_ITEMCOUNT_COLOR_NOT_ENOUGH_CURRENT = "[d46a64FF]";
	public const string REQUEST_ITEMCOUNT_COLOR_NOT_ENOUGH_REQUIRE = "[ad8b81FF]";			//< 부족할 때 필요한 아이템의 개수 보여줄 때, 아래와 같은 색으로 텍스트를 보여줌.

	public const string SHOP_COLOR_BUY_IMPOSSIBLE = "#B2A6A5FF";
	public const string SHOP_LEVEL_COLOR_BUY_POSSIBLE = "#6b4d3eFF";
	public const string SHOP_DECO_COLOR_BUY_POSSIBLE_PLUS = "#E66767FF";
	public const string SHOP_DECO_COLOR_BUY_POSSIBLE_MINUS = "#3580acFF";
	public const string SHOP_COUNT_BG_COLOR_BUY_IMPOSSIBLE = "#ff524eFF";		//< 구매가 불가능 할때의 배경 색상.
	public const string SHOP_COUNT_BG_COLOR_BUY_POSSIBLE = "#744b41FF";				//< 구매가 가능한 상품의 남은 개수를 출력하고 있을 떄의 배경색.

	public const int MARKET_NORMAL = 1;
	public const int MARKET_TERMINATE = 2;
	public const string MARKET_PRICE_COLOR_PRODUCT_ALREADY_SELL = "[fff002FF]";

	public const int Market_Search_Item_MaxCount = 20;	//< 최대로 한방에 보여줄 수 있는 아이템 개수
	public const int Market_SignUp_MinCount = 10;	//< 장터에 등록할 수 있는 최소 개수.

	public const int Visit_Request_Limit = 50;

	public const int FRIEND_LATELY_VISIT_DAYS_VALUE = 7;																// 최근 방문 기준 일.
	public const string FRIEND_BLOCK_RESULT_ANIMNAME = "sad01";
	public const string FRIEND_DEFAULT_ANIMNAME = "hi01";
	public const int FRIEND_FOLLOWERS_RECOMMAND_RATE = 20;																	// 친구의 팔로워 추천 비율
	public const int FRIEND_RANKER_RECOMMAND_RATE = 100;					// 랭킹에 따른 추천 비율.
	public const int FRIEND_RANKER_TOP_LEVEL_VALUE = 1000;																// 가장 친구 랭킹 중 가장 높은 랭킹 레벨 값.
	public const int SocialFriend_Request_Limit = 150;		// 기본 친구 + 메신저 친구 사이의 모든 친구수.


	// 낚시게임
	public const int FISHING_SUCCESS_ZONE_TOTAL_RANGE = 100;			// 성공 영역 전체 범위
	public const int FISHING_SUCCESS_ZONE_MERGE_GAP = 1;				// 생성된 성공 영역 결합간 간격
	
	
	public const int DEFAULT_USER_LEVEL = 10;					//< 작업 유저들 기본 레벨. 레벨 최대 값으로 기본 세팅.

	public const int BUFF_RATE_MAX = 100;
	public const int BUFF_FARMGETITEM_RATE_MAX = 10000;
	public const int DECO_EMTPY_TILE_RATE_BASE = 100;	//< 빈 타일 수에 사용되는 보정계수의 기본 값.
	public const int DECO_PENALTY_RATE_BASE = 100;	//< 패널티 보정계수의 기본 값.
	public const int DECO_BONUS_RATE_BASE = 100;		//< 보너스 보정계수의 기본 값.
	public const int FARMTIME_PERCENTAGE_BASE = 100;			//< 농작시간 계산 백분율.

	public const int StarTree_Base = 3099;
	public const int StarTree_Red = 3000;
	public const int StarTree_Yellow = 3001;
	public const int StarTree_Blue = 3002;
	public const int StarTree_Green = 3003;

	// 요청 수락 후 획득하는 보상 아이템.
	public const int FRIEND_VISIT_REW_HEARTID = -99;
	public const int FRIEND_VISIT_REW_GOLDID = -98;
	public const int FRIEND_VISIT_REW_CASHID = -97;

    public const int DEFAULT_ITEM_MAXSTACK = 99;

	// 카카오 에러 코드
	public const int KAKAO_ERROR_CODE_BLOCKED_ACTION = -4;
	public const int KAKAO_ERROR_CODE_NOT_EXIST_KAKAO_USER = -501;
	public const int KAKAO_ERROR_CODE_NOT_SUPPORT_OS = -504;
	public const int KAKAO_ERROR_CODE_NOT_ALLOW_MSG = -530;													//< 메시지 수신자가 메시지 수신을 허용하지 않음.
	public const int KAKAO_ERROR_CODE_ALREADY_SEND_MSG_MONTHLY = -531;								//< 특정 템플릿으로 보낸 메시지가 한 사용자 당 월 허용 회수를 초과 한 경우.
	public const int KAKAO_ERROR_CODE_MAX_SEND_MSG_DAILY = -532;										//< 전체 메시지의 경우 한 사용자 당 하루에 허용된 최대 횟수를 초과한 경우 날짜 별로 설정된 수치에 의해 호출이 차단.


	public const int INVENTORY_LACK_REMAIN_COUNT = 5;

	// POST DATA 아이템의 보관주기는 15일
	public const int Visit_DaysLater = 15;


    #region Time Util
    public static bool CheckValidDateTime(DateTime time)
    {
        if ( RsTimeSystem.MinValue < time && time <= RsTimeSystem.MaxValue )
            return true;

        return false;
    }
    #endregion     


    #region 읽기_쓰기
    public static T LoadXml<T>(string path) where T : new()
    {
		RsNetFunction.LogWarning("RsNetConstants.LoadXml [ path = {0} ]", path);
        try
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (System.IO.StreamReader reader = new System.IO.StreamReader(path))
            {
                return (T)xmlSerializer.Deserialize(reader);
            }
        }
        catch ( Exception e )
        {
            RsNetFunction.LogError( "Xml Load Error" + e.ToString() );
        }

        return default(T);
    }

    public static T LoadXml<T>(string path, Type[] extraTypes) where T : new()
    {
		RsNetFunction.LogWarning("RsNetConstants.LoadXml [ path = {0} ]", path);
        try
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T), extraTypes);
            using (System.IO.StreamReader reader = new System.IO.StreamReader(path))
            {
                return (T)xmlSerializer.Deserialize(reader);
            }
        }
        catch ( Exception e )
        {
            RsNetFunction.LogError( "Xml Load Error" + e.ToString() );
        }

        return default(T);
    }



    public static void SaveXml<T>(string fileName, T data) where T : new()
    {
		RsNetFunction.LogWarning("RsNetConstants.SaveXml [ path = {0}, type = {1}]", fileName, typeof(T).ToString());

        if ( data == null )
        {
            RsNetFunction.LogError( "SaveXml data is null" );
            return;
        }

        try
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                xmlSerializer.Serialize( writer, data );
            }
        }
        catch ( Exception e )
        {
            RsNetFunction.LogError( "XML Save Error : " + e.ToString() );
        }
    }

    public static void SaveXml<T>(string fileName, T data, Type[] extraTypes) where T : new()
    {
		RsNetFunction.LogWarning("RsNetConstants.SaveXml [ path = {0}, type = {1}]", fileName, typeof(T).ToString());

        if ( data == null )
        {
            RsNetFunction.LogError( "SaveXml data is null" );
            return;
        }

        try
        {
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T), extraTypes);
            using ( StreamWriter writer = new StreamWriter(fileName) )
            {
                xmlSerializer.Serialize( writer, data );
            }
        }
        catch ( Exception e )
        {
            RsNetFunction.LogError( "XML Save Error : " + e.ToString() );
        }
    }

    public static int ARGBToInt32(int a, int r, int g, int b)
    {
        return (int)( ( a << 24 ) & 0xFF000000 ) | ( ( r << 16 ) & 0x00FF0000 ) | ( ( g << 8 ) & 0x0000FF00 ) | ( b & 0x000000FF );
    }


    public static bool ByteArrayToFile(string path, byte[] buffer)
    {
        try
        {
            System.IO.File.WriteAllBytes(path, buffer);
            return true;
        }
        catch (Exception)
        {

        }

        return false;
    }

    public static byte[] FileToByteArray(string path)
    {
        byte[] buffer = null;

        try
        {
            using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open))
            {
                buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);
                fs.Close();
            }

        }
        catch (Exception)
        {

        }
        return buffer;
    }

    public static byte[] ObjectToByteArray(object obj)
    {
        if (obj == null) return null;

        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, obj);
        return ms.ToArray();
    }

    public static object ByteArrayToObject(byte[] arrBytes)
    {
        MemoryStream ms = new MemoryStream();
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        ms.Write(arrBytes, 0, arrBytes.Length);
        ms.Seek(0, SeekOrigin.Begin);
        return bf.Deserialize(ms);
    }

    public static bool StringToFile(string path, string text)
    {
        try
        {
            System.IO.File.WriteAllText(path, text);
            return true;
        }
        catch (Exception)
        {

        }

        return false;
    }

    public static string FileToString(string path)
    {
        try
        {
            return System.IO.File.ReadAllText(path);
        }
        catch (Exception)
        {

        }

        return string.Empty;
    }

    #endregion
}
