/*
 * Serializable friend record whose picture wraps icon data with height, width, silhouette flag and
 * URL.
 */
using System;

[Serializable]
public class FriendsInfo
{
    public FriendPicture picture;

    public String name;

    public String id;

    public String uid;
}

[Serializable]
public class FriendIcon
{
    public int height;
    public int width;
    public Boolean is_silhouette;
    public String url;
}

[Serializable]
public class FriendPicture
{
    public FriendIcon data;
}
