/*
 * Opens the chapter list, whose rows are ChapterItem cells in a looping vertical scroll view.
 * Initialize stores the panel in a static Instance, which ChapterItem uses to refill the list. On
 * entry, the list is sized to the chapter count, scrolled to the chapter that holds the current
 * level, and that chapter's row is opened.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LevelContext : BaseContext
{
    public LevelContext() : base(Constants.PanelConstants.LEVEL, "OnEnter", "OnExit")
    {
    }
}

public class PanelLevel : AnimateInOutPanel
{
    public static PanelLevel Instance;

    public LoopVerticalScrollRect scrollRect;

    protected override void Initialize()
    {
        // Assigned before base.Initialize, so PanelLevel.Instance is available from then on.
        Instance = this;
        base.Initialize();
    }


    public override void OnEnter(BaseContext context)
    {
        transform.SetParent(PanelHome.Instance.levelDailyParent, false);
        // Shown before the refill: a closed panel is inactive, and its rows are looked up and
        // expanded below.
        SetActive(true);

        WordJoyDataModel model = GameDataManager.Instance.wordJoyDataModel;
        // One cell per chapter in the global data model.
        scrollRect.totalCount = model.chapters.Length;

        LevelModel levelmodel = GameDataManager.Instance.GetLevelByIndex(LevelManager.Instance.Controller.CurrLevelData.index);
        ChapterModel chap = GameDataManager.Instance.GetChapterById(levelmodel.chapter_id);
        // Finds the array position of the current level's chapter, refills the list there, then
        // opens the row whose chapter id matches.
        int index = System.Array.IndexOf(GameDataManager.Instance.wordJoyDataModel.chapters, chap);
        scrollRect.RefillCells(index);
        ChapterItem[] chapterItems = scrollRect.GetComponentsInChildren<ChapterItem>();
        for (int i = 0; i < chapterItems.Length; i++)
        {
            if (chapterItems[i].chapter.chapterid == model.chapters[index].chapterid)
            {
                chapterItems[i].OnItemClick();
            }
        }
        base.OnEnter(context);

     

    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
       
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

}
