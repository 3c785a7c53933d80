/// <summary>
/// Key of a panel: Path names its prefab under Resources/Panel and showType picks the layer it is
/// shown in. Two types with the same path and layer are equal, so they find the same registered
/// panel.
/// </summary>
public class UIType
{
    public string Path { get; private set; }

    public ShowType showType { get; private set; }

    public UIType(string path, ShowType showType)
    {
        Path = path;
        this.showType = showType;
    }

    public override bool Equals(object obj)
    {
        UIType other = obj as UIType;
        if (other == null)
        {
            return false;
        }
        return Path == other.Path && showType == other.showType;
    }

    public override int GetHashCode()
    {
        return (Path == null ? 0 : Path.GetHashCode()) * 31 + (int)showType;
    }
}
