/*
 * A serializable player record whose properties array holds per-mark StarInfo entries; getStar and
 * setStar find an entry by mark and pass the per-name count on to StarInfo.
 */
using System;

[Serializable]
public class UserInfo {
    public int level = 1;
    public int coin;
    public int star;
    public string uid;
    public string fbid;
    public string wcid;
    public string dvid;
    public bool noads;
    public int alive_days;
    public int alive_coin;
    public StarInfo[] properties;

    public UserInfo() 
    {
    }

    /// <summary>
    /// Returns the first entry whose mark matches, and 0 when no entry does.
    /// </summary>
    public int getStar(string mark, string name)
    {
        for (int i = 0; i < properties.Length; i++) {
            if (properties[i].mark == mark) {
                return properties[i].getStar(name);
            }
        }
        return 0;
    }

    public void setStar(string mark, string name, int count)
    {
        StarInfo property = null;
        // There is no break, so the last entry with a matching mark is the one updated.
        for (int i = 0; i < properties.Length; i++) {
            if (properties[i].mark == mark) {
                property = properties[i];
            }
        }
        // A missing mark gets a new entry placed at index 0, ahead of the old entries, and setStar
        // is then applied to it as well.
        if (property == null) {
            property = new StarInfo(mark, name, count);
            StarInfo[] newData = new StarInfo[] { property };
            StarInfo[] oldData = properties;
            properties = new StarInfo[oldData.Length + 1];
            newData.CopyTo(properties, 0);
            oldData.CopyTo(properties, 1);
        }
        property.setStar(name, count);
    }
}
