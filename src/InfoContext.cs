/// <summary>
/// Carries the info panel's message; PanelInfo matches that text against the two constants to
/// choose what confirming does.
/// </summary>
public class InfoContext : BaseContext {
    public const string QUIT_GAME = "Do you really want to quit?";
    public const string QUIT_PVP = "Do you really want to end the game?";

    public string context;

    public InfoContext(string context) : base(
        Constants.PanelConstants.INFO,
        "OnEnter",
        "OnExit") {
        this.context = context;
    }
}
