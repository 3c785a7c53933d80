using UnityEngine;

/// <summary>
/// 服务器信息model
/// </summary>
[System.Serializable]
public class GameServerConfigInfoModel
{
    /// <summary>
    /// wordjoy数据版本
    /// </summary>
    public string version;

    /// <summary>
    /// 游戏app版本
    /// </summary>
    public string APP_V;
    /// <summary>
    /// wordjoy数据md5
    /// </summary>
    public string md5;

    /// <summary>
    ///  提示消耗coin
    /// </summary>
    public int tipCost;
    /// <summary>
    ///  DailyChallenge星星等级要求
    /// </summary>
    public string DC_StarLevels;
    /// <summary>
    ///  reloadable最大值
    /// </summary>
    public int DC_LevelCount;
    /// <summary>
    ///  历史记录长度
    /// </summary>
    public int DC_HistoryLong;
    /// <summary>
    ///  获得勋章要求
    /// </summary>
    public string DC_MedalRequire;
    /// <summary>
    ///  找到单词分数
    /// </summary>
    public string DC_WordScore;
    /// <summary>
    /// 不同星级Pass的分数
    /// </summary>
    public string DC_PassScore;
    /// <summary>
    /// 单词长度限制
    /// </summary>
    public string DC_WordLengthLimit;
    /// <summary>
    ///  提示开启最少星星数量
    /// </summary>
    public int Play_StarToMis;
    /// <summary>
    ///  赠送coin
    /// </summary>
    public int Social_Send_Gift;
    /// <summary>
    ///  匹配等待时常
    /// </summary>
    public int PP_ReadyTime;
    /// <summary>
    ///  完成关卡奖励
    /// </summary>
    public int Lev_LevClearReward;
    /// <summary>
    ///  完成章节奖励
    /// </summary>
    public int Lev_ChaClearReward;

    /// <summary>
    ///  daily challenge结束对应星级奖励
    /// </summary>
    public string DC_LevelCoinReward;

    /// <summary>
    ///  不显示unity广告
    /// </summary>
    public bool AD_NoUnity;
    /// <summary>
    ///  不显示admob广告
    /// </summary>
    public bool AD_NoAdmob;
    /// <summary>
    ///  广告关闭对应奖励

    /// </summary>
    public string AD_RewardCoin;
    /// <summary>
    ///  广告开关概率
    /// </summary>
    public int AD_RateUp_Start;
    /// <summary>
    ///  超过次数不再提高概率
    /// </summary>
    public int AD_RateUp_End;
    /// <summary>
    ///  广告最大概率
    /// </summary>
    public float AD_RateTop;
    /// <summary>
    ///  分享奖励
    /// </summary>
    public int Share_RewarCoin;
    /// <summary>
    ///  邀请奖励
    /// </summary>
    public int Invite_RewardCoin;
    /// <summary>
    ///  分享通关文字选择范围
    /// </summary>
    public string Share_LevelClear;
    /// <summary>
    ///  分享章节完成文字选择范围
    /// </summary>
    public string Share_ChapterClear;
    /// <summary>
    ///  dc每关分享文字选择范围
    /// </summary>
    public string Share_DC_LevelClear;
    /// <summary>
    ///  dc完成分享文字选择范围
    /// </summary>
    public string Share_DC_AllClear;
    /// <summary>
    ///  分享文字
    /// </summary>
    public string Share_Wordjoy;
    /// <summary>
    ///  FB邀请
    /// </summary>
    public string Invite_Wordjoy;
    /// <summary>
    ///  FB邀请预览图
    /// </summary>
    public string Invite_Wordjoy_PreviewImage;
    /// <summary>
    ///  显示Get a word hints奖励
    /// </summary>
    public int Lev_Bonusword_Reward;
    /// <summary>
    ///  绑定FB奖励
    /// </summary>
    public int Login_BindFB;
    /// <summary>
    ///  sign up奖励
    /// </summary>
    public string Login_ContiSignupReward;

    /// <summary>
    ///  需要通过当前关卡区域才开启DC
    /// </summary>
    public int DC_UnlockLevel;

    /// <summary>
    ///  版本升级奖励
    /// </summary>
    public int APP_Uugrade_Reward;
	/// <summary>
	/// 折扣信息 productID1,discount;productID2,discount
	/// </summary>
	public string Promotion_1;

}
