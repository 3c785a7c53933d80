/// <summary>
/// Carries the coin and star counts to the level-clear panel, which is opened through its OnEnter
/// and OnExit hooks.
/// </summary>
public class LevelClearContext : BaseContext {
    public int coinCount;
    public int starCount;

    public LevelClearContext(int coinCount, int starCount) : base(
        Constants.PanelConstants.LEVEL_CLEAR, 
        "OnEnter", 
        "OnExit") {
        this.coinCount = coinCount;        
        this.starCount = starCount;
    }
}
