/*
 * Shows the update prompt along with the upgrade coin reward. The context says whether updating is
 * mandatory, which hides the cancel button. The update button opens a download page chosen by the
 * system language.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateContext : BaseContext {
    public bool isMustUpdate;

    public UpdateContext(bool isMustUpdate) :
        base(Constants.PanelConstants.UPDATE, "OnEnter", "OnExit")
    {
        this.isMustUpdate = isMustUpdate;
    }
}

public class PanelUpdate : AnimateInOutPanel
{

    public Button buttonCanel;
    public Button buttonUpdate;
    public Text textCoin;

    protected override void Initialize()
    {
        base.Initialize();
        buttonCanel.onClick.AddListener(OnClickCanel);
        buttonUpdate.onClick.AddListener(OnClickUpdate);
    }

    protected override void OnDestroy()
    {
        buttonCanel.onClick.RemoveListener(OnClickCanel);
        buttonUpdate.onClick.RemoveListener(OnClickUpdate);
        base.OnDestroy();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        textCoin.text = "+" + GameServerConfigInfoManager.Instance.Get_APP_Uugrade_Reward();
        bool isMustUpdate = (context as UpdateContext).isMustUpdate;
        // With cancel hidden, the update button moves to x = 0 and keeps its y, leaving it centred
        // alone.
        if (isMustUpdate) {
            buttonCanel.gameObject.SetActive(false);
            buttonUpdate.transform.localPosition = new Vector3(0, buttonUpdate.transform.localPosition.y, 0);
        }
    }

    private void OnClickUpdate()
    {
        string url = string.Empty;
        // The SystemLanguage name is checked for "Chinese", so Chinese, ChineseSimplified and
        // ChineseTraditional all pick the first page. Any other language gets the store page.
        if (Application.systemLanguage.ToString().Contains("Chinese") || Application.systemLanguage.ToString().Contains("chinese")) {
            url = "http://fir.im/ExampleAndroid";
        } else {
            url = "https://play.google.com/store/apps/details?id=com.example.puzzle";
        }
        Application.OpenURL(url);
    }

    private void OnClickCanel()
    {
        PanelManager.Instance.PopPanel();
    }
}
