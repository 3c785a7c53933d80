/*
 * Drives the home screen of the game: refreshing the coin, level and badge displays, and routing
 * button presses to game starts, side menus, the shop, settings, the daily calendar and a friends
 * panel. Initialize wires the buttons and global events once, OnEnter and OnResume refresh the
 * displays, and the Play, OpenLevel, ShowCalendar and CloseCalendar methods move the tween groups
 * and Animator between the home and in-game layouts. Shared flags (isPanelLeftOpen, isShowCalendar
 * and the avatar-loading pair) record which overlay is up, so open and close calls stay paired
 * with PanelManager pushes and pops. ShowTipsPanel runs after entering or returning home and shows
 * at most one popup, chosen by a fixed priority and rate-limited through PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Facebook.Unity;

/// <summary>
/// Panel home.
/// </summary>
public class PanelHome : AnimateOutPanel
{
     #region KeyString
    /// <summary>
    /// PlayerPrefs keys that record which one-time or once-per-day popups ShowTipsPanel has already
    /// shown.
    /// </summary>
    public const string DailyUnLockKey = "DailyUnLockKey";
    public const string DailyRewardDateKey = "DailyRewardDateKey";
    public const string DailyChallengeDateKey = "DailyChallengeDateKey";
    public const string IsTipsNoADSKey = "IsTipsNoADSKey";
    public const string IsTipsFirstLoginKey = "IsTipsFirstLoginKey";
    /// <summary>
    /// PlayerPrefs key holding the last avatar URL, so loadUserFBAvtar can fetch the picture while
    /// the SDK is not logged in.
    /// </summary>
    public const string FB_HEAD_URL = "fb_head_url";

    #endregion

    /// <summary>
    /// The level.
    /// </summary>
    public Transform levelDailyParent, puzzleParent;
    /// <summary>
    /// The home button.
    /// </summary>
    public Button homeButton;
    /// <summary>
    /// The shop button.
    /// </summary>
    public Button shopButton;
    /// <summary>
    /// The level button.
    /// </summary>
    public Button levelButton,dailyLevelButton;

    /// <summary>
    /// Shows daily challenge progress as a 0 to 1 fraction; SwitchGameType sets it.
    /// </summary>
    public Slider dailyLevelSlider;
    /// <summary>
    /// The settings button.
    /// </summary>
    public Button settingsButton, settingsButtonRed;
    /// <summary>
    /// The back button.
    /// </summary>
    public Button backButton;
    /// <summary>
    /// The start button.
    /// </summary>
    public Button startButton;
    public Button fbButton;
    public Image fbIconImage;

    /// <summary>
    /// The center button.
    /// </summary>
    public Button homeShopButton;
    /// <summary>
    /// Its SetState is called on enter and on re-entry; ShowTipsPanel also points the no-ads tip at
    /// it.
    /// </summary>
    public CenterButtonState centerButton;
    /// <summary>
    /// The daily button.
    /// </summary>
    public Button dailyButton;
    /// <summary>
    /// dailyDot marks an unplayed daily challenge, fbDot shows a "+coins" bonus, and dailyLock
    /// covers the daily button below the unlock level.
    /// </summary>
    public GameObject dailyDot, fbDot, dailyLock;
    public RectTransform displayFg;
    public Button pvpButton;
    public Button buttonNoADS;
    public Text menuTitle;

    public TweenText tweenTextShop;

    /// <summary>
    /// True while the level or daily list panel pushed by OnClickLevel is open; the closing paths
    /// use it to pop that panel only once.
    /// </summary>
    public bool isPanelLeftOpen;
    /// <summary>
    /// True between ShowCalendar and CloseCalendar; OnClickHome reads it to close the calendar
    /// first.
    /// </summary>
    private bool isShowCalendar;
    /// <summary>
    /// Avatar load flags: start is set when a load begins, and a success or failure clears it;
    /// finish is set only on success, so OnResume retries until a picture has loaded.
    /// </summary>
    public bool _startLoadingFBHead;
    public bool _finishLoadingFBHead;

    public static PanelHome Instance;

    /// <summary>
    /// Filled in Initialize; Start and Daily stop the clouds and OnClickHome restarts them.
    /// </summary>
    private CloudAnimation[] cloudAnimations;

    /// <summary>
    /// Sets the static Instance before base.Awake, so other code can reach the panel by the time
    /// the base setup runs.
    /// </summary>
    public override void Awake() {
        Instance = this;

        base.Awake();
    }

    #region Animate Phase

    /// <summary>
    /// Refreshes every display from current data because this panel may be entered after coins,
    /// level or login state changed elsewhere.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        AudioManager.Instance.StartGame();
        AnimationManager.Instance.ShowPanelMask(0.5f);   

        // Only tweens tagged "Start" play on entry; the "Level", "Daily" and "W" groups are driven
        // by other methods.
        foreach (var ta in tween)
        {
            if (ta.group == "Start")
            {
                ta.Play();
            }
        }    

        StartCoroutine(PlayLogoAnimation());

        OnCoinsChanged();
	    OnLevelChanged();

        SetGameDot();
        centerButton.SetState();

        // Both buttons start hidden on the home layout; HideButtons shows them again or scales the
        // shop back.
        levelButton.gameObject.SetActive(false);
        shopButton.gameObject.SetActive(false);

        loadUserFBAvtar();


        LineDrawer.instance.SetActive(false);

        StartCoroutine(ShowTipsPanel());
	}

    /// <summary>
    /// Refreshes the three badges. It also runs on "coinsChanged", so the free-coin count follows
    /// coin changes.
    /// </summary>
    public void SetGameDot(Event evt = null)
    {
        // The red dot shows until today's daily challenge has been played.
        if (DailyChallengeManager.Instance.IsTodayPlay())
        {
            dailyDot.SetActive(false);
        }
        else
        {
            dailyDot.SetActive(true);
        }

        // Example: with an unlock level of 10, a level 9 player sees the lock, and level 10 or
        // higher removes it.
        if (UserInfoManager.Instance.userInfo.level < GameServerConfigInfoManager.Instance.Get_DC_UnlockLevel())
        {
            dailyLock.SetActive(true);
        }else
        {
            dailyLock.SetActive(false);
        }

        // A bound account shows the total of pending "free" coin messages; for example messages of
        // 10 and 15 coins give "+25". An unbound account always shows the bind reward from the
        // server config.
        if (!string.IsNullOrEmpty(UserInfoManager.Instance.userInfo.fbid))
        {
            int freeCoins = 0;
            foreach (MsgInfo info in MsgInfoManager.Instance.msgInfos)
            {
                if (info.type == "free")
                {
                    freeCoins += info.coin;
                }
            }
            // With no free coins pending, the badge hides entirely and shows no "+0".
            if (freeCoins>0)
            {
                fbDot.gameObject.SetActive(true);
                fbDot.GetComponentInChildren<Text>().text ="+"+ freeCoins;
            }
            else
            {
                fbDot.gameObject.SetActive(false);
            }
        }
        else
        {
            fbDot.gameObject.SetActive(true);
            fbDot.GetComponentInChildren<Text>().text = "+" + GameServerConfigInfoManager.Instance.Get_Login_BindFB();
        }

    }

    /// <summary>
    /// Waits 0.8 seconds before the looping home animation, so the entry or return tweens can run
    /// first.
    /// </summary>
    public IEnumerator PlayLogoAnimation()
    {
        yield return new WaitForSeconds(0.8f);
     
        gameObject.GetComponent<Animator>().Play("HomeLoop");
    }

    #endregion
    /// <summary>
    /// Runs once to wire listeners; OnDestroy removes the matching button and event listeners.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();

        dailyButton.onClick.AddListener(OnClickDaily);
        shopButton.onClick.AddListener(OnClickShop);

        levelButton.onClick.AddListener(OnClickLevel);
        // The normal level button and the daily progress button both open the same side panel;
        // OnClickLevel picks the content from the current game type.
        dailyLevelButton.onClick.AddListener(OnClickLevel);
        
        settingsButton.onClick.AddListener(OnClickSettingsBlue);
        settingsButtonRed.onClick.AddListener(OnClickSettingsRed);

        backButton.onClick.AddListener(OnBackClose);

        startButton.onClick.AddListener(OnClickStart);


        fbButton.onClick.AddListener(OnClickFB);

        homeShopButton.onClick.AddListener(OnClickShop);
        pvpButton.onClick.AddListener(OnClickPVP);

        // Coin changes refresh both the shop counter and the badges, since the free-coin badge
        // depends on messages tied to coins.
        Global.eventDispatcher.addEventListener("coinsChanged", OnCoinsChanged);
        Global.eventDispatcher.addEventListener("coinsChanged", SetGameDot);
        Global.eventDispatcher.addEventListener("levelChanged", OnLevelChanged);
        Global.eventDispatcher.addEventListener("dailyChanged", OnLevelChanged);

        Global.eventDispatcher.addEventListener("playLevel", OnPlayLvel);

        Global.eventDispatcher.addEventListener("requestAllProductInfos", OnRequestAllProductInfos);

        Global.eventDispatcher.addEventListener("requestDailyChallengeInfos", OnRequestDailyChallengeInfos);

        Global.eventDispatcher.addEventListener("playLevel", OnPlayLvel);

        // Cached once, so the click handlers can toggle cloud movement without searching the
        // hierarchy again.
        cloudAnimations = transform.GetComponentsInChildren<CloudAnimation>();
                
    }

    /// <summary>
    /// Detaches from the global dispatcher, so events fired after the panel is destroyed do not
    /// reach its handlers.
    /// </summary>
    protected override void OnDestroy()
    {
        dailyButton.onClick.RemoveListener(OnClickDaily);
        shopButton.onClick.RemoveListener(OnClickShop);

        
        levelButton.onClick.RemoveListener(OnClickLevel);
        dailyLevelButton.onClick.RemoveListener(OnClickLevel);
        settingsButton.onClick.RemoveListener(OnClickSettingsBlue);
        settingsButtonRed.onClick.RemoveListener(OnClickSettingsRed);

        backButton.onClick.RemoveListener(OnBackClose);

        startButton.onClick.RemoveListener(OnClickStart);
        fbButton.onClick.RemoveListener(OnClickFB);

        pvpButton.onClick.RemoveListener(OnClickPVP);

        Global.eventDispatcher.removeEventListener("coinsChanged", OnCoinsChanged);
        Global.eventDispatcher.removeEventListener("coinsChanged", SetGameDot);
        Global.eventDispatcher.removeEventListener("levelChanged", OnLevelChanged);
        Global.eventDispatcher.removeEventListener("dailyChanged", OnLevelChanged);

        Global.eventDispatcher.removeEventListener("playLevel", OnPlayLvel);

        Global.eventDispatcher.removeEventListener("requestAllProductInfos", OnRequestAllProductInfos);

        Global.eventDispatcher.removeEventListener("requestDailyChallengeInfos", OnRequestDailyChallengeInfos);

        base.OnDestroy();
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        StopCoroutine(ShowTipsPanel());
    }

    /// <summary>
    /// Only a re-entry refreshes the displays, because state may have changed while other panels
    /// covered this one.
    /// </summary>
    public override void OnResume(BaseContext context, bool isReenter = false)
    {
        if (isReenter)
        {
            OnCoinsChanged();
            OnLevelChanged();
            SetGameDot();

            centerButton.SetState();

            // Retries the avatar only if no picture has loaded yet; a load that already succeeded
            // is kept.
            if (!_finishLoadingFBHead)
            {
                loadUserFBAvtar();
            }
        }

        base.OnResume(context, isReenter);
    }

    /// <summary>
    /// Without a bound id or an SDK session, login runs first and its callback opens the friends
    /// panel; otherwise the panel opens at once.
    /// </summary>
    public void OnClickFB()
    {
		WJAnalytics.wjAnalytics(WJAnalytics.ClickHomeFB);

        if (string.IsNullOrEmpty(UserInfoManager.Instance.userInfo.fbid) || !FB.IsLoggedIn)
        {

            LoginManager.Instance.loginWithFB(loginWithFBCallBack);
        }
        else
        {
            // The argument false marks a call made directly rather than from the login flow.
            loginWithFBCallBack(false);
        }

    }

    public void OnClickWX() {
    
    }

    public void OnClickNoad()
    {
        Purchaser.GetInstance().purchase("melrovan_noads");
		WJAnalytics.wjAnalytics(WJAnalytics.ClickHomeNoads);
    }

    /// <summary>
    /// Opens the friends panel and starts an avatar load unless one is running or has finished.
    /// </summary>
    public void loginWithFBCallBack(bool fromFB=true)
    {
        PanelManager.Instance.PushPanel(new FriendContext());

		if (!_startLoadingFBHead && !_finishLoadingFBHead) {
			loadUserFBAvtar();

		}
    }

    /// <summary>
    /// Caches the head URL in PlayerPrefs before loading it, so later offline sessions can reuse it
    /// through loadUserFBAvtar.
    /// </summary>
    private void getMeInfoFBCallBack()
    {
        if (LoginManager.Instance.fbUserInfo != null && LoginManager.Instance.fbUserInfo.headUrl != null)
        {
            PlayerPrefs.SetString(FB_HEAD_URL, LoginManager.Instance.fbUserInfo.headUrl);
            GameBase.Instance.loadTexture(LoginManager.Instance.fbUserInfo.headUrl, sucessLoadHead, failloadHead);
        }
    }

    public void sucessLoadHead(Texture2D tex)
    {
        // Builds the sprite from the whole texture with its pivot at the bottom-left corner.
        fbIconImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));

        _finishLoadingFBHead = true;
        _startLoadingFBHead = false;
        Debug.Log("finish bingding");
    }

    /// <summary>
    /// Clears both flags, so OnResume or the next login callback may try the load again.
    /// </summary>
    public void failloadHead(string error)
    {
        _finishLoadingFBHead = false;
        _startLoadingFBHead = false;
        Debug.Log("error:" + error);
    }

    /// <summary>
    /// Ons the click home.
    /// </summary>
    public void OnClickHome()
    {
        // Hides the line drawer before leaving gameplay, as OnEnter does.
        LineDrawer.instance.SetActive(false);

        // In PvP the player is asked to confirm instead, and none of the return-home steps run.
        if ( LevelManager.Instance.gameType == GameType.Pvp)
        {
            PanelManager.Instance.PushPanel(new InfoContext("Do you really want to end the game?"));
           
            return;
        }

        if (isShowCalendar)
        {
            CloseCalendar();
        }

        // Slides the puzzle panel back before returning, so isPanelLeftOpen matches what is on
        // screen.
        if (isPanelLeftOpen)
        {
            puzzleParent.GetComponent<TweenMove>().Reverse();
            isPanelLeftOpen = false;
        }
        // Returns the panel stack to the home context, then refreshes badges and restarts the
        // tips, since the player may have earned rewards or unlocked content.
        PanelManager.Instance.BackToPanel(new HomeContext() );
        SetGameDot();

        StartCoroutine(ShowTipsPanel());

        Play(false);

		foreach (CloudAnimation ca in cloudAnimations) {
			ca.isMove = true;
		}

        WordjoyAdManager.Instance.hideBaner();

    }

    /// <summary>
    /// true plays the into-game transition (Idle state, start sound); false plays the return home
    /// and restarts the delayed logo loop.
    /// </summary>
    public override void Play(bool direction)
    {
        base.Play(direction);

        if (direction) {
            gameObject.GetComponent<Animator>().Play("Idle");
            AudioManager.Instance.PlayEffect("startGame");
        } else {
            StartCoroutine(PlayLogoAnimation());
            AudioManager.Instance.PlayEffect("goHome");
        }

    }

    /// <summary>
    /// Ons the click level.
    /// </summary>
    public void OnClickLevel()
    {
		WJAnalytics.wjAnalytics(WJAnalytics.ClickPuzzleLevel);
        // Guarded so a second click cannot push a second list panel; OnBackClose and OnPlayLvel
        // clear the flag.
        if (!isPanelLeftOpen)
        {
            var menu = "MENU";
            if (LevelManager.Instance.gameType == GameType.Daily)
            {             
                menu = "DAILY";
                // In daily mode the list is the daily challenge panel (false here, while
                // ShowCalendar passes true); otherwise the normal level list.
                PanelManager.Instance.PushPanel(new DailyContext(false));
            }
            else
            {
                menu = "LEVELS";
                PanelManager.Instance.PushPanel(new LevelContext());
            }      
            menuTitle.text = menu;

            OpenLevel(true);
            isPanelLeftOpen = true;
        }
    }

    /// <summary>
    /// Ons the click level back.
    /// </summary>
    public void OnBackClose()
    {
        // When every daily level is done (for example index 5 of 5), back goes all the way home
        // instead of closing the list.
        if (LevelManager.Instance.gameType == GameType.Daily && DailyChallengeManager.Instance.CurrentIndex >= GameServerConfigInfoManager.Instance.dcConfigModel.DC_LevelCount)
        {
            OnClickHome();
        }
        else
        {
            // Reverses the "Level" tweens, then pops the panel that OnClickLevel pushed.
            if (isPanelLeftOpen)
            {
                OpenLevel(false);
                PanelManager.Instance.PopPanel();
                isPanelLeftOpen = false;
            }
        }
    }

    /// <summary>
    /// Starts the current daily level, or with all levels done shows the calendar instead.
    /// </summary>
    public void ShowDaily()
    {
        // CurrentIndex counts completed daily levels, so reaching DC_LevelCount means none remain.
        if (DailyChallengeManager.Instance.CurrentIndex >= GameServerConfigInfoManager.Instance.getDCConfigModel().DC_LevelCount)
        {
            ShowCalendar();

            return;
        }
        LevelManager.Instance.PlayLevel(GameType.Daily, LevelHelper.GetDCLevelData(DailyChallengeManager.Instance.GetCurrentDCLevelModel()));

        OnLevelChanged();

        Play(true);

        OnCoinsChanged();
    }

    /// <summary>
    /// Ons the click shop.
    /// </summary>
    public void OnClickShop()
    {
		WJAnalytics.wjAnalytics(WJAnalytics.ClickShop);
        // Opens the shop at once when the product data is ready; otherwise it requests the data,
        // and the "requestAllProductInfos" event reopens the shop through
        // OnRequestAllProductInfos.
        if (Store.StoreManager.Instance.IsCompleted)
        {
            OnRequestAllProductInfos();
        }else
        {
            Store.StoreManager.Instance.RequestAllProductInfos();
        }
    }

    /// <summary>
    /// Ons the click settings.
    /// </summary>
    public void OnClickSettingsBlue()
    {
		WJAnalytics.wjAnalytics(WJAnalytics.ClickHomeSetting);
        // The blue and red settings buttons differ only in the flag passed to SettingsContext.
        PanelManager.Instance.PushPanel(new SettingsContext(true));
    }

    /// <summary>
    /// Ons the click settings.
    /// </summary>
    public void OnClickSettingsRed()
    {
		WJAnalytics.wjAnalytics(WJAnalytics.ClickHomeSetting);
        PanelManager.Instance.PushPanel(new SettingsContext(false));
    }

    /// <summary>
    /// Plays the player's current normal level, refreshes the labels for it, then runs the
    /// into-game transition.
    /// </summary>
    public void OnClickStart()
    {        
        LevelManager.Instance.PlayLevel(GameType.Normal, LevelHelper.GetCurrentLevelData());

        OnLevelChanged();

        Play(true);

        OnCoinsChanged();

		foreach (CloudAnimation ca in cloudAnimations) {
			ca.isMove = false;
		}
	}

    private void OnClickPVP()
    {
        AnimationManager.Instance.PlayRemind("Coming Soon!");
    }
    /// <summary>
    /// Ons the click click.
    /// </summary>
    public void OnClickDaily()
    {
        // Below the unlock level only a reminder shows, and nothing is logged or requested.
        if (UserInfoManager.Instance.userInfo.level < GameServerConfigInfoManager.Instance.Get_DC_UnlockLevel())
        {
            AnimationManager.Instance.PlayRemind("Beat Level " + GameServerConfigInfoManager.Instance.Get_DC_UnlockLevel() + " to unlock Daily Challenge!");
            return;
        }

		WJAnalytics.wjAnalytics(WJAnalytics.ClickHomeDC);

        if (DailyChallengeManager.Instance.IsCompleted)
        {

            ShowDaily();
        }
        else
        {
            // After the request, the "requestDailyChallengeInfos" event calls
            // OnRequestDailyChallengeInfos, which finishes with ShowDaily.
            DailyChallengeManager.Instance.RequestInfos();
        }

		foreach (CloudAnimation ca in cloudAnimations) {
			ca.isMove = false;
		}
	}


    /// <summary>
    /// Ons the coins changed.
    /// </summary>
    protected void OnCoinsChanged(Event evt = null)
    {
        // Updates the shop coin counter to the current coin total.
        tweenTextShop.Play(UserInfoManager.Instance.userInfo.coin);
    }

    /// <summary>
    /// Ons the level changed.
    /// </summary>
    protected void OnLevelChanged(Event evt = null)
    {
        // Level and daily events only need the level buttons refreshed for the current game type.
        SwitchGameType();
    }

    /// <summary>
    /// Handles a level picked from the list: it closes the side panel if open, then starts that
    /// level.
    /// </summary>
    protected void OnPlayLvel(Event evt)
    {
        if (isPanelLeftOpen)
        {
            PanelManager.Instance.PopPanel();
            OpenLevel(false);
            isPanelLeftOpen = false;
        }

        // Because of the "as" cast, data that is not a LevelData reaches InitLevel as null.
        LevelManager.Instance.Controller.InitLevel(evt.data as LevelData);
    }

    /// <summary>
    /// Plays or reverses every tween tagged "Level" to slide the list area in or out.
    /// </summary>
    private void OpenLevel(bool isOpen)
    {
        foreach (var ta in tween)
        {
            if (ta.group == "Level")
            {
                if (isOpen)
                {
                    ta.Play();
                }
                else
                {
                    ta.Reverse();
                }
            }
        }
    }

   
    private void OnLevelFinish(Tween.ITweenValue obj)
    {
        AnimationManager.Instance.maskPanel.SetActive(false);
    }

    /// <summary>
    /// Opens the shop once store data is complete; an incomplete store does nothing here and waits
    /// for the next event.
    /// </summary>
    public void OnRequestAllProductInfos(Event evt = null)
    {
        if (Store.StoreManager.Instance.IsCompleted)
        {
            if (Store.StoreManager.Instance.localProductList != null && Store.StoreManager.Instance.localProductList.Count>0) {
                // Copies localized prices by index, so localProductList must list products in the
                // same order as ProductList.data and hold at least as many entries.
                for ( int i = 0; i < Store.StoreManager.Instance.ProductList.data.Length; i++) {
                    Store.StoreManager.Instance.ProductList.data[i].localizedPriceString = Store.StoreManager.Instance.localProductList[i].localizedPriceString;
                }
            }
            PanelManager.Instance.PushPanel(new ShopContext(Store.StoreManager.Instance.ProductList));
        }
    }

    /// <summary>
    /// Does nothing without a bound id; otherwise it asks the SDK for a fresh profile when logged
    /// in, or loads the cached URL.
    /// </summary>
    public void loadUserFBAvtar()
    {
        if (UserInfoManager.Instance.userInfo != null && !string.IsNullOrEmpty(UserInfoManager.Instance.userInfo.fbid))
        {
            _startLoadingFBHead = true;
            if (FB.IsLoggedIn)
            {
                UnityFB.getMeInfo(getMeInfoFBCallBack);
            }else
            {
                // The cached URL is the one stored by getMeInfoFBCallBack in an earlier session.
                string headUrl = PlayerPrefs.GetString(FB_HEAD_URL, string.Empty);
                if (!string.IsNullOrEmpty(headUrl))
                {
                    GameBase.Instance.loadTexture(headUrl, sucessLoadHead, failloadHead);
                }
            }
          
          
        }
    }

    /// <summary>
    /// Shows the level button for the current game type and updates its text.
    /// </summary>
    public void SwitchGameType()
    {
        switch (LevelManager.Instance.gameType)
        {
            case GameType.Normal:
                levelButton.transform.parent.gameObject.SetActive(true);
                // Shows the index of the loaded level if one exists, else the player's saved
                // level.
                if (LevelManager.Instance.Controller != null && LevelManager.Instance.Controller.CurrLevelData!=null)
                {
                    levelButton.GetComponentInChildren<Text>().text = LevelManager.Instance.Controller.CurrLevelData.index.ToString();
                }
                else
                {
                    levelButton.GetComponentInChildren<Text>().text = string.Format("{0}",UserInfoManager.Instance.userInfo.level);
                }
                dailyLevelButton.transform.parent.gameObject.SetActive(false);
                break;
            case GameType.Daily:
                levelButton.transform.parent.gameObject.SetActive(false);
                dailyLevelButton.transform.parent.gameObject.SetActive(true);

                int curIndex = DailyChallengeManager.Instance.CurrentIndex;
                int countLevel = GameServerConfigInfoManager.Instance.dcConfigModel.DC_LevelCount;

                // Example: 3 of 5 daily levels done gives a slider of 0.6 and text "4/5".
                dailyLevelSlider.value = (float)curIndex / countLevel;

                int levelText = curIndex + 1;

                // Clamps the shown level so that with all 5 done the text reads "5/5" and not
                // "6/5".
                if (levelText > countLevel)
                {
                    levelText = countLevel;
                }

                dailyLevelButton.GetComponentInChildren<Text>().text = levelText + "/" + countLevel;
                break;
            case GameType.Pvp:
                levelButton.transform.parent.gameObject.SetActive(false);
                dailyLevelButton.transform.parent.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Event handler for finished daily data; does nothing until the data is complete.
    /// </summary>
    public void OnRequestDailyChallengeInfos(Event evt = null)
    {
        if (DailyChallengeManager.Instance.IsCompleted)
        {
            ShowDaily();
        }
    }

    /// <summary>
    /// Switches to daily mode and pushes the calendar view; CloseCalendar undoes these steps.
    /// </summary>
    public void ShowCalendar()
    {
        LevelManager.Instance.gameType = GameType.Daily;
        WordjoyAdManager.Instance.showBaner();
        isShowCalendar = true;
        menuTitle.text = "DAILY";
        PanelManager.Instance.PushPanel(new DailyContext(true));
        displayFg.gameObject.SetActive(false);

        foreach (var ta in tween)
        {
            if (ta.group == "W")
            {
                continue;
            }
            // Plays ungrouped tweens and tweens whose group name has one character, while the "W"
            // group is skipped above.
            if (string.IsNullOrEmpty(ta.group) || ta.group.Length < 2)
            {                             
                ta.Play();
            }
        }

        foreach (var ta in tween)
        {
            if (ta.group == "Daily")
            {              
                ta.Play();
            }
        }
    }

    /// <summary>
    /// Pops the calendar panel, shows the foreground again, plays the return-home transition and
    /// reverses the "Daily" tweens.
    /// </summary>
    public void CloseCalendar()
    {
        isShowCalendar = false;
        PanelManager.Instance.PopPanel();
        displayFg.gameObject.SetActive(true);

        Play(false);

        foreach (var ta in tween)
        {
            if (ta.group == "Daily")
            {
                ta.Reverse();
            }
        }
    }

    /// <summary>
    /// isShow true shows the level control for the current game type; PvP has none to toggle.
    /// </summary>
    public void HideButtons(bool isShow)
    {
        switch (LevelManager.Instance.gameType)
        {
            case GameType.Normal:
                levelButton.gameObject.SetActive(isShow);
                break;
            case GameType.Daily:
                dailyLevelButton.transform.parent.gameObject.SetActive(isShow);
                break;
            case GameType.Pvp:
                break;
        }
        
        // On showing, the counters refresh, since coins or level may have changed while hidden.
        if (isShow)
        {
            shopButton.transform.localScale =Vector3.one;
            OnCoinsChanged();
            OnLevelChanged();
        }
        else
        {
            // The shop button is hidden by scaling it to zero; it stays active.
            shopButton.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Shows at most one popup per call, in this order: promotion, update, daily reward, daily
    /// unlock, new challenge, login tip, no-ads tip. Each shown popup records its key and ends the
    /// coroutine.
    /// </summary>
    public IEnumerator ShowTipsPanel()
    {
        yield return new WaitForSeconds(0.5f);
        // The counter key is today's short date plus a suffix, so the count restarts each day and
        // allows up to 5 promotion popups a day.
        int lastCountPromotion_1 = PlayerPrefs.GetInt(System.DateTime.Now.ToShortDateString() + "Promotion_1", 0);
        if (lastCountPromotion_1 < 5)
        {
            string[] promotionString = GameServerConfigInfoManager.Instance.Get_Promotion_1();

            if (promotionString != null)
            {
                // Entries 3 and 4 of the server promotion array are parsed as the start and end
                // dates; showing needs now to fall within both, inclusive.
                System.DateTime startDate = System.Convert.ToDateTime(promotionString[3]);

                System.DateTime endDate = System.Convert.ToDateTime(promotionString[4]);

                if (System.DateTime.Now >= startDate && System.DateTime.Now <= endDate)
                {
                    PanelManager.Instance.PushPanel(new PromotionContext());
                   
                    lastCountPromotion_1++;
                    // Removes yesterday's counter key, so PlayerPrefs keeps only the current day's
                    // count.
                    PlayerPrefs.DeleteKey(System.DateTime.Now.AddDays(-1).ToShortDateString() + "Promotion_1");
                    PlayerPrefs.SetInt(System.DateTime.Now.ToShortDateString() + "Promotion_1", lastCountPromotion_1);

                    yield break;
                }
            }
        }
#region 升级弹窗

			// The versions are compared part by part (".0" added, so a one-part version parses too),
			// and the first part counts as the major version. Local "1.2" with server "2.0" gives
			// 2 > 1, a major update (UpdateContext(true)). Server "1.3" or "1.10" has the same first
			// part and gives UpdateContext(false).
			System.Version localVersion = new System.Version (GlobalConfig.APP_V + ".0");

			System.Version netVersion = new System.Version (GameServerConfigInfoManager.Instance.serverInfo.APP_V + ".0");

			// Only a strictly newer server version prompts; an equal version falls through to the
			// next checks.
			if (netVersion > localVersion) {
				if (netVersion.Major > localVersion.Major) {
				
					PanelManager.Instance.PushPanel (new UpdateContext (true));
				} else {
					PanelManager.Instance.PushPanel (new UpdateContext (false));
				}

				yield break;

			}

#endregion

#region 7天福利
        // Shown once per calendar day: the stored short date differs from today's until the popup
        // has been shown.
        string lastDate = PlayerPrefs.GetString(DailyRewardDateKey, string.Empty);

        if (lastDate != System.DateTime.Now.ToShortDateString())
        {
            PanelManager.Instance.PushPanel(new DailyRewardContext());

            PlayerPrefs.SetString(DailyRewardDateKey, System.DateTime.Now.ToShortDateString());

            yield break;
        }
#endregion

#region daily 解锁


        // A one-time popup for reaching the unlock level; the flag set to 1 keeps it from showing
        // again.
        int isUnLock = PlayerPrefs.GetInt(DailyUnLockKey, 0);

        if (isUnLock != 1 && UserInfoManager.Instance.userInfo.level >= GameServerConfigInfoManager.Instance.Get_DC_UnlockLevel())
        {
            PanelManager.Instance.PushPanel(new UnLockContext());

            PlayerPrefs.SetInt(DailyUnLockKey, 1);

            yield break;
        }
#endregion

#region 新挑战
        lastDate = PlayerPrefs.GetString(DailyChallengeDateKey, string.Empty);

        // Needs a level strictly above the unlock level, so on the exact unlock level only the
        // unlock popup can appear.
        if (lastDate != System.DateTime.Now.ToShortDateString() && UserInfoManager.Instance.userInfo.level > GameServerConfigInfoManager.Instance.Get_DC_UnlockLevel())
        {
            PanelManager.Instance.PushPanel(new NewChallengeContext());
            PlayerPrefs.SetString(DailyChallengeDateKey, System.DateTime.Now.ToShortDateString());

            yield break;
        }
#endregion

#region FB绑定提醒
        // One-time login tip pointing at the login button, shown only to players with no bound id.
        int isFirst = PlayerPrefs.GetInt(IsTipsFirstLoginKey, 0);

        if (isFirst < 1 && string.IsNullOrEmpty(UserInfoManager.Instance.userInfo.fbid))
        {
            AnimationManager.Instance.ShowFirstGuideTips(FirstGuideType.LoginTips, new GameObject[] { fbButton.gameObject });

            PlayerPrefs.SetInt(IsTipsFirstLoginKey, 1);
            yield break;
        }
#endregion

#region 去广告提醒
        isFirst = PlayerPrefs.GetInt(IsTipsNoADSKey, 0);

        // One-time no-ads tip pointing at the center button, for players without no-ads at or
        // above the server's AD_RateUp_Start level.
        if (isFirst < 1 && !UserInfoManager.Instance.userInfo.noads && UserInfoManager.Instance.userInfo.level >= GameServerConfigInfoManager.Instance.serverInfo.AD_RateUp_Start)
        {
            AnimationManager.Instance.ShowFirstGuideTips(FirstGuideType.NoADSTips, new GameObject[] { centerButton.gameObject });
            PlayerPrefs.SetInt(IsTipsNoADSKey, 1);
            yield break;
        }
#endregion
    }
}
