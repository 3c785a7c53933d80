/// <summary>
/// Base of every panel context: names the panel to open and carries its data. The enter and exit
/// names are kept as given; the panel manager calls OnEnter and OnExit directly.
/// </summary>
public class BaseContext
{
    public UIType ViewType { get; private set; }

    public string EnterName { get; private set; }

    public string ExitName { get; private set; }

    public BaseContext(UIType viewType, string enterName, string exitName)
    {
        ViewType = viewType;
        EnterName = enterName;
        ExitName = exitName;
    }

    /// <summary>
    /// Contexts match by panel type, so a new context finds the one already on the stack.
    /// </summary>
    public bool IsSame(BaseContext other)
    {
        return ViewType.Equals(other.ViewType);
    }
}
