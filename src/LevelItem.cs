/*
 * Renders one level-select entry: the level's name, the stars the user earned on it (at most
 * three) and a title gradient whose colours depend on whether the user's level is below this
 * level's index. A click dispatches a "playLevel" event carrying the level data LevelHelper builds
 * from the stored model.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour {

    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Image[] starsImage;
    public LevelModel levelData { get; protected set; }

    private void Awake()
    {
        // Needs a Button on the same GameObject; the listener is removed again in OnDestroy.
        GetComponent<Button>().onClick.AddListener(OnItemClick);
    }

    private void OnDestroy()
    {
        GetComponent<Button>().onClick.RemoveListener(OnItemClick);
    }
	
    public void InitItemData(LevelModel data)
    {
        RefreshItemData(data);
    }

    public void RefreshItemData(LevelModel data)
    {
        var topColor = Color.white;
        var bottomColor = Color.white;
        levelData = data;
        // All stars are hidden first so an item refreshed with other data keeps no stars from
        // before.
        for (int i = 0; i < starsImage.Length; i++)
        {
            starsImage[i].gameObject.SetActive(false);
        }

        int stars = UserInfoManager.Instance.userInfo.getStar(StarInfo.LEVEL, data.index.ToString());
        if (stars > 0)
        {
            // Clamped to three, so starsImage needs at least as many entries as stars shown.
            if (stars > 3)
            {
                stars = 3;
            }
            for (int i = 0; i < stars; i++)
            {
                starsImage[i].gameObject.SetActive(true);
            }
        }
        if (UserInfoManager.Instance.userInfo.level < data.index)
        {
            ColorUtility.TryParseHtmlString("#EDB693", out topColor);
            ColorUtility.TryParseHtmlString("#E8936A", out bottomColor);
            titleText.GetComponent<Gradient>().topColor = topColor;
            titleText.GetComponent<Gradient>().bottomColor = bottomColor;
            titleText.color = Color.white;

        }
        else
        {
            ColorUtility.TryParseHtmlString("#B46428", out topColor);
            ColorUtility.TryParseHtmlString("#87240A", out bottomColor);
            titleText.GetComponent<Gradient>().topColor = topColor;
            titleText.GetComponent<Gradient>().bottomColor = bottomColor;
            titleText.color = Color.white;
        }
        titleText.text = data.name;
    }

    public void OnItemClick()
    {
        Global.eventDispatcher.dispatchEvent(new Event("playLevel", LevelHelper.GetLevelData(levelData)));
    }
}
