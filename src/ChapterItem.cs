/*
 * Drives one chapter row in the level list: a header with the chapter name and its star total, and
 * a list of levels that expands below it. RefreshData binds a ChapterModel and restores its saved
 * open state at once through SetItemOpen, while clicks are animated. OnClickChapter refills the
 * scroll view at this chapter and opens the matching row through OnItemClick, which first closes
 * every other open chapter; OnListClick collapses the row. Height changes run through a TweenValue
 * whose values are written into the LayoutElement, so the surrounding layout follows. The row's
 * isOpen and its ChapterModel's isOpen are set together, so the open state outlives the row
 * object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ChapterItem : MonoBehaviour {

    public Button buttonItem;
    public Button buttonList;

    public Text TextChapter;
    public Text TextStars;

    public Image imageStar;
    public Slider sliderStars;
    public Transform context;
    public Transform imageBG;
    public Transform imagePaper;

    public GameObject LevelItem;
    public GameObject LevelList;

    /// <summary>
    /// Collapsed height. In SetHeight it falls below the 148 cut-off, so collapsing takes the
    /// reverse-tween branch.
    /// </summary>
    public float normalHeight = 134;
    public float openHeight = 590;

    /// <summary>
    /// Last target height after clamping to 1200.
    /// </summary>
    public float height;
    /// <summary>
    /// Filled in Awake with every TweenMove under LevelList, inactive ones included; only those in
    /// group "Chapter" are played or reversed.
    /// </summary>
    public TweenAnimation[] tween;
    TweenValue tweenHeight;

    public LayoutElement element;
    /// <summary>
    /// Mirrors chapter.isOpen; every open and close path sets both.
    /// </summary>
    public bool isOpen;
    [HideInInspector]
    public ChapterModel chapter;

    private int index;

    private void Awake()
    {
        buttonItem.onClick.AddListener(OnClickChapter);
        buttonList.onClick.AddListener(OnListClick);
        tween = LevelList.transform.GetComponentsInChildren<TweenMove>(true);
        tweenHeight = transform.GetComponent<TweenValue>();
        // Rows start collapsed; RefreshData may reopen one at once if its chapter was saved as
        // open.
        LevelItem.SetActive(true);
        LevelList.SetActive(false);
        isOpen = false;
    }

    /// <summary>
    /// Binds the row to the chapter at the given index of the global chapter array.
    /// </summary>
    private void ScrollCellIndex(int index) {
        WordJoyDataModel model = GameDataManager.Instance.wordJoyDataModel;
        RefreshData(model.chapters[index]);
    }

    private void OnDestroy()
    {
        // Destroying the row also clears its chapter's isOpen flag and schedules its level items
        // for removal.
        SetItemOpen(false);
        buttonItem.onClick.RemoveListener(OnClickChapter);
        buttonList.onClick.RemoveListener(OnListClick);
        // Drops every child image's sprite reference before asking Unity to unload assets that
        // nothing references any more.
        Image[] ImageArray = transform.GetComponentsInChildren<Image>();
        for (int i = 0; i < ImageArray.Length; i++)
        {
            ImageArray[i].sprite = null;
            ImageArray[i] = null;
        }
        Resources.UnloadUnusedAssets();
    }

    private void CloseOther()
    {
        // Collapses every sibling row whose chapter is open, this one included. The second loop
        // then clears the flag on every chapter model, including chapters that have no row at the
        // moment.
        ChapterItem[] chapterItems = transform.parent.GetComponentsInChildren<ChapterItem>();
        for (int i = 0; i < chapterItems.Length; i++)
        {
           if(chapterItems[i].chapter.isOpen)
            {
                chapterItems[i].OnListClick();
            }
        }

        ChapterModel[] ChapterArray = GameDataManager.Instance.wordJoyDataModel.chapters;
        for (int j = 0; j < ChapterArray.Length; j++)
        {
            if (ChapterArray[j].isOpen)
            {
                ChapterArray[j].isOpen = false;
            }
        }

    }

    public void  OnListClick() {

        // Level items are destroyed after 0.2 s, the same delay SetHeight waits before hiding
        // LevelList, so they stay visible while the row shrinks.
        DestoryLevelItem();

        for (int i = 0; i < tween.Length; i++)
        {
            if (tween[i].group == "Chapter") {
                tween[i].Reverse();
            }
        }
        // normalHeight 134 is at most 148, so SetHeight reverses the height tween rather than
        // playing it.
        StartCoroutine(SetHeight(normalHeight));
        isOpen = false;
        chapter.isOpen = false;
    }

    public void OnClickChapter() {
        WordJoyDataModel model = GameDataManager.Instance.wordJoyDataModel;
        // RefillCells can rebuild the rows, so after the refill the code looks up the row now
        // showing this chapter's id and opens that row, not necessarily this component.
        int index = System.Array.IndexOf(GameDataManager.Instance.wordJoyDataModel.chapters, chapter);
        PanelLevel.Instance.scrollRect.RefillCells(index);
        ChapterItem[] chapterItems = PanelLevel.Instance.scrollRect.GetComponentsInChildren<ChapterItem>();
        for (int i = 0; i < chapterItems.Length; i++)
        {
            if (chapterItems[i].chapter.chapterid == model.chapters[index].chapterid) {
                chapterItems[i].OnItemClick();
            }
        }
    }

    public void OnItemClick() {

        // Closing the others first keeps a single chapter open; their models are cleared before
        // this one's flag is set at the end.
        CloseOther();
        LevelList.gameObject.SetActive(true);
        InitLevelItem();

        for (int i = 0; i < tween.Length; i++)
        {
            if (tween[i].group == "Chapter")
            {
                tween[i].Play();
            }
        }
        // Open height is a base of 200 plus each level item's height; for example, five items 80
        // high give 200 + 400 = 600.
        openHeight = 200;
        LevelItem[] levelitems = transform.GetComponentsInChildren<LevelItem>();
        for (int i = 0; i < levelitems.Length; i++)
        {
            openHeight += levelitems[i].GetComponent<RectTransform>().sizeDelta.y;
        }


        StartCoroutine(SetHeight(openHeight));
        isOpen = true;
        chapter.isOpen = true;
    }

    private IEnumerator SetHeight(float h) {
        // Heights above 1200 are clamped, so a very long chapter is capped at 1200.
        if (h > 1200) {
            h = 1200;
        }

        height = h;
        // For example, 600 sets the background to 620 and the paper to 570, then tweens the row to
        // 600.
        if (height > 148)
        {
            imageBG.GetComponent<RectTransform>().sizeDelta = new Vector2(imageBG.GetComponent<RectTransform>().sizeDelta.x, height + 20);
            imagePaper.GetComponent<RectTransform>().sizeDelta = new Vector2(imagePaper.GetComponent<RectTransform>().sizeDelta.x, height - 30);

            tweenHeight.endPos = height;
            tweenHeight.Play();
            tweenHeight.info.AddOnChangedCallback(OnValueChange);
        }
        else {
            // Collapse branch: the tween runs back, and LevelList is hidden after 0.2 s, matching
            // the delayed destroy in DestoryLevelItem.
            tweenHeight.Reverse();
            tweenHeight.info.AddOnChangedCallback(OnValueChange);
            yield return new WaitForSeconds(0.2f);
            LevelList.SetActive(false);
        }

       
    }

    private void OnValueChange(float[] obj) {
        // Only the first tweened value is used; it becomes the row's preferred height, which the
        // vertical scroll rect reads when it sizes rows.
        element.preferredHeight = obj[0];
    }

    public void InitLevelItem() {

        // Any existing items are destroyed first, then one LevelItem is created per level in the
        // chapter, in array order.
        LevelItem[] levelItems = transform.GetComponentsInChildren<LevelItem>();
        for (int i = 0; i < levelItems.Length; i++)
        {
            Destroy(levelItems[i].gameObject);
        }

        for (int i = 0; i < chapter.levels.Length; i++)
        {
            GameObject obj = ResourceManager.Instance.GetObject("Item/LevelItem", true);
            // worldPositionStays false keeps the prefab's local layout values under the context
            // transform.
            obj.transform.SetParent(context, false);
            obj.GetComponent<LevelItem>().InitItemData(chapter.levels[i]);
        }


    }

    public void DestoryLevelItem()
    {
        LevelItem[] levelItems = transform.GetComponentsInChildren<LevelItem>();
        for (int i = 0; i < levelItems.Length; i++)
        {
            // The 0.2 s delay lets the collapse animation finish before the items vanish.
            Destroy(levelItems[i].gameObject, 0.2f);
        }
    }

    public void RefreshData(ChapterModel chapter = null) {
        // The open state is reapplied only when a different, non-null chapter is bound; calling
        // with null or the same chapter just redraws the text and colours.
        if(chapter != null && this.chapter != chapter) {

            this.chapter = chapter;
            SetItemOpen(chapter.isOpen);
        }
      
        Color text_color = Color.white;
        Color text_color_second = Color.white;
        Color stars_color_top = TextStars.GetComponent<Gradient>().topColor;
        Color stars_color_bottom = TextStars.GetComponent<Gradient>().bottomColor;
        // A chapter counts as locked while the player's level is below the index of its first
        // level; locked rows get one pair of gradient colours and 0.5 alpha on the stars, unlocked
        // rows another pair and 0.8.
        if (UserInfoManager.Instance.userInfo.level < this.chapter.levels[0].index)
        {
            ColorUtility.TryParseHtmlString("#EDB693", out text_color);
            ColorUtility.TryParseHtmlString("#E8936A", out text_color_second);
            stars_color_top.a = 0.5f;
            stars_color_bottom.a = 0.5f;
            imageStar.color = new Color(1.0f, 1.0f, 1.0f,0.5f);
        }
        else {
            ColorUtility.TryParseHtmlString("#FAF5E5", out text_color);
            ColorUtility.TryParseHtmlString("#FADFC2", out text_color_second);
            stars_color_top.a = 0.8f;
            stars_color_bottom.a = 0.8f;
            imageStar.color =Color.white;
        }

        // Each level can give up to three stars; for example, 10 levels give 30, and 18 earned
        // stars show "18/30" with the slider at 0.6.
        int max_star = this.chapter.levels.Length * 3;

        int star_all = 0;
        for (int i = 0; i < this.chapter.levels.Length; i++)
        {
            star_all += UserInfoManager.Instance.userInfo.getStar(StarInfo.LEVEL, this.chapter.levels[i].index.ToString());
        }

        TextStars.text = star_all + "/" + max_star;
        sliderStars.value = (float)star_all / (float)max_star;

        TextChapter.text = this.chapter.chapter;
        TextChapter.GetComponent<Gradient>().topColor = text_color;
        TextChapter.GetComponent<Gradient>().bottomColor = text_color_second;

        TextStars.GetComponent<Gradient>().topColor = stars_color_top;
        TextStars.GetComponent<Gradient>().bottomColor = stars_color_bottom;
    }

    private void SetItemOpen(bool isOpen) {

        // Applies the state at once without tweens, by setting sizes and preferred height
        // directly; it uses the same 200-plus-item-heights formula as OnItemClick but without the
        // 1200 clamp.
        if (isOpen)
        {
            LevelList.gameObject.SetActive(true);
            InitLevelItem();
            openHeight = 200;
            LevelItem[] levelitems = transform.GetComponentsInChildren<LevelItem>();
            for (int i = 0; i < levelitems.Length; i++)
            {
                openHeight += levelitems[i].GetComponent<RectTransform>().sizeDelta.y;
            }
            imageBG.GetComponent<RectTransform>().sizeDelta = new Vector2(imageBG.GetComponent<RectTransform>().sizeDelta.x, openHeight + 20);
            imagePaper.GetComponent<RectTransform>().sizeDelta = new Vector2(imagePaper.GetComponent<RectTransform>().sizeDelta.x, openHeight - 30);
            element.preferredHeight = openHeight;
            this.isOpen = true;
            chapter.isOpen = true;
        }
        else {
            DestoryLevelItem();
            LevelList.SetActive(false);
            element.preferredHeight = normalHeight;
            this.isOpen = false;
            chapter.isOpen = false;
        }

    }

}
