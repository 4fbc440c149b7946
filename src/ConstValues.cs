/// <summary>
/// ゲーム内定数
/// </summary>
public class ConstValues
{
    /// <summary>
    /// GameValues.g_Version is initialised from this value.
    /// </summary>
    public const int                CURRENT_VERSION      = 1;   // バージョン

    // 定数値
    public const byte               INVENTORY_COUNT      = 64;
    /// <summary>
    /// Kept as a byte, like INVENTORY_COUNT, so counts stay within 0 to 255.
    /// </summary>
    public const byte               BUFF_TYPE_COUNT      = 5;
    /// <summary>
    /// Unlike the const entries around it, this and the next two are mutable static fields, so any
    /// code can change them at run time.
    /// </summary>
    public static float             BUFF_EFFECT_TOGGLE_TIME = 0.5f;  // 0.5sec間隔でバフエフェクトの表示のON/OFFを切り替える
    public static float             PRESS_EDIT_TIME      = 1.0f;     // 長押し判定時間
    public static float             UI_HIDE_TIME         = 5.0f;     // UI非表示になるまでの時間

    // レイヤー
    public const int                LAYER_INGAME         = 8;        // 家の中(ゲームフィールド上)
    /// <summary>
    /// Layer numbers stay inside Unity's 0 to 31 layer range; the game-field layers are 8 to 12 and
    /// the UI layers are 20 to 22.
    /// </summary>
    public const int                LAYER_BUILD_OBJECT   = 9;        // 配置物用
    public const int                LAYER_OBJECT_BUILDER = 10;       // テクスチャの初期化用 制作段落のオブジェクト生成時にキルして使う
    public const int                LAYER_FLAT           = 11;       // 床オブジェクト用
    public const int                LAYER_TILE           = 12;       // タイル用
    public const int                LAYER_TOUCH_UI       = 20;       // タッチ可
    public const int                LAYER_NO_TOUCH_UI    = 21;       // タッチ不可
    /// <summary>
    /// Same touch rule as LAYER_NO_TOUCH_UI, with modal windows kept on their own layer.
    /// </summary>
    public const int                LAYER_MODAL_UI       = 22;       // タッチ不可 + モーダルウィンドウ

    // オブジェクトの深度
    public const int                DEPTH_GRID           = 1;       // 床オブジェクト用
    /// <summary>
    /// Grid and floor objects share depth 1. GridChunkManager and GridDemo also assign depth 1 to
    /// their lines as a literal.
    /// </summary>
    public const int                DEPTH_FLAT           = 1;       // 床オブジェクト用
    public const int                DEPTH_BUILD_OBJECT   = 2;       // 床オブジェクト用（家具等の設置オブジェクト用）
    /// <summary>
    /// The large gap from 2 to 100 keeps these objects apart from the field depths above.
    /// </summary>
    public const int                DEPTH_OBJECT_BUILDER = 100;     // 制作段落のオブジェクト用(新規所属欄なので特に値は決めていない)

    // それ以外
    public const byte               REQUIRE_MATERIAL_COUNT = 3;     // 制作に必要な素材数

    // 建物
    public const byte               CONSTRUCT_STEP_INDEX = 1;       // 建物の制作時間段階数
    /// <summary>
    /// Holds two fractions in ascending order, one per stage, which matches CROP_STEP_INDEX = 2.
    /// </summary>
    public static readonly float[]  CROP_TIME_STEP       = {0.50f, 0.7f }; // 建物
    /// <summary>
    /// A single fraction for the single building stage of CONSTRUCT_STEP_INDEX = 1. A value of 0.4
    /// means the step happens at 40% of the remaining time.
    /// </summary>
    public const float              CONSTRUCT_TIME_STEP  = 0.4f;    // 建物 残り時間パーセンテージでの段階

    // 植物
    public const byte               CROP_STEP_INDEX      = 2;       // 作物の制作時間段階数
    /// <summary>
    /// One stage, so TREE_TIME_STEP is a single value rather than an array like CROP_TIME_STEP.
    /// </summary>
    public const byte               TREE_STEP_INDEX      = 1;       // 木の制作時間段階数
    public const float              TREE_TIME_STEP       = 0.7f;    // 木 残り時間パーセンテージでの段階

    // マスタからの取得以外
    public const int                EMPTY_FIELD_MAX      = 9999;    // 空き畑の最大数
}
