/*
 * Helpers that find a descendant transform by name depth-first, read a component from it, and
 * parse an HTML color string with an optional alpha.
 */
using UnityEngine;

public static class UITools
{
    /// <summary>
    /// 递归查找子节点
    /// </summary>
    public static Transform GetTransform(Transform parent, string name)
    {
        // Checks direct children first, then each child's subtree in turn; returns null when
        // nothing matches.
        Transform result = parent.Find(name);
        if (result == null)
        {
            foreach (Transform child in parent)
            {
                result = GetTransform(child, name);
                if (result != null)
                {
                    return result;
                }
            }
        }
        return result;
    }

    public static T GetUIType<T>(Transform parent, string name)
    {
        return GetTransform(parent, name).GetComponent<T>();
    }

    public static Color GetColorFromStr(string str, float a = 1f)
    {
        Color color;
        ColorUtility.TryParseHtmlString(str, out color);
        // An alpha of 1 keeps the parsed alpha.
        if (a != 1f)
        {
            color.a = a;
        }
        return color;
    }
}
