/*
 * Holds game-wide settings as public static fields: resource path prefixes, sorting depths and z
 * offsets, default IDs and positions, rotation angles, local file names, tutorial locks and status
 * flags, plus a logging Assert helper. None of the fields is const or readonly, so any code can
 * reassign them while the game runs, and the flags here are shared mutable state.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;

public class Constants
{
    //===============================================================================
    // 프리팹들의 리소스 주소
    public static string PREFABS = "Prefabs/";
    /// <summary>
    /// Each subfolder path is its own literal rather than being built from PREFABS, so changing
    /// PREFABS does not update these three.
    /// </summary>
    public static string PREFABS_FIELD = "Prefabs/Field/";
    public static string PREFABS_CHARACTER = "Prefabs/Character/";
    public static string PREFABS_NPC = "Prefabs/NPC/";

    public static int TILE_DEPTH_GAP = 10;

    /// <summary>
    /// The drag depth sits 1000 above the base depth of 20000, and wall furniture and carpet share
    /// the same 10000.
    /// </summary>
    public static int FURNITURE_BASE_DEPTH = 20000;
    public static int FURNITURE_ONDRAG_DEPTH = 21000;
    public static int FURNITURE_WALL_BASE_DEPTH = 10000;
    public static int FURNITURE_CARPET_DEPTH = 10000;
    /// <summary>
    /// The carpet edit area at 9000 is below carpet furniture at 10000, while the basic edit area
    /// at 11000 is above it.
    /// </summary>
    public static int EDITAREA_BASIC_DEPTH = 11000;
    public static int EDITAREA_CARPET_DEPTH = 9000;
    public static int EDITAREA_WALL_DEPTH = 5000;
    /// <summary>
    /// Of these three z values, on-edit at -15 is the most negative, then normal at -10, then
    /// carpet at -5.
    /// </summary>
    public static float FURNITURE_NOMARL_Z = -10f;
    public static float FURNITURE_CARPET_Z = -5f;
    public static float FURNITURE_ONEDIT_Z = -15;
    /// <summary>
    /// Vector3 is a struct, so reading this field gives a copy, but assigning a new Vector3 to it
    /// changes the value for every later reader.
    /// </summary>
    public static Vector3 FURNITURE_DEFAULT_POSITION = new Vector3(0f, 6f, -25f);
    public static Vector3 CARPET_DEFAULT_POSITION = new Vector3(0, 6, -15);

    public static int ROOM_DEPTH_PRIORITY_GAP = 10;

    public static int DEFAULT_FLOOR_ID = 403502;
    public static int DEFAULT_WALL_ID = 403302;
    public static int DEFAULT_BACKGROUND_ID = -1;

    public static int FIELD_DEPTH_START = -32700;
    public static int ROOM_OUT_DEPTH = 20000;

    public static float TILE_SIZE_X = 0.73f;
    public static float TILE_SIZE_Y = 0.73f;

    public static int FIELD_OBJECT_SPRITE_DEPTH_GAP = 30;
    public static float FIELD_OBJECT_LONG_TOUCH_DURATION = 1.0f;
    public static float FIELD_OBJECT_Z_VALUE = 0f;

    public static Vector3 ANGLE_FOR_FLOOR = new Vector3(60, 0, 45);
    /// <summary>
    /// Left and right wall angles mirror each other: X is negated, the Y values add up to 180
    /// (130.8934 + 49.10661), and Z is nearly equal.
    /// </summary>
    public static Vector3 ANGLE_FOR_WALL_LEFT = new Vector3(20.70481f, 130.8934f, 67.79234f);
    public static Vector3 ANGLE_FOR_WALL_RIGHT = new Vector3(-20.70483f, 49.10661f, 67.79235f);

    public static string DEFAULT_ICON_WALL = string.Empty;
    public static string DEFAULT_SKIN_WALL = string.Empty;
    public static string DEFAULT_ICON_FLOOR = string.Empty;
    public static string DEFAULT_SKIN_FLOOR = string.Empty;

    /// <summary>
    /// This holds the same value as FURNITURE_DEFAULT_POSITION but is a separate field, so either
    /// one can change without the other.
    /// </summary>
    public static Vector3 NPC_DEFAULT_POSITION = new Vector3(0f, 6f, -25f);
    public static int NPC_QUEST_AIGRPID = 9990;

    public static Ref_AnimationLists DONT_MOVE_ANIMATION = Ref_AnimationLists.stare01;

    /// <summary>
    /// These tutorial locks and targets start off, zero or empty, and nothing in this class resets
    /// them once they are set.
    /// </summary>
    public static bool IsStartTutorial = false;
    public static bool TUTO_LOCK_CAMERADRAG = false;
    public static bool TUTO_LOCK_TOUCH = false;
    public static bool TUTO_LOCK_LONGTOUCH = false;
    public static bool TUTO_LOCK_UISCROLL = false;
    public static int TUTO_TargetItemId = 0;
    public static string TUTO_Target_ButtonName = string.Empty;
    public static int TUTO_LongTouch_TargetItemId = 0;

    public static int Farm_Id = 2100;

    public static string FILE_REQUESTKEYWORDINFO = "LocalRequestKeywordInfo.xml";
    public static string FILE_MARKETKEYWORDINFO = "LocalMarketKeywordInfo.xml";
    public static string FILE_SHOPNPCLOCALINFO = "LocalShopNpcLocalInfo.xml";
    public static string FILE_SHOPTAGCHECKINFO = "LocalShopTagCheckInfo.xml";
    public static string FILE_INVITEINFO = "LocalInviteInfo.xml";
    public static string FILE_GAMEOPTION = "LocalGameOption.xml";
    public static string FILE_ALARMEDLIST = "LocalAlarmedList.xml";
    public static string FILE_NGWORD = "NGwords.txt";
    public static string FILE_APP_OPTION = "LocalAppOption.xml";
    public static string FILE_LOCALNOTIFICATION = "LocalNotification.xml";
    public static string FILE_BOOKKEYWORDINFO = "LocalBookKeywordInfo.xml";
    public static string FOLDER_IMAGECASHING = "CashingImages";
    /// <summary>
    /// This path sits inside FOLDER_IMAGECASHING through a hard-coded prefix, so renaming that
    /// folder means editing this path too.
    /// </summary>
    public static string FILE_IMAGECASHING_LIST = "CashingImages/LocalImageCahsingInfo.xml";
    public static string FILE_ARTICLE_INFO = "LocalArticleInfo.xml";
    public static string FILE_ADPROMOTIONINFO = "LocalAdPromotionInfo.xml";

    public static bool UseSortingOrder = true;
    public static int FpsLow = 15;
    public static int FpsHigh = 30;

    public static Ref_BalloonIconType SUMMON_NPC_SPAWN = Ref_BalloonIconType.SUMMONNPC;
    public static Ref_BalloonIconType SUMMON_NPC_DESPAWN = Ref_BalloonIconType.UNSUMMONNPC;
    public static int SUMMON_NPC_MAX_COUNT = 10;

    public static bool isGoogleLogin = false;

    /// <summary>
    /// In this .NET custom format, HH is the 24-hour clock, MM is the month and mm is minutes; the
    /// format carries no time zone.
    /// </summary>
    public static string DBC_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

    public static bool GetNewItem = false;
    public static bool Success_Update_Collection_Achieve = false;
    public static bool hasAchieveGSM = false;
    public static bool BUY_SET_GOODS_TOTAL = false;

    public static bool DAILYMISSON_ISUPDATED = false;

    /// <summary>
    /// Logs message as an error when condition is false.
    /// </summary>
    public static void Assert(bool condition, string message)
    {
        // The caller builds the message even when the condition holds, and Debug.LogError does not
        // throw, so execution goes on after a failed check.
        if (!condition)
        {
            Debug.LogError(message);
        }
    }
}
