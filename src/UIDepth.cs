/*
 * Applies a sorting order at start. In UI mode it goes to this object's Canvas, which is added if
 * missing, with override sorting on. Otherwise it goes to every renderer on this object and its
 * children.
 */
using UnityEngine;

/// <summary>
/// 设置界面或渲染器的层级
/// </summary>
public class UIDepth : MonoBehaviour
{
    public int order;
    public bool isUI = true;

    void Start()
    {
        if (isUI)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else
        {
            Renderer[] renders = GetComponentsInChildren<Renderer>();
            foreach (Renderer render in renders)
            {
                render.sortingOrder = order;
            }
        }
    }
}
