using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SG;

/// <summary>
/// Loading from Resources, with an optional cache, and the object pools the loop scroll rects
/// take their cells from.
/// </summary>
public partial class ResourceManager {
    private Dictionary<string, Pool> poolDict = new Dictionary<string, Pool>();

    void Awake() {
        assetTable = new Hashtable();
    }

    /// <summary>
    /// With isCache the loaded asset is kept, and later loads of the same path return it. A cached
    /// path is returned from the cache even when isCache is false. Gives null when nothing is
    /// found.
    /// </summary>
    public T LoadResource<T>(string path, bool isCache = false) where T : Object {
        if (assetTable.ContainsKey(path)) {
            return assetTable[path] as T;
        }
        T asset = Resources.Load<T>(path);
        if (null == asset) {
            DebugConfig.DebugLog("加载资源失败：" + path);
            return null;
        }
        if (isCache) {
            assetTable[path] = asset;
        }
        return asset;
    }

    /// <summary>
    /// Makes a pool holding size inactive copies of the prefab at poolName. When the pool runs out
    /// it grows by one object (INCREMENT) or by as many as are in use (DOUBLE). A name that already
    /// has a pool keeps it.
    /// </summary>
    public void InitPool(string poolName, int size, PoolInflationType type = PoolInflationType.INCREMENT) {
        if (poolDict.ContainsKey(poolName)) {
            return;
        }
        GameObject prefab = LoadResource<GameObject>(poolName);
        if (null == prefab) {
            DebugConfig.DebugLog("对象池创建失败：" + poolName);
            return;
        }
        poolDict[poolName] = new Pool(poolName, prefab, transform, size, type);
    }

    /// <summary>
    /// Takes a free object out of the pool, active when autoActive is set. A pool that does not
    /// exist yet is made with autoCreate objects when autoCreate is above 0; otherwise the result
    /// is null.
    /// </summary>
    public GameObject GetObjectFromPool(string poolName, bool autoActive = true, int autoCreate = 0) {
        if (!poolDict.ContainsKey(poolName) && autoCreate > 0) {
            InitPool(poolName, autoCreate, PoolInflationType.INCREMENT);
        }
        if (!poolDict.ContainsKey(poolName)) {
            DebugConfig.DebugLog("对象池不存在：" + poolName);
            return null;
        }
        return poolDict[poolName].NextAvailableObject(autoActive);
    }

    /// <summary>
    /// Puts a pooled object back, inactive, under this manager. An object that belongs to no pool,
    /// or is already back, is left alone.
    /// </summary>
    public void ReturnObjectToPool(GameObject go) {
        PoolObject po = go.GetComponent<PoolObject>();
        if (null == po || !poolDict.ContainsKey(po.poolName)) {
            DebugConfig.DebugLog("不是对象池物体：" + go.name);
            return;
        }
        poolDict[po.poolName].ReturnObject(po);
    }

    /// <summary>
    /// The copies of one prefab; every copy carries a PoolObject naming this pool.
    /// </summary>
    private class Pool {
        private string poolName;
        private GameObject prefab;
        private Transform root;
        private PoolInflationType inflationType;
        private Stack<PoolObject> availableObjects = new Stack<PoolObject>();
        private int objectsInUse;

        public Pool(string poolName, GameObject prefab, Transform root, int size, PoolInflationType type) {
            this.poolName = poolName;
            this.prefab = prefab;
            this.root = root;
            this.inflationType = type;
            Populate(size);
        }

        private void Populate(int count) {
            for (int i = 0; i < count; i++) {
                GameObject go = GameObject.Instantiate<GameObject>(prefab);
                PoolObject po = go.GetComponent<PoolObject>();
                if (null == po) {
                    po = go.AddComponent<PoolObject>();
                }
                po.poolName = poolName;
                AddObject(po);
            }
        }

        private void AddObject(PoolObject po) {
            po.isPooled = true;
            po.gameObject.SetActive(false);
            po.transform.SetParent(root, false);
            availableObjects.Push(po);
        }

        public GameObject NextAvailableObject(bool autoActive) {
            if (availableObjects.Count == 0) {
                Populate(inflationType == PoolInflationType.DOUBLE ? Mathf.Max(objectsInUse, 1) : 1);
            }
            PoolObject po = availableObjects.Pop();
            po.isPooled = false;
            objectsInUse++;
            if (autoActive) {
                po.gameObject.SetActive(true);
            }
            return po.gameObject;
        }

        public void ReturnObject(PoolObject po) {
            if (po.isPooled) {
                return;
            }
            objectsInUse--;
            AddObject(po);
        }
    }
}
