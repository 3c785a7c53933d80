/*
 * Keeps the list of registered UIType values and a cache of one GameObject per type. The object is
 * loaded through ResourceManager from "Panel/" plus the type's Path the first time it is
 * requested, and later requests return the cached one. Every lookup checks the list first, so
 * after Unregister, Get returns null even if an object is still cached. DestoryPanel removes the
 * cache entry, so the next request loads a new object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面注册类
/// </summary>
public class PanelRegistry
{
    private static PanelRegistry _instance;

    private List<UIType> list = new List<UIType>();

    //提供一个直接获取item对象的方法
    Dictionary<UIType, GameObject> dictionary = new Dictionary<UIType, GameObject>();

    public static PanelRegistry Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PanelRegistry();
            }
            return _instance;
        }
    }

    public PanelRegistry()
    {
    }

    public void Register(UIType viewType)
    {
        // Duplicates are ignored and null is never added.
        if (Contains(viewType)) { return; }
        if (null != viewType)
        {
            list.Add(viewType);
        }
    }

    public void Unregister(UIType viewType)
    {
        if (Contains(viewType))
        {
            list.Remove(viewType);
        }
    }

    /// <summary>
    /// 是否包含该Item
    /// </summary>
    public bool Contains(UIType viewType)
    {
        // A linear search that uses UIType's equality.
        return list.Contains(viewType);
    }

    /// <summary>
    /// 获取界面游戏对象
    /// </summary>
    public bool TryGet(UIType viewType, out GameObject gameObject)
    {
        if (Contains(viewType))
        {
            // 缓存已经存在这个游戏对象
            if (dictionary.ContainsKey(viewType))
            {
                gameObject = dictionary[viewType];
            }
            else
            {
                // Whatever GetObject returns, null included, is cached, and true is returned for
                // any registered type.
                gameObject = ResourceManager.Instance.GetObject("Panel/" + viewType.Path, false);
                dictionary[viewType] = gameObject;
            }
            return true;
        }
        gameObject = null;
        return false;
    }

    public GameObject Get(UIType viewType)
    {
        GameObject go = null;
        if (Contains(viewType))
        {
            if (dictionary.ContainsKey(viewType))
            {
                go = dictionary[viewType];
            }
            else
            {
                go = ResourceManager.Instance.GetObject("Panel/" + viewType.Path, false);
                dictionary[viewType] = go;
            }
        }
        return go;
    }

    /// <summary>
    /// 销毁指定界面
    /// </summary>
    public void DestoryPanel(UIType uIType, float time = 0.5f)
    {
        if (dictionary.ContainsKey(uIType))
        {
            // The object is destroyed after a delay of time seconds, but the entry is removed at
            // once, so a Get during the delay loads a second instance.
            GameObject.Destroy(dictionary[uIType], time);
            dictionary[uIType] = null;
            dictionary.Remove(uIType);
        }
        // Runs even when no cached object existed for the type.
        Resources.UnloadUnusedAssets();
    }
}
