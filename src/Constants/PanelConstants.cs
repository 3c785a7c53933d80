using UnityEngine;
using Constants;

namespace Constants{
    /// <summary>
    /// Panel Constant
    /// </summary>
    public static class PanelConstants
    {
        /// <summary>
        /// main panel:home
        /// </summary>
        public static readonly UIType HOME = new UIType("PanelHome", ShowType.Main);

        /// <summary>
        /// ui panel:level
        /// </summary>
        public static readonly UIType LEVEL = new UIType("PanelLevel", ShowType.InMain);

        /// <summary>
        /// ui panel:setting
        /// </summary>
        public static readonly UIType SETTINGS = new UIType("PanelSetting", ShowType.Pop);

        /// <summary>
        /// ui panel:shop
        /// </summary>
        public static readonly UIType SHOP = new UIType("PanelShop", ShowType.Pop);

        /// <summary>
        /// ui panel:info
        /// </summary>
        public static readonly UIType INFO = new UIType("PanelInfo", ShowType.Tips);

        /// <summary>
        /// ui panel:chapter clear
        /// </summary>
        public static readonly UIType CHAPTER_CLEAR = new UIType("PanelChapterClear", ShowType.Pop);

        /// <summary>
        /// ui panel:level clear
        /// </summary>
        public static readonly UIType LEVEL_CLEAR = new UIType("PanelLevelClear", ShowType.Pop);

        /// <summary>
        /// ui panel:friend
        /// </summary>
        public static readonly UIType FRIEND = new UIType("PanelFriend", ShowType.Pop);

        /// <summary>
        /// ui panel:daily help
        /// </summary>
        public static readonly UIType DAILY_HELP = new UIType("PanelDailyHelp", ShowType.Pop);

        /// <summary>
        /// ui panel:game help
        /// </summary>
        public static readonly UIType GAME_HELP = new UIType("PanelGameHelp", ShowType.Pop);

        /// <summary>
        /// ui panel:daily clear
        /// </summary>
        public static readonly UIType DAILY_CLEAR = new UIType("PanelDailyClear", ShowType.Pop);

        /// <summary>
        /// ui panel:daily finish
        /// </summary>
        public static readonly UIType DAILY_FINISH = new UIType("PanelDailyFinish", ShowType.Pop);

        /// <summary>
        /// ui panel:daily score tips
        /// </summary>
        public static readonly UIType DAILY_SCORE_TIPS = new UIType("PanelDailyScoreTips", ShowType.InMain);

        /// <summary>
        /// ui panel:pvp win
        /// </summary>
        public static readonly UIType PVP_WIN = new UIType("PanelPvpWin", ShowType.Pop);

        /// <summary>
        /// ui panel:pvp lost
        /// </summary>
        public static readonly UIType PVP_LOST = new UIType("PanelPvpLost", ShowType.Pop);

        /// <summary>
        /// ui panel:pvp draw
        /// </summary>
        public static readonly UIType PVP_DRAW = new UIType("PanelPvpDraw", ShowType.Pop);

        /// <summary>
        /// ui panel:pvp disconnect
        /// </summary>
        public static readonly UIType PVP_RECONNECT = new UIType("PanelReconnecting", ShowType.Loading);

        /// <summary>
        /// ui panel:privacy
        /// </summary>
        public static readonly UIType PRIVACY = new UIType("PanelPrivacy", ShowType.Pop);
        
        /// <summary>
        /// ui panel:daily
        /// </summary>
        public static readonly UIType DAILY = new UIType("PanelDaily", ShowType.InMain);

        /// <summary>
        /// play:puzzle
        /// </summary>
        public static readonly UIType PUZZLE = new UIType("PanelPuzzle", ShowType.InMain);

        /// <summary>
        /// play:pvp
        /// </summary>
        public static readonly UIType PVP = new UIType("PanelPVP", ShowType.InMain);

        /// <summary>
        /// ui panel:user info
        /// </summary>
        public static readonly UIType USER_INFO = new UIType("PanelUserInfo", ShowType.Pop);

        /// <summary>
        /// ui panel:message
        /// </summary>
        public static readonly UIType MESSAGE = new UIType("PanelMessage", ShowType.Tips);

        /// <summary>
        /// ui panel:first guide
        /// </summary>
        public static readonly UIType FIRST_GUIDE = new UIType("PanelFirstGuide", ShowType.InMain);

        /// <summary>
        /// ui panel:daily reward
        /// </summary>
        public static readonly UIType DAILY_REWARD = new UIType("PanelDailyReward", ShowType.Pop);

        /// <summary>
        /// ui panel:new challenge
        /// </summary>
        public static readonly UIType NEW_CHALLENGE = new UIType("PanelNewChallenge", ShowType.Pop);

        /// <summary>
        /// ui panel:processing
        /// </summary>
        public static readonly UIType PROCESSING = new UIType("PanelProcessing", ShowType.Loading);

        /// <summary>
        /// ui panel:UniLock
        /// </summary>
        public static readonly UIType UNLOCK = new UIType("PanelUnLock", ShowType.Pop);

        /// <summary>
        /// ui panel:update
        /// </summary>
        public static readonly UIType UPDATE = new UIType("PanelUpdate", ShowType.Pop);

        /// <summary>
        /// ui panel:promotion
        /// </summary>
        public static readonly UIType PROMOTION = new UIType("PanelPromotion", ShowType.Tips);
    }
}
