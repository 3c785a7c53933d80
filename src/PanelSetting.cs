/*
 * Runs the settings panel. Toggles for music, effects and notifications write straight to their
 * managers, while buttons open help, privacy, the contact page, purchase restore, and login or
 * logout. Initialize finds the toggles and help button by child name, then seeds each toggle from
 * the current manager flag and sets its sprites before adding the listener, so this setup fires no
 * change callback. On each entry the context decides what the home button does. Login or logout is
 * shown based on the stored account id and the SDK login state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingsContext : BaseContext {

    /// <summary>
    /// True when the panel was opened from the home screen; in that case the home button only
    /// closes this panel.
    /// </summary>
    public bool isInHome;
    public SettingsContext(bool isInHome) :
        base(Constants.PanelConstants.SETTINGS, "OnEnter", "OnExit")
    {
        this.isInHome = isInHome;
    }
}

public class PanelSetting : AnimateInOutPanel
{
    private Toggle toggleMusic;
    private Toggle toggleSound;
    private Toggle toggleNoti;
    private Button buttonHelp;


    public Button buttonContact;
    public ShareItem shareItem;
    public Button buttonPrivacy;

    public Button buttonRestore;

    public Button buttonHome;

    public Button buttonLogin;
    public Button buttonLogout;

    private string MAILTO = "mailto:support@example.com";
    private string EXTRA_SUBJECT = "WordJoy Feedback";
    private string EXTRA_TEXT = "My problem/suggestion is:";
    string SHARE_URL = "http://cdn.share-host.example/share/share.php";


    /// <summary>
    /// Needs eight sprites. Entries 0–3 serve the effects toggle (on normal, on pressed, off
    /// normal, off pressed) and entries 4–7 serve the music toggle in the same order.
    /// </summary>
    public Sprite[] spritesAudio;

    private bool isInHome;

    protected override void Initialize()
    {
        base.Initialize();
        toggleMusic = UITools.GetUIType<Toggle>(transform, "ToggleMusic");
        // isOn is set before AddListener, so this initial value does not reach OnClickMusic.
        toggleMusic.isOn = AudioManager.Instance.MusicFlag;
        SetupMusic(toggleMusic.isOn);
        toggleMusic.onValueChanged.AddListener(OnClickMusic);
        toggleSound = UITools.GetUIType<Toggle>(transform, "ToggleSound");
        toggleSound.isOn = AudioManager.Instance.EffectFlag;
        SetupSound(toggleSound.isOn);
        toggleSound.onValueChanged.AddListener(OnClickSound);
        toggleNoti = UITools.GetUIType<Toggle>(transform, "ToggleNotif");
        toggleNoti.isOn = NotificationManager.Instance.IsShow;
        toggleNoti.onValueChanged.AddListener(OnClickNoti);
        buttonHelp = UITools.GetUIType<Button>(transform, "ButtonHelp");
        buttonHelp.onClick.AddListener(OnClickHelp);
        buttonContact.onClick.AddListener(OnClickContact);
        buttonPrivacy.onClick.AddListener(OnClickPrivacy);
        buttonLogin.onClick.AddListener(OnClickLogin);
        buttonLogout.onClick.AddListener(OnClickLogout);
        buttonRestore.onClick.AddListener(OnClickRestore);
        buttonHome.onClick.AddListener(OnClickHome);
    }

    private void SetupSound(bool isOn) {
        // A new SpriteState sets only the pressed sprite, so any other transition sprites on the
        // toggle are cleared.
        SpriteState ss = new SpriteState();
        if (isOn) {
            toggleSound.GetComponentInChildren<Image>().sprite = spritesAudio[0];
            ss.pressedSprite = spritesAudio[1];
        } else {
            toggleSound.GetComponentInChildren<Image>().sprite = spritesAudio[2];
            ss.pressedSprite = spritesAudio[3];
        }
        toggleSound.spriteState = ss;
    }

    private void SetupMusic(bool isOn) {
        SpriteState ss = new SpriteState();
        if (isOn) {
            toggleMusic.GetComponentInChildren<Image>().sprite = spritesAudio[4];
            ss.pressedSprite = spritesAudio[5];
        } else {
            toggleMusic.GetComponentInChildren<Image>().sprite = spritesAudio[6];
            ss.pressedSprite = spritesAudio[7];
        }
        toggleMusic.spriteState = ss;
    }

    private void OnClickHome() {
        // From the home screen the panel just closes; from anywhere else the home panel handles
        // the way back.
        if (isInHome) {
            PanelManager.Instance.PopPanel();
        } else {
            PanelHome.Instance.OnClickHome();
        }
    }

    private void OnClickNoti(bool isShow) {
        NotificationManager.Instance.IsShow = isShow;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        isInHome = (context as SettingsContext).isInHome;
        shareItem.OnEnter(ShareType.Share_Wordjoy);

        // Login shows when no account id is stored or the SDK session is not active. Logout shows
        // only when both are present.
        if (string.IsNullOrEmpty(UserInfoManager.Instance.userInfo.fbid) || !Facebook.Unity.FB.IsLoggedIn) {
            buttonLogin.gameObject.SetActive(true);
            buttonLogout.gameObject.SetActive(false);
        } else {
            buttonLogin.gameObject.SetActive(false);
            buttonLogout.gameObject.SetActive(true);
        }
    }

    private void OnClickRestore() {
        // Asks the purchaser to restore past store purchases through its iOS restore call.
        Purchaser.GetInstance().restoreIOS();
    }

    private void OnClickLogout() {
        UnityFB.logout(null);
    }

    private void OnClickLogin() {
        UnityFB.login(null);
    }

    private void OnClickPrivacy() {
        PanelManager.Instance.PushPanel(new PrivacyContext());
    }

    private void OnClickContact() {
        Application.OpenURL("https://www.facebook.com/examplepuzzlepage");
    }

    private void OnClickSound(bool click) {
        SetupSound(click);
        // The sprite is updated first so the look matches, then the toggle's new value goes
        // straight to CloseEffect.
        AudioManager.Instance.CloseEffect(click);
    }

    private void OnClickClose()
    {
        PanelManager.Instance.PopPanel();
    }

    private void OnClickMusic(bool click) {
        SetupMusic(click);
        AudioManager.Instance.CloseMusic(click);
    }

    void OnClickHelp()
    {

        // The help panel depends on the current game type: daily games get their own help panel.
        if (LevelManager.Instance.gameType == GameType.Daily) {
            PanelManager.Instance.PushPanel(new DailyHelpContext());
        } else {
            PanelManager.Instance.PushPanel(new GameHelpContext());
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    protected override void OnDestroy()
    {
        buttonContact.onClick.RemoveListener(OnClickContact);
        buttonPrivacy.onClick.RemoveListener(OnClickPrivacy);
        buttonLogin.onClick.RemoveListener(OnClickLogin);
        buttonLogout.onClick.RemoveListener(OnClickLogout);
        buttonRestore.onClick.RemoveListener(OnClickRestore);
        buttonHome.onClick.RemoveListener(OnClickHome);
        base.OnDestroy();
    }
}
