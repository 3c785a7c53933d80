/*
 * Holds clip names with no folder and no extension. They can be passed to AudioManager.PlayEffect,
 * which adds defaultPath to each, so COIN_ADD loads "Audio/coinAdd". Related clips are grouped in
 * blocks: interface and game events, word-score ratings, and the win clips for levels and
 * chapters.
 */
using UnityEngine;

public class AudioPath
{
    /// <summary>
    /// Same value as AudioManager.pathClick, so it names the clip PlayClick falls back to.
    /// </summary>
    public const string NORMAL_BUTTON = "button";               // 点击按钮反馈
    public const string CHAPTER_CLEAR = "chapterClear";         // 章节通过
    public const string COIN_ADD = "coinAdd";                   // 获得金币
    public const string COIN_EFFECT = "coinEffect";             // 金币效果
    public const string GO_HOME = "goHome";                     // 回主界面
    public const string LEVEL_CLEAR = "levelClear";             // 关卡通过
    public const string LEVEL_OPEN = "levelOpen";               // 开启关卡
    public const string PANEL_PAPER = "panelPaper";             // 打开卷轴
    public const string PANEL_CLEAR = "panelClear";             //  “通关”界面
    public const string PANEL_LEVEL = "panelLevel";             // “选关”界面
    public const string PVP_WIN = "pvpWinning";                 // PVP胜利
    /// <summary>
    /// Keeps its capital R, so the clip asset must be named with the same case.
    /// </summary>
    public const string REMIND = "Remind";                      // 对方玩家踢回提醒  
    public const string SHUFFLE = "shuffle";                    // 触发打乱
    public const string START_GAME = "startGame";               // 游戏开始
    public const string SYSTEM_TIPS = "systemTips";             // 系统Tips
    public const string TIPS = "tips";                          // 点击Tips

    public const string GOOD = "good";                          // 的單詞得分達到良好的評價
    public const string GREAT = "great";                        // 的單詞得分達到了優秀的評價
    /// <summary>
    /// EXELLENT and AWSOME must match the clip file names exactly as spelled in their values.
    /// </summary>
    public const string EXELLENT = "exellent";                  // 的單詞得分達到了卓越的評價
    public const string AWSOME = "awsome";                      // 基于单词的得分达到了出色的评价

    public const string LEVEL_1 = "winL1";                      // 关卡1:至少找到1个单词
    public const string LEVEL_3 = "winL3";                      // 关卡3:至少找到3个单词
    public const string Chapter_1 = "winC1";
    public const string Chapter_3 = "winC3";



}
