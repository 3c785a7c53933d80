using System;
using UnityEngine;

/// <summary>
/// Local copies of the server data. The paths are relative to persistentDataPath (see AssetUtil).
/// </summary>
public class LocalDataManager
{
    /// <summary>
    /// The word data downloaded for the server config's version.
    /// </summary>
    public static string WordsPath = "GameData/words.json";

    /// <summary>
    /// The last server config reply, read at the next start.
    /// </summary>
    public static string ServerConfigPath = "GameData/serverConfig.json";

    private static LocalDataManager _instance;

    /// <summary>
    /// True while the word data bundled in Resources is the current one; false once WordsPath holds
    /// the version the server config names.
    /// </summary>
    public bool validEmbedWord = true;

    public static LocalDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalDataManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Chooses the word data for the config's version: the bundled words when the versions match,
    /// else the copy in WordsPath, downloaded when it is missing or older. A failed download keeps
    /// the bundled words. The callback runs once the choice is made.
    /// </summary>
    public void checkWordData(Action callback)
    {
        string version = GameServerConfigInfoManager.Instance.serverInfo.version;
        TextAsset embedText = ResourceManager.Instance.LoadResource<TextAsset>("GameData/words", false);
        if (string.IsNullOrEmpty(version) || version == getVersion(embedText.text))
        {
            validEmbedWord = true;
            callback();
            return;
        }

        if (version == getVersion(AssetUtil.ReadTextFromPersistent(WordsPath)))
        {
            validEmbedWord = false;
            callback();
            return;
        }

        GameBase.Instance.request(URLConfig.GetWordJoyDataUrl(version), null,
            response =>
            {
                AssetUtil.SaveTextToPersistent(WordsPath, response);
                validEmbedWord = false;
                callback();
            },
            response =>
            {
                validEmbedWord = true;
                callback();
            }, true, "GET");
    }

    private string getVersion(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        // A broken copy counts as missing, so it is downloaded again.
        try
        {
            return JsonUtility.FromJson<WordJoyDataModel>(json).version;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
