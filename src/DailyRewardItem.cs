/*
 * Shows one day of the consecutive login reward strip as claimed or unclaimed, and forwards its
 * button click to OnClickHandler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardItem : MonoBehaviour
{
    public Image imageBg;
    public Image imageCurrent;
    public Button button;
    public Image imageCoin;
    public Text textCoin;
    public Text textDay;
    public GameObject already;
    public Action OnClickHandler;
    // Use this for initialization
    void Awake()
    {
        button.onClick.AddListener(OnClick);
    }

    void OnDestroy()
    {
        button.onClick.RemoveListener(OnClick);
    }

    void OnClick()
    {
        if (OnClickHandler != null)
        {
            OnClickHandler();
        }
    }

    public void SetData(int days, Sprite[] spriteCoin, Action action = null)
    {
        Color topCol = UITools.GetColorFromStr("#B46425");
        Color bottomCol = UITools.GetColorFromStr("#87240A");
        int[] rewards = GameServerConfigInfoManager.Instance.Get_Login_ContiSignupReward();
        textDay.text = "Day " + days;
        // alive_days - 1, floored at 0, is the number of days already claimed. With alive_days 3,
        // days 1 and 2 show as claimed, day 3 is marked current and days 4 onward show their
        // coins.
        int alreadycount = UserInfoManager.Instance.userInfo.alive_days - 1;
        if(alreadycount < 0)
        {
            alreadycount = 0;
        }
        if (days > alreadycount)
        {
            already.SetActive(false);
            textCoin.gameObject.SetActive(true);
            // days is 1-based: days 1 to 6 read rewards[days - 1], and day 7 and beyond reuse the
            // last reward. The coin sprite below is chosen the same way.
            if (days < 7)
            {
                textCoin.text = rewards[days - 1].ToString();
            }
            else
            {
                textCoin.text = rewards[rewards.Length - 1].ToString();
            }
            imageBg.gameObject.SetActive(false);
            topCol = UITools.GetColorFromStr("#B46425");
            bottomCol = UITools.GetColorFromStr("#87240A");
        }
        else
        {
            imageBg.gameObject.SetActive(true);
            textCoin.gameObject.SetActive(false);
            already.SetActive(true);
            topCol = UITools.GetColorFromStr("#006428");
            bottomCol = UITools.GetColorFromStr("#000000");
        }

        textDay.GetComponent<Gradient>().topColor = topCol;
        textDay.GetComponent<Gradient>().bottomColor = bottomCol;

        if (days == alreadycount + 1)
        {
            imageCurrent.gameObject.SetActive(true);
        }
        else
        {
            imageCurrent.gameObject.SetActive(false);
        }

        if (days < 7)
        {
            imageCoin.sprite = spriteCoin[days - 1];
        }
        else
        {
            imageCoin.sprite = spriteCoin[spriteCoin.Length - 1];
        }

        if (action != null)
        {
            // Handlers are added, not replaced, so calling SetData again with an action makes one
            // click run each of them.
            OnClickHandler += action;
        }
    }
}
