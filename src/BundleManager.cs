/*
 * Loads a prefab from a bundle file for that one asset in StreamingAssets and returns a live
 * instance, or null when the file cannot be loaded.
 */
using UnityEngine;
using System.IO;
using System;

public class BundleManager : MonoBehaviour {
    private static BundleManager instance;

    public static BundleManager Instance
    {
        get
        {
            if (null == instance)
            {
                // The manager is created on first access as a new GameObject, so it needs no scene
                // setup.
                instance = new GameObject("BundleManager").AddComponent<BundleManager>();
            }
            return instance;
        }
    }

    public GameObject LoadAsset(string path)
    {
        // The file name is the lower-cased path plus ".assetbundle", while the asset inside is
        // looked up by the path as given.
        AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, path.ToLower() + ".assetbundle"));
        if(bundle == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            return null;
        }

        GameObject asset = Instantiate(bundle.LoadAsset<GameObject>(path));
        // Unload(false) frees the bundle but keeps the loaded asset, so the same bundle can be
        // loaded again on the next call.
        bundle.Unload(false);
        return asset;
    }

    public GameObject GetObject(string path)
    {
        return LoadAsset(path);
    }

	
}
