/*
 * Scales a RectTransform's x and y from startPos to endPos, or back in Reverse, with one ease per
 * axis while z stays 1. When the tween ends, a Button on the same object is enabled or disabled by
 * the final x scale, so a shrunk button stops taking clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenScale : TweenAnimation {

    public Vector2 startPos;
    public Vector2 endPos;

    Tween.IEase easeX;
    Tween.IEase easeY;

    void Awake()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();
    }

    void InitEase(Vector2 start, Vector2 end)
    {
        switch (ease)
        {
            case EaseType.Linear:
                easeX = new Tween.LinearEase(speed, start.x, end.x);
                easeY = new Tween.LinearEase(speed, start.y, end.y);
                break;
            case EaseType.Spring:
                easeX = new Tween.SpringEase(start.x, end.x, bounciness, speed);
                easeY = new Tween.SpringEase(start.y, end.y, bounciness, speed);
                break;
        }
    }

    public override void Play()
    {
        InitEase(startPos, endPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeX, easeY });
        info.AddOnChangedCallback(OnPlaying);
        info.AddOnFinishededCallback(OnFinish);
        info.ignoreTimeScale = true;
        base.Play();
    }

    public override void Reverse()
    {
        InitEase(endPos, startPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeX, easeY });
        info.AddOnChangedCallback(OnPlaying);
        info.AddOnFinishededCallback(OnFinish);
        info.ignoreTimeScale = true;
        base.Reverse();
    }

    public override void OnPlaying(float[] obj)
    {
        // Index 0 drives x and index 1 drives y, the order of easeX and easeY.
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(obj[0], obj[1], 1);
    }

    public override void OnFinish(Tween.ITweenValue obj)
    {
        Button btn = GetComponent<Button>();
        if (null != btn)
        {
            // Example: ending at x = 0.5 disables the button and ending at 1 enables it; a spring
            // ease with positive tension ends exactly on the target.
            if (gameObject.GetComponent<RectTransform>().localScale.x < 1)
            {
                btn.interactable = false;
            }
            else
            {
                btn.interactable = true;
            }
        }
    }
}
