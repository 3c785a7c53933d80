/*
 * In player-versus-player play, a found word is revealed in its first matching frame and ends the
 * round through PPWebMsgManager. Hints reveal the letters of frames[0] one at a time in exchange
 * for coins.
 */
using UnityEngine;

public class AnswerDisplayerPvp : AnswerDisplayer{
    /// <summary>
    /// Counts the letters of frames[0] already hinted; ClearData resets it.
    /// </summary>
    private int hintCount = 0;
    public override void setAnswer(string answer)
    {
        foreach (WordFrame frame in frames)
        {

            if (frame.word == answer)
            {

                frame.ShowWord();
                StartCoroutine(PanelPvp.Instance.ShowTipText(true));
                //判定回合结束
                PPWebMsgManager.Instance.SendRoundOk();
                return;
            }
        }
        // A miss shows the negative tip only for guesses longer than one letter, while a single
        // letter shows the positive one.
        if (answer.Length > 1)
        {
            StartCoroutine(PanelPvp.Instance.ShowTipText(false));
        }
        else
        {
            StartCoroutine(PanelPvp.Instance.ShowTipText(true));
        }
    }
    public override bool ShowHint()
    {
        if (hintCount >= frames[0].word.Length)
        {
            AnimationManager.Instance.PlayRemind("All of them have been prompted.");
            return false;
        }
        // alterCoin is asked for minus tipCost, and a letter is revealed and the hint sent only
        // when it returns true.
        if (UserInfoManager.Instance.alterCoin(-GameServerConfigInfoManager.Instance.serverInfo.tipCost))
        {
            frames[0].letter[hintCount].PlayAnimation("Tips");
            hintCount++;
            //发送服务器提示词
            PPWebMsgManager.Instance.SendStrategy(1, 0);
            return true;
        }
        AnimationManager.Instance.PlayRemind("There are not enough gold coins.");
        return false;
    }

    public override void ClearData()
    {
        base.ClearData();
        hintCount = 0;
    }

}
