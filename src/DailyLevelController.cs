/*
 * Runs a daily-challenge level on top of the shared LevelController. InitLevel merges the level's
 * answers with its bonus answers, drops those shorter than the configured minimum for the current
 * challenge index, builds letters and frames, resets the score slider and pushes a score tips
 * panel. Validate and ShowHint both add configured per-length word scores to that slider, and
 * whichever call first moves it to finished starts LevelClear. Found or hinted frames are
 * activated and passed to RefreshFrame, which re-lays out only the frames handled so far using
 * dailyAnswers and activeFrames; ClearLevel empties both. isShowTips ties the tips panel to the
 * first success, which pops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyLevelController : LevelController
{
    /// <summary>
    /// Set in InitLevel; Validate, ShowHint and LevelClear index its per-challenge arrays, so
    /// InitLevel must run before any of them.
    /// </summary>
    DCConfigModel dcConfigModel;

    /// <summary>
    /// True while the tips panel pushed by InitLevel is on the stack; the first new correct word or
    /// paid hint pops it and clears the flag, so that panel is popped at most once.
    /// </summary>
    public bool isShowTips = false;

    /// <summary>
    /// Holds the value read from PlayerPrefs under firstPlayKey; 0 means the help panel has not
    /// been shown yet.
    /// </summary>
    private int isFirstPlay = 0;//是否第一次玩离线模式
    private string firstPlayKey = "isFirstPlay";

    /// <summary>
    /// Frames handled so far, without duplicates; RefreshFrame lays out and positions only these.
    /// </summary>
    List<WordFrame> activeFrames = new List<WordFrame>();

    /// <summary>
    /// Words of the frames in activeFrames, without duplicates; they are fed to GetLayoutArray so
    /// the board layout is computed for revealed words only.
    /// </summary>
    private List<string> dailyAnswers = new List<string>();
    public override void InitLevel(LevelData data)
    {
        gameObject.SetActive(true);

        // Clears before anything is set up, which also empties dailyAnswers and activeFrames so no
        // frame from a previous level stays in the layout.
        ClearLevel();

        dcConfigModel = GameServerConfigInfoManager.Instance.getDCConfigModel();

        IsDrag = true;
        CurrLevelData = data;

        // Bonus words are merged into the ordinary answer list, so in this mode they score and
        // show frames like any other answer.
        List<string> useAnswer = new List<string> ();
        useAnswer.AddRange (CurrLevelData.answers);
        useAnswer.AddRange (CurrLevelData.bonusAnswers);

        // Words shorter than the limit for the current challenge are removed; for example, with
        // limit 4, answers {"CAT","COAT"} and bonus {"ACT","TACO"} leave {"COAT","TACO"}. The i--
        // after RemoveAt keeps the index on the element that slid into the removed slot.
        int needWordLength = dcConfigModel.DC_WordLengthLimit[DailyChallengeManager.Instance.CurrentIndex];
		for(int i = 0; i < useAnswer.Count;i++){
            if(useAnswer[i].Length < needWordLength){
                useAnswer.RemoveAt(i);
                i--;
            }
		}

		// The filtered list replaces answers and answersCount in CurrLevelData before letters and
		// frames are generated, and Validate later checks words against it.
		CurrLevelData.answers = useAnswer.ToArray();
		CurrLevelData.answersCount = useAnswer.Count;

        GenerateLetter();
        GenerateFrame ();
		
		// 重置连击次数
        correctTimes = 0;
        // Slider starts at 0 with the current challenge's pass score as its total; IsFinish is
        // what Validate and ShowHint test against.
        sliderDailyTarget.SetScore(0, dcConfigModel.DC_PassScore[DailyChallengeManager.Instance.CurrentIndex]); //设置total值
        sliderDailyTarget.SetValue(0);
        // This panel stays up until the first new correct word in Validate or the first paid hint
        // in ShowHint pops it.
        PanelManager.Instance.PushPanel(new DailyScoreTipsContext(DailyChallengeManager.Instance.CurrentIndex));
        isShowTips = true;


        // Called last, so on a first play the help panel is pushed above the tips panel.
        IsFirstPlay();  //是否第一次玩离线模式
    }



    /// <summary>
    /// Sorts the swiped word into too short, new correct, already found, or wrong, and picks light
    /// and line colours for the SetLine effect; the too-short case returns early with its own
    /// SetLine call using white.
    /// </summary>
    public override void Validate(string answer) {

        Color lightColor = Color.white;//光芒大小颜色
        Color lineColor = Color.white;//线条颜色
        int wordminLength = dcConfigModel.DC_WordLengthLimit[DailyChallengeManager.Instance.CurrentIndex];
        // Only the word that reaches the pass score starts LevelClear, not words during its wait.
        bool wasFinish = sliderDailyTarget.IsFinish();

        // One-letter swipes skip this check. With a limit of 4, "CAT" shows "Swipe any 4-6
        // Letters", while "C" falls through to the wrong-word branch, where length 1 only fades
        // the tip text.
        if(answer.Length > 1 && answer.Length < wordminLength)
        {
            AnimationManager.Instance.PlayRemind("The word is too short. Swipe any "+wordminLength+"-"+(wordminLength+2)+" Letters to build the words.");
            StartCoroutine(SetLine(lightColor, lineColor));
            StartCoroutine(ShowTipText(true));
            return;
        }


		int ansIndex = 0;
		// Membership is tested against the filtered answer list from InitLevel, so words below the
		// length limit can never be scored here.
		if (Array.IndexOf (CurrLevelData.answers, answer) >= 0) {
			if (!alreadyAnswers.Contains (answer)){
				if (isShowTips) { //增加上面的tips 在第一次成功时取消
                    PanelManager.Instance.PopPanel();
                    isShowTips = false;
                }
				alreadyAnswers.Add (answer);
				ansIndex = Array.IndexOf (CurrLevelData.answers, answer);
                // GetWordFrame can return null, so each frame step is guarded, while the word is
                // still recorded and scored.
                WordFrame tempFrame = GetWordFrame(answer);
                if(null != tempFrame){
                    tempFrame.gameObject.SetActive(true);
                }
				lightColor = UITools.GetColorFromStr("#37DC00", 1);
                lineColor = UITools.GetColorFromStr("#B7FF00", 1);
				// The score is looked up by word length, so a 5-letter word uses DC_WordScore[5];
				// the array must therefore have an entry for the longest answer.
				sliderDailyTarget.SetValue(dcConfigModel.DC_WordScore[answer.Length]);
                if(null != tempFrame){
                    RefreshFrame(tempFrame);
                    tempFrame.ShowWord();
                }
                // The sound plays only on the first word of a streak; correctTimes then counts the
                // streak that PlayCorrectTimes shows.
                if(correctTimes < 1)
                     AudioManager.Instance.PlayEffect("True");
				correctTimes++;
                AnimationManager.Instance.PlayCorrectTimes(correctTimes);
                StartCoroutine(ShowTipText(true));
			}else{
                // Repeating a found word breaks the streak but leaves the slider unchanged.
                AudioManager.Instance.PlayEffect("Wrong");
                AnimationManager.Instance.PlayRemind("You've found this word already.");
				lightColor = UITools.GetColorFromStr("#00BAE1", 1);
                lineColor = UITools.GetColorFromStr("#00FAD0", 1);
                correctTimes = 0;
                StartCoroutine(ShowTipText(false));
			}
            
            // Repeated words reach this check too, but since their branch does not touch the
            // slider, only a new word can move it into finished here.
            if (!wasFinish && sliderDailyTarget.IsFinish ()) {
				StartCoroutine (LevelClear());
			}

		}else{
			// An unknown single letter counts as a tap rather than a miss, so the streak survives
			// and no error sound plays.
			if (answer.Length > 1) {
				lightColor = UITools.GetColorFromStr("#E10014", 1);
				lineColor = UITools.GetColorFromStr("#FF3287", 1);
				AudioManager.Instance.PlayEffect("Wrong");
				correctTimes = 0;
                StartCoroutine(ShowTipText(false));
			} else {
			    StartCoroutine(ShowTipText(true));
			}
		}

		// Runs for every case except the too-short one, which already started its own line effect
		// before returning.
		StartCoroutine(SetLine(lightColor,lineColor));
    }

    /// <summary>
    /// Logs the finish, saves a star when this challenge is a star level, then after one second
    /// advances the challenge index and pushes the finish or clear panel.
    /// </summary>
    public override IEnumerator LevelClear()
    {
        WJAnalytics.wjAnalytics(WJAnalytics.FinishDC, DailyChallengeManager.Instance.CurrentIndex);
		// The star number is the 1-based position of the level in DC_StarLevels: with
		// DC_StarLevels {3,6,9} and CurrentIndex 5, level 6 sits at position 1, so star 2 is saved
		// under today's date formatted "yyyy-M-d".
		if(System.Array.IndexOf(dcConfigModel.DC_StarLevels,DailyChallengeManager.Instance.CurrentIndex + 1) >= 0){
			int star = System.Array.IndexOf(dcConfigModel.DC_StarLevels,DailyChallengeManager.Instance.CurrentIndex + 1)+1;
		    UserInfoManager.Instance.alterDailyLevel(DailyChallengeManager.Instance.now.Date.ToString("yyyy-M-d"), star);
        }
		
        yield return new WaitForSeconds(1f);

        DailyChallengeManager.Instance.SetCurrentIndex(1);
        //判断是否完成每日挑战
        if (DailyChallengeManager.Instance.CurrentIndex == GameServerConfigInfoManager.Instance.dcConfigModel.DC_LevelCount)
        {
            PanelManager.Instance.PushPanel(new DailyFinishContext());
        }
        else
        {
            PanelManager.Instance.PushPanel(new DailyClearContext());
        }
    }

    /// <summary>
    /// First prunes tips that are already found or fully revealed, then charges tipCost coins and
    /// reveals the next letter of tips[hintKeys] in every matching frame. Revealing a word's last
    /// letter counts as finding it: the word is scored and can start LevelClear like in Validate.
    /// Returns false when nothing is left to hint or coins run short.
    /// </summary>
    public override bool ShowHint()
    {
        for (int i = 0; i < tips.Count; i++)
        {
            // hintWord maps a tip word to how many of its letters have been revealed; a found word
            // is marked fully revealed before it is removed.
            if (alreadyAnswers.Contains(tips[i]) || hintWord[tips[i]] >= tips[i].Length)
            {
                hintWord[tips[i]] = tips[i].Length;
                tips.Remove(tips[i]);
                hintKeys -= 1;
                if (hintKeys < 0)
                    hintKeys = 0;
                // Steps back so the element that moved into slot i after Remove is checked too;
                // hintKeys is lowered with each removal and clamped at 0.
                i -= 1;
            }
        }
        
        if (tips.Count == 0)
        {
            AnimationManager.Instance.PlayRemind("All of them have been prompted.");
            return false;
        }

        // alterCoin is passed the negative cost and its false result sends the player to the shop
        // instead of revealing anything.
        if (UserInfoManager.Instance.alterCoin(-GameServerConfigInfoManager.Instance.serverInfo.tipCost))
        {
            for (int i = 0; i < frames.Length; ++i)
            {
                for (int j = 0; j < frames[i].Length; ++j)
                {
                    if (null != frames[i][j] && frames[i][j].word == tips[hintKeys])
                    {
                        // The first hint on a word activates its frame and re-lays out the board,
                        // the same way a correct answer does.
                        if(!frames[i][j].gameObject.activeSelf){
                            frames[i][j].gameObject.SetActive(true);
                            RefreshFrame(frames[i][j]);
                        }
                        // Example: with hintWord["TACO"] at 3, letter index 3 animates; that
                        // equals length - 1, so "TACO" is added to alreadyAnswers and scored, then
                        // the count becomes 4.
                        frames[i][j].letter[hintWord[tips[hintKeys]]].PlayAnimation("Tips");
                        if (hintWord[tips[hintKeys]] == frames[i][j].word.Length - 1)
                        {
                            alreadyAnswers.Add(frames[i][j].word);
                            // Read before this word's score is added, so only the hint that
                            // crosses the pass score starts LevelClear.
                            bool wasFinish = sliderDailyTarget.IsFinish();
                            sliderDailyTarget.SetValue(dcConfigModel.DC_WordScore[frames[i][j].word.Length]);
                            WordFrame tempFrame = GetWordFrame(frames[i][j].word);
                            if(null != tempFrame){
                                tempFrame.ShowWord();
                            }
                            if (!wasFinish && sliderDailyTarget.IsFinish())
                            {
                                StartCoroutine(LevelClear());
                            }
                        }
                        hintWord[tips[hintKeys]] += 1;
                    }
                }
            }
            // Once the current tip is fully revealed, hintKeys returns to 0; the second check
            // wraps it if pruning left it past the end of tips.
            if (hintWord[tips[hintKeys]] >= tips[hintKeys].Length)
                hintKeys = 0;
            if (hintKeys >= tips.Count)
                hintKeys = 0;

            // A paid hint also counts as the first success that dismisses the tips panel.
            if (isShowTips) //增加上面的tips 在第一次成功时取消
            {
                PanelManager.Instance.PopPanel();
                isShowTips = false;
            }

            return true;
        }
        else
        {
            PanelHome.Instance.OnClickShop();
            AnimationManager.Instance.PlayRemind("There are not enough gold coins.");
            return false;
        }
    }

    protected override void GenerateFrame()
    {
        base.GenerateFrame();
    }

    /// <summary>
    /// Correct or neutral swipes play the fade for 0.3 seconds, wrong ones the swing for 0.8
    /// seconds; either way the text is then blanked and its parent hidden.
    /// </summary>
    public override IEnumerator ShowTipText(bool isTrue){
        if(isTrue){
            tipsText.GetComponent<Animator>().Play("TextFade");
            yield return new WaitForSeconds(0.3f);
        }
        else{
            tipsText.GetComponent<Animator>().Play("TextSwing");
            yield return new WaitForSeconds(0.8f);
        }
        
        tipsText.text = " ";
        tipsText.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Registers the frame and its word, builds a numRow by numCol layout for registered words
    /// only, matches frames to layout cells by word, sizes cells from the fullest row, resizes
    /// every placed frame, then redraws table lines and positions frames.
    /// </summary>
    protected void RefreshFrame(WordFrame wordFrame)
    {
        if (!dailyAnswers.Contains(wordFrame.word))
        {
            dailyAnswers.Add(wordFrame.word);
        }
        if (!activeFrames.Contains(wordFrame))
        {
            activeFrames.Add(wordFrame);
        }

        // The result is indexed over numRow by numCol below, so it must have at least that shape.
        string[][] answerLayout = GetLayoutArray(dailyAnswers.ToArray());

        WordFrame[][] tempWordFrameArray = new WordFrame[numRow][];
        for (int i = 0; i < numRow; i++)
        {
            tempWordFrameArray[i] = new WordFrame[numCol];
        }

        for (int i = 0; i < numRow; i++)
        {
            for (int j = 0; j < numCol; j++)
            {
                if (string.IsNullOrEmpty(answerLayout[i][j]))
                {
                    continue;
                }
                foreach (WordFrame item in activeFrames)
                {
                    if (item.word == answerLayout[i][j])
                    {
                        tempWordFrameArray[i][j] = item;
                    }
                }
            }
        }

        // maxLength is the letter count of the fullest row, summed over the words in that row's
        // columns.
        int maxLength = 0;
        for (int i = 0; i < numRow; i++)
        {
            int tempLength = 0;
            for (int j = 0; j < numCol; j++)
            {
                if (tempWordFrameArray[i][j] != null)
                {
                    tempLength += tempWordFrameArray[i][j].word.Length;
                }
            }
            if (maxLength < tempLength)
            {
                maxLength = tempLength;
            }
        }  

        if(numCol > 1)
        {
            // Board width in cell units is the letters plus gaps inside words plus gaps between
            // columns. For example, numCol 2 and maxLength 9 give 9 + 7 × CELL_GAP_COEF + 1 ×
            // COL_GAP_COEF; cellSize is then capped by the height fit and MAX_CELLSIZE, and
            // startFirstColX centres the board.
            float boardW = maxLength + (maxLength - numCol) * LayoutConst.CELL_GAP_COEF + (numCol - 1) * LayoutConst.COL_GAP_COEF;
            cellSize = layoutRect.rect.width / boardW;
            float boardH = layoutRect.rect.height / (numRow + (numRow + 1) * LayoutConst.CELL_GAP_COEF);
            if(boardH < cellSize){
                cellSize = boardH;
            }
            if(cellSize > LayoutConst.MAX_CELLSIZE){
                cellSize = LayoutConst.MAX_CELLSIZE;
            }
			startFirstColX = (layoutRect.rect.width - cellSize*boardW) / 2;
       	}else{
            // With one column, height sets the size, with 0.8 of a cell spare; when the longest
            // row's width fit is smaller, it wins and hasLongLine is set.
            cellSize = layoutRect.rect.height / (numRow + (numRow - 1) * LayoutConst.CELL_GAP_COEF + 0.8f);
            float boardW = layoutRect.rect.width / (maxLength + (maxLength - 1) * LayoutConst.CELL_GAP_COEF);
            if(boardW < cellSize){
                hasLongLine = true;
                cellSize = boardW;
            }
            if(cellSize > LayoutConst.MAX_CELLSIZE){
                cellSize = LayoutConst.MAX_CELLSIZE;
            }
        }

		for (int i = 0; i < numRow; i++){
			for (int j = 0; j < numCol; j++){
                if (null == tempWordFrameArray[i][j])
                {
                   continue;
                }
                // Scale and position are reset before resizing, so SetFramesPosition places each
                // frame from the same starting state.
                tempWordFrameArray[i][j].transform.localScale = Vector3.one;
                tempWordFrameArray[i][j].transform.localPosition = Vector3.zero;
                tempWordFrameArray[i][j].RefreshFrame(cellSize);
			}
		}

		GenerateTableLine();
		SetFramesPosition(tempWordFrameArray);
    }

    /// <summary>
    /// With two or more columns, the first column is anchored top-left and the last top-right, each
    /// offset by half its width so its outer edge meets the layout's side. Each row's y is the
    /// centre of its band: height 600 and numRow 3 put row 1 at -300.
    /// </summary>
    protected override void SetFramesPosition(WordFrame[][] wordFrame = null)
    {
        if (numCol >= 2)
        {
            for (int i = 0; i < numRow; i++)
            {
                for (int j = 0; j < numCol; j++)
                {
                    bool isMiddleCol = false;
                    if (null != wordFrame[i][j])
                    {
                        float x = 0;
                        // A two-slot row puts column 0 on the left and any other column on the
                        // right.
                        if (wordFrame[i].Length == 2)
                        {
                            if (j == 0)
                            {
                                wordFrame[i][j].GetComponent<RectTransform>().anchorMin = Vector2.up;
                                wordFrame[i][j].GetComponent<RectTransform>().anchorMax = Vector2.up;
                                x = wordFrame[i][j].GetComponent<RectTransform>().rect.width / 2;
                            }
                            else
                            {
                                wordFrame[i][j].GetComponent<RectTransform>().anchorMin = Vector2.one;
                                wordFrame[i][j].GetComponent<RectTransform>().anchorMax = Vector2.one;
                                x = -wordFrame[i][j].GetComponent<RectTransform>().rect.width / 2;
                            }
                        }else if (j == 0)
                        {
                            wordFrame[i][j].GetComponent<RectTransform>().anchorMin = Vector2.up;
                            wordFrame[i][j].GetComponent<RectTransform>().anchorMax = Vector2.up;
                            x =  wordFrame[i][j].GetComponent<RectTransform>().rect.width / 2;

                        }else if (j == wordFrame[i].Length - 1)
                        {
                            wordFrame[i][j].GetComponent<RectTransform>().anchorMin = Vector2.one;
                            wordFrame[i][j].GetComponent<RectTransform>().anchorMax = Vector2.one;
                            x = -wordFrame[i][j].GetComponent<RectTransform>().rect.width / 2;
                        }else if (wordFrame[i][2] != null)
                        {
                            isMiddleCol = true;
                            wordFrame[i][j].GetComponent<RectTransform>().anchorMin = new Vector2(.5f, 1);
                            wordFrame[i][j].GetComponent<RectTransform>().anchorMax = new Vector2(.5f, 1);
                            float start = (layoutRect.rect.width - wordFrame[i][0].
                                GetComponent<RectTransform>().rect.width -
                                wordFrame[i][2].GetComponent<RectTransform>().rect.width) / 2 +
                                wordFrame[i][0].GetComponent<RectTransform>().rect.width;
                            float end = layoutRect.rect.width / 2 - start;
                            x = -end;
                            Debug.Log(x + "........................");
                        }
                        else
                        {
                            wordFrame[i][j].GetComponent<RectTransform>().anchorMin = Vector2.one;
                            wordFrame[i][j].GetComponent<RectTransform>().anchorMax = Vector2.one;
                            x = -wordFrame[i][j].GetComponent<RectTransform>().rect.width / 2;
                        }

                        float y = layoutRect.rect.height / numRow * -(i + 0.5f);
                        if (!isMiddleCol)
                        {
                            wordFrame[i][j].GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
                        }
                        else
                        {
                            y = wordFrame[i][0].transform.localPosition.y;
                            wordFrame[i][j].transform.localPosition = new Vector2(x, y);
                        }
                    }
                }
            }
        }
        else
        {
            // A single column keeps its anchors and is centred at x 0.
            for (int i = 0; i < numRow; i++)
            {
                for (int j = 0; j < numCol; j++)
                {
                    if (null != wordFrame[i][j])
                    {
                        float x = 0;
                        float y = layoutRect.rect.height / numRow * -(i + 0.5f);
                        wordFrame[i][j].GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
                    }
                }
            }
        }
    }

    public override void ClearLevel()
    {
        base.ClearLevel();
        // The layout lists are emptied with the base state, so the next level's RefreshFrame
        // starts from no revealed words.
        dailyAnswers.Clear();
        activeFrames.Clear();
    }

    /// <summary>
    /// Shows the help panel the first time the daily challenge is played.
    /// </summary>
    public void IsFirstPlay()
    {
        // The flag is written right after the panel is pushed, so the panel appears once per
        // PlayerPrefs store even if the player closes it at once.
        isFirstPlay = PlayerPrefs.GetInt(firstPlayKey, 0);
        if (isFirstPlay == 0)
        {
            PanelManager.Instance.PushPanel(new DailyHelpContext());
            PlayerPrefs.SetInt(firstPlayKey, 1);
        }
    }
}
