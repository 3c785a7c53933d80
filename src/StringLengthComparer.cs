using System.Collections.Generic;

/// <summary>
/// Orders strings by length, shortest first. Null counts as shorter than any string, so the empty
/// cells of a layout row sort before its words.
/// </summary>
public class StringLengthComparer : IComparer<string>
{
    public int Compare(string x, string y)
    {
        if (x == null)
        {
            return y == null ? 0 : -1;
        }
        if (y == null)
        {
            return 1;
        }
        return x.Length - y.Length;
    }
}
