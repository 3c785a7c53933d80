/*
 * One day cell of the daily challenge calendar. Setup shows either the stars earned on that date
 * or its day number, colours the number by whether the date is after today, and forwards clicks to
 * the OnClick subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DateItem : MonoBehaviour
{
    public Button button;
    public Text textDay;
    public Image star;
    public Sprite[] starSprites;

    public DateTime dateTime;

    public event Action<DateItem> OnClick;

    void Awake()
    {
        button.onClick.AddListener(OnItemClick);
    }

    void OnDestroy()
    {
        button.onClick.RemoveListener(OnItemClick);
    }

    public void Setup(Action<DateItem> onClick = null, DateTime dateTime = default(DateTime))
    {
        this.dateTime = dateTime;
        // A default DateTime marks an empty cell with blank text, no star and no click
        // subscribers.
        if (default(DateTime) == dateTime)
        {
            textDay.text = " ";
            star.gameObject.SetActive(false);
            OnClick = null;
            return;
        }

        Color topCol = Color.white;
        Color bottomCol = Color.white;

        // Subscribers are added, so calling Setup twice with handlers fires both on one click.
        OnClick += onClick;

        // Star records are looked up by date with an unpadded month and day.
        var date = dateTime.ToString("yyyy-M-d");

        int num = UserInfoManager.Instance.userInfo.getStar(StarInfo.DC, date);
        if(num > 0)
        {
            star.gameObject.SetActive(true);
            textDay.text = " ";
            // Counts of 1 to 3 pick a star sprite; any larger count hides the star and still
            // leaves the day number blank.
            switch (num)
            {
                case 1:
                    star.sprite = starSprites[0];
                    break;
                case 2:
                    star.sprite = starSprites[1];
                    break;
                case 3:
                    star.sprite = starSprites[2];
                    break;
                default:
                    star.gameObject.SetActive(false);
                    break;
            }
            star.SetNativeSize();
        }
        else
        {
            star.gameObject.SetActive(false);
            textDay.text = dateTime.Day.ToString();
        }

        // Only dates later than the manager's current date get the lighter gradient; today and
        // earlier use the darker one.
        if (dateTime.CompareTo(DailyChallengeManager.Instance.now.Date) > 0)
        {
            ColorUtility.TryParseHtmlString("#EDB693", out topCol);
            ColorUtility.TryParseHtmlString("#E8936A", out bottomCol);
        }
        else
        {
            ColorUtility.TryParseHtmlString("#B46428", out topCol);
            ColorUtility.TryParseHtmlString("#87240A", out bottomCol);
        }

        textDay.GetComponent<Gradient>().topColor = topCol;
        textDay.GetComponent<Gradient>().bottomColor = bottomCol;
    }

    public void OnItemClick()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }
}
