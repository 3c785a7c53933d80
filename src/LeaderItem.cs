using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row in the leaderboard: rank, name and star total for a player.
/// </summary>
public class LeaderItem : MonoBehaviour {

    /// <summary>
    /// this item's text
    /// </summary>
    public Text textUserName, textId, textStars;
    /// <summary>
    /// this item's head icon
    /// </summary>
    public Image imageIcon;

    /// <summary>
    /// load leader info
    /// </summary>
    /// <param name="leader"></param>
    public void SetupData(LeaderInfo leader, int rankingId) {
        //normal user
        if (!string.IsNullOrEmpty(leader.fbid)) {
            // Only players whose fbid matches a loaded friend get a real name and picture;
            // everyone else shows "User " plus their id.
            int idx = IsFriend(leader.fbid);
            //if this normal user is friend
            if (idx >= 0) {
                // idx indexes the same FbFriends.data array that IsFriend searched.
                GameBase.Instance.loadTexture(FriendManager.Instance.FbFriends.data[idx].picture.data.url, sucessLoadHead, failloadHead);
                //set name
                textUserName.text = FriendManager.Instance.FbFriends.data[idx].name;
            } else {
                textUserName.text = "User " + leader.id;
            }
        } else {
            textUserName.text = "User " + leader.id;
        }

        //set ranking
        textId.text = (rankingId + 1).ToString();
        //set star
        textStars.text = leader.star.ToString();
    }

    /// <summary>  
    ///  sucess get head  
    /// </summary>  
    /// <param name="icon">  
    ///  text  
    /// </param>  
    void sucessLoadHead(Texture2D icon) {
        // Sprite covers the whole texture with a bottom-left pivot.
        imageIcon.sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0, 0));
    }

    /// <summary> 
    ///  fail get head  
    /// </summary>  
    /// <param name="result">  
    ///  error  
    /// </param>  
    void failloadHead(string result) {
        DebugConfig.DebugLog("load fail" + result);
    }

    /// <summary>
    /// judge is a facebook friend
    /// </summary>
    /// <param name="fbId"></param>
    /// <returns></returns>
    public int IsFriend(string fbId) {
        // Returns -1 when the friend list has not been loaded yet, so nobody counts as a friend.
        if (FriendManager.Instance.FbFriends != null) {
            FriendsInfo[] friends = FriendManager.Instance.FbFriends.data;
            for (int i = 0; i < friends.Length; i++) {
                if (friends[i].id == fbId) {
                    return i;
                }
            }
        }
        // -1 means not found; callers test idx >= 0.
        return -1;
    }
}
