/*
 * Reads, checks, overwrites and appends text files addressed relative to Unity's persistent data
 * directory, creating parent folders before any write.
 */
using System.IO;
using UnityEngine;

public class AssetUtil
{
    public AssetUtil()
    {
    }

    /// <summary>
    ///从Persistent读取文本
    /// </summary>
    public static string ReadTextFromPersistent(string path)
    {
        string fileName = Path.Combine(Application.persistentDataPath, path);

        // A missing file yields null rather than an exception, so callers must null-check the
        // result.
        if (File.Exists(fileName) == false)
        {
            return null;
        }

        FileStream fileStream = new FileStream(fileName, FileMode.Open);
        StreamReader reader = new StreamReader(fileStream);
        string txt = reader.ReadToEnd();

        if (reader != null)
        {
            reader.Close();
        }
        if (fileStream != null)
        {
            fileStream.Close();
        }

        return txt;
    }

    public static bool FileExistAtPersistent(string filePath)
    {
        string fileName = Path.Combine(Application.persistentDataPath, filePath);
        return File.Exists(fileName);
    }

    public static void SaveTextToPersistent(string filePath, string txt)
    {
        string fileName = Path.Combine(Application.persistentDataPath, filePath);

        // File.WriteAllText does not create folders, so any missing parent directory is created
        // first, and CreateDirectory builds the whole chain.
        string dir = Path.GetDirectoryName(fileName);
        if (Directory.Exists(dir) == false)
        {
            Directory.CreateDirectory(dir);
        }

        File.WriteAllText(fileName, txt);
    }

    public static void AppendTextToPersistent(string filePath, string txt)
    {
        string fileName = Path.Combine(Application.persistentDataPath, filePath);

        string dir = Path.GetDirectoryName(fileName);
        if (Directory.Exists(dir) == false)
        {
            Directory.CreateDirectory(dir);
        }

        // Creates the file if it is absent; otherwise adds txt at the end with no separator.
        File.AppendAllText(fileName, txt);
    }


    public static void test()
    {
        // Path.Combine returns its second argument unchanged when that argument is rooted, so this
        // write goes to the absolute path, not under persistentDataPath.
        AppendTextToPersistent("/sdcard/wordjy/debuglog/log.txt", "a\n");
    }

}
