/*
 * Shows a player's name and icon for an id. An empty id shows "Visitor"; otherwise UnityFB fetches
 * the player info, and its callback sets the name and starts loading the icon texture.
 */
using UnityEngine;
using UnityEngine.UI;
public class Figure : MonoBehaviour {

    public Text textName;
    public Image imageIcon;
    string _fbid;

    public void setplayerData(string fbid)
    {
        _fbid = fbid;

        initView();
    }
    private void initView()
    {
        if (string.IsNullOrEmpty(_fbid))
        {
            textName.text = "Visitor";
        }
        else
        {
            UnityFB.getPlayerInfo(_fbid, getUserInfoFBCallBack);
        }


    }

    public void getUserInfoFBCallBack(FBUserInfo fBUserInfo)
    {
        GameBase.Instance.loadTexture(fBUserInfo.headUrl,sucessLoadHead,failloadHead);
        textName.text = fBUserInfo.name;
    }

    public void sucessLoadHead(Texture2D tex)
    {
        // The sprite covers the whole texture, with its pivot at the bottom-left corner.
        imageIcon.sprite =  Sprite.Create(tex, new Rect(0, 0,tex.width, tex.height), new Vector2(0, 0));
        DebugConfig.DebugLog("finish bingding");
    }

    public void failloadHead(string error)
    {
        DebugConfig.DebugLog("error:"+error);
    }


}
