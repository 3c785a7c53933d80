using UnityEngine;

/// <summary>
/// A Facebook user's profile: id, name and the URL of the profile picture.
/// </summary>
public class FBUserInfo
{
    public string id;
    public string name;
    public string headUrl;
    public Texture2D headTexture;
}
