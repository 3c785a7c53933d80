/*
 * Shows a one-button message whose text, passed in a MessageContext, decides what Yes does.
 * OnEnter copies the text to the label. For the update-success text, it also creates a coin-reward
 * animation whose onFinish closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageContext : BaseContext
{
    /// <summary>
    /// These constants are compared against the label text, so a message must match one exactly to
    /// get its behaviour.
    /// </summary>
    public const string NETFAIL = "Reconnect failure, please check the network.";
    public const string UPDATE_SUCCESS = "Update Success!";
    public string context;
    public MessageContext(string context) : base(Constants.PanelConstants.MESSAGE, "OnEnter", "OnExit")
    {
        this.context = context;
    }
}

public class PanelMessage : AnimateInOutPanel
{
    public Text textContext;
    public Button buttonYes;

    private RewardCoins rewardCoins;

    protected override void Initialize()
    {
        base.Initialize();
        buttonYes.onClick.AddListener(OnClickYes);
    }

    protected override void OnDestroy()
    {

        buttonYes.onClick.RemoveListener(OnClickYes);

        base.OnDestroy();
    }

    private void OnClickYes()
    {
        // Only the two known texts act. Network failure closes the panel and goes home. Update
        // success plays the reward created in OnEnter, which pops the panel when it finishes. Any
        // other text makes Yes do nothing.
        switch (textContext.text)
        {
            case MessageContext.NETFAIL:
                PanelManager.Instance.PopPanel();
                PanelHome.Instance.OnClickHome();
                break;
            case MessageContext.UPDATE_SUCCESS:
                rewardCoins.Play();
                break;
            default:
                break;
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        textContext.text = (context as MessageContext).context;
        AudioManager.Instance.PlayEffect("systemTips");
        switch (textContext.text)
        {
            case MessageContext.UPDATE_SUCCESS:
                // The reward amount comes from the server config, and 3 is passed as the third
                // argument.
                rewardCoins = AnimationManager.Instance.PlayCoinReward(transform, GameServerConfigInfoManager.Instance.Get_APP_Uugrade_Reward(), 3);
                rewardCoins.onFinish += OnClickClose;
                rewardCoins.transform.localPosition = new Vector3(0, 0, 0);
                break;
           
            default:
                break;
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public void OnClickClose()
    {
        PanelManager.Instance.PopPanel();
    }
}
