/*
 * Lazily creates a single ResourceManager on a new object named ResourcesManager, kept across
 * scene loads. GetObject loads a prefab through LoadResource, passing isCache on, and returns a
 * fresh instance. If loading yields nothing, it logs the path and returns null.
 */
using System.Collections;
using UnityEngine;

public partial class ResourceManager : MonoBehaviour {
    private Hashtable assetTable;
    public GameObject GetObject(string path, bool isCache = false) {
        GameObject prefab = LoadResource<GameObject>(path, isCache);
        GameObject obj = null == prefab ? null : GameObject.Instantiate<GameObject>(prefab);
        if (null == obj) {
            DebugConfig.DebugLog("获取物体失败：" + path);
        }
        return obj;
    }
    private static ResourceManager _instance;
    public static ResourceManager Instance {
        get {
            if (null == _instance) {
                _instance = new GameObject("ResourcesManager").AddComponent<ResourceManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }
}
