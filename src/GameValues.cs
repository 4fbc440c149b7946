using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// ゲーム内で使う定数・変数などをまとめた静的クラス
/// </summary>
public class GameValues
{
    /// <summary>
    /// バージョン
    /// </summary>
    public static int                   g_Version         = ConstValues.CURRENT_VERSION;

    /// <summary>
    /// 各画面遷移時、共通して使う一時的な変数
    /// </summary>
    public static StringBuilder         g_TempString      = new StringBuilder( 64 );

    // 方向
    public static sbyte[,] g_Direction = new sbyte[,]{
        { 1, 0},
        { 0, 1},
        { 0,-1},
        {-1, 0},
        { 1,-1},
        { 1, 1},
        {-1, 1},
        {-1,-1},
    };
}
