/*
 * Holds the reminder strings and the toast that shows them. ShowRemind fills the text, makes text
 * and background opaque, brings the toast to the front and starts a 0.3-second timer. Update
 * counts that timer down and, once it drops below zero, starts HideSelf. HideSelf waits half a
 * second, fades each TweenAlpha child from 1 to 0 and deactivates the object two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RemindContext {
    public const string LEVEL_LOCKED = "Level locked. Continue your challenge now.";
    public const string CHAPTER_LOCKED = "Chapter locked. Continue your challenge now.";
    public const string DAILY_PLAY = "You cannot attempt expired challenges.";
    public const string DAILY_FINISH = "You have completed the challenge of today.";
    public const string DAILY_FOLLOW = "You cannot view the following month.";
    public const string DAILY_PREVIOUS = "You cannot view the previous month.";
    public const string ALREADY = "You've found this word already.";
    /// <summary>
    /// The two parts go around a number, e.g. PART1 + 3 + PART2 reads "Swipe any 3 Letters to build
    /// the words."
    /// </summary>
    public const string LESS_THAN_PART1 = "The word is too short. Swipe any ";
    public const string LESS_THAN_PART2 = " Letters to build the words.";
    public const string DATE_CANNOT_CLICK = "You cannot try this challenge before it's available.";
    public const string COIN_NOT_ENOUGH = "There are not enough gold coins.";
    public const string HINT_ALL = "All of them have been prompted.";
    public const string Purchaser_Init_Fail = "purchaser init fail ,retry now";
    public const string CANT_SEND_GIFT = "You've sent gifts today.";
    /// <summary>
    /// The two parts go around a level number, e.g. "Beat Level 5 to unlock Daily Challenge!".
    /// </summary>
    public const string CANT_PLAY_DAILY1 = "Beat Level ";
    public const string CANT_PLAY_DAILY2 = " to unlock Daily Challenge!";
}
public class RemindItem : MonoBehaviour {
    private Text textRemind;
    private float time;
    private Coroutine hiding;

    private void Awake() {
        // GameObject.Find sees only active objects, so CanvasRoot must exist and be active when
        // this wakes; false keeps the local layout.
        transform.SetParent(GameObject.Find("CanvasRoot").transform, false);
        textRemind = transform.GetComponentInChildren<Text>();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Update runs only while the toast is active. Time is exactly 0 when idle, so neither branch
    /// fires. The countdown steps past zero into a small negative, e.g. 0.3 after 19 frames of
    /// 0.016 is -0.004, which starts the hide once and resets time to 0.
    /// </summary>
    private void Update() {
        if (time > 0) {
            time -= Time.deltaTime;
        } else if (time < 0) {
            hiding = StartCoroutine(HideSelf(0.5f));
            time = 0;
        }
    }

    public void ShowRemind(string context) {
        // A fade still waiting from an earlier reminder would hide this one.
        if (hiding != null) {
            StopCoroutine(hiding);
        }
        time = 0.3f;
        textRemind.text = context;
        textRemind.color = new Color(textRemind.color.r, textRemind.color.g, textRemind.color.b, 1);
        transform.GetComponent<Image>().color = Color.white;
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    public IEnumerator HideSelf(float timer) {
        TweenAlpha[] tweenAlpha = transform.GetComponentsInChildren<TweenAlpha>();
        yield return new WaitForSeconds(timer);
        for (int i = 0; i < tweenAlpha.Length; i++) {
            // Start and end are set each time so the fade always runs from full opacity to none,
            // whatever the tweens held before.
            tweenAlpha[i].startPos = 1;
            tweenAlpha[i].endPos = 0;
            tweenAlpha[i].Play();
        }
        // ShowRemind stops this routine, so a new reminder shown during these two seconds stays.
        yield return new WaitForSeconds(2);
        this.gameObject.SetActive(false);
    }

}
