using UnityEngine;
/// <summary>
/// No explicit values, so inserting a member renumbers the ones after it.
/// </summary>
public enum FirstGuideType
{
    FreeCoinTips,    //免费金币引导
    LoginTips,       //登录获取金币引导
    NoADSTips,       //礼包提示引导,
    ButtonClickTips  //商城界面点击提示
}
/// <summary>
/// 面版的接口
/// </summary>
public interface IPanel
{
    void OnEnter(BaseContext context);
    void OnExit(BaseContext context);
    void OnPause(BaseContext context);
    /// <summary>
    /// Callers that omit isReenter pass false.
    /// </summary>
    void OnResume(BaseContext context, bool isReenter = false);
    void DestroySelf();
}
/// <summary>
/// 进入的过渡
/// </summary>
public interface ITransitionIn
{
    void OnTransitionInBegan();
    void OnTransitionInEnded();
}
/// <summary>
/// 淡出的过渡
/// </summary>
public interface ITransitionOut
{
    void OnTransitionOutBegan();
    void OnTransitionOutEnded();
}
public enum ShareType
{
    /// <summary>
    /// Explicit values keep each share kind's number fixed if members are reordered.
    /// </summary>
    Share_LevelClear = 0,  //关卡完成
    Share_ChapterClear = 1,  //章节完成
    Share_DC_LevelClear=2, //DC连通关卡
    Share_DC_AllClear=3, //DC通关
    Share_Wordjoy=4, //wordjoy原始的分享
}
