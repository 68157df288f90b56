/*
 * Shared constants: debug switches read by the manager classes, the stage count and PlayerPrefs
 * keys.
 */
using UnityEngine;


/// <summary>
/// 共通定数
/// </summary>
public static class Util {

    // デバッグモード
    public static readonly int DEBUG_LIFE = 0;                                  // 体力無限
    public static readonly int DEBUG_SELECT = 0;                          // ステージ選択
    public static readonly int DEBUG_CLEAR = 0;                              // クリア画面デフォルト
    /// <summary>
    /// A nonzero value makes AdManager skip SDK initialization and its first ad requests.
    /// </summary>
    public static readonly int DEBUG_AD = 0;                                    // 広告表示しない
    public static readonly int DEBUG_AD_TEST = 0;                          // テスト広告

    public const int MAX_STAGE = 20;                                             // ステージの数
    public const string DB_MAX_STAGE_NO = "DB_MAX_STAGE_NO";     // 記録保存
    /// <summary>
    /// GoGame treats a value of 0, or no stored value, as the signal to show help before the stage.
    /// </summary>
    public const string DB_HELP_LAYER = "DB_HELP_LAYER";           // ヘルプレイヤー
}
