/*
 * Counts a Text's number from startPos up or down to a target passed to Play(float), writing the
 * truncated integer on each step. When the count finishes, the target becomes the new startPos and
 * is written in full, so the next call counts from there. Reverse registers no finish callback, so
 * it leaves startPos unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenText : TweenAnimation {

	public float startPos;
	float endPos;

	Tween.IEase easeValue;

	void Awake()
	{
        // Overrides any inspector value, so counting always begins from 0.
        startPos = 0;
        endPos = 0;
        Init ();
	}

    public override void Init()
    {
        base.Init();
    }

    void InitEase(float start, float end)
    {
        switch (ease)
        {
            case EaseType.Linear:
                easeValue = new Tween.LinearEase(speed, start, end);
                break;
            case EaseType.Spring:
                easeValue = new Tween.SpringEase(start, end, bounciness, speed);
                break;
        }
    }

    public void Play(float end)
    {
        endPos = end;
        // Example: startPos 10 and end 10.5 differ by under 1, so "10.5" is written directly, no
        // tween runs and startPos stays 10. Without a Text component the tween runs anyway.
        if (System.Math.Abs(startPos - endPos) < 1)
        {
            Text myText = GetComponent<Text>();
            if (null != myText)
            {
                myText.text = endPos.ToString();
                return;
            }
        }
        Play();
    }

    public override void Play()
	{
        InitEase(startPos, endPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeValue });
        info.AddOnChangedCallback(OnPlaying);
        info.AddOnFinishededCallback(OnFinish);
        info.ignoreTimeScale = true;
		base.Play ();
	}

	public override void Reverse()
	{
        InitEase(endPos, startPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeValue });
        info.AddOnChangedCallback(OnPlaying);
        info.ignoreTimeScale = true;
		base.Reverse ();
	}

	public override void OnPlaying(float[] obj)
	{
		Text myText = GetComponent<Text> ();
		if (null != myText) {
			// The int cast truncates toward zero: 9.7 shows as "9" and −2.5 as "−2".
			myText.text = ((int)obj [0]).ToString ();
		}
	}

    public override void OnFinish(Tween.ITweenValue tweenValue)
    {
		startPos = endPos;
		Text myText = GetComponent<Text> ();
		if (null != myText) {
			myText.text = startPos.ToString ();
		}
    }


}
