/*
 * Tweens a RectTransform's sizeDelta between startPos and endPos, or back in Reverse, with one
 * ease per axis. The size is not set to the start value before the base class's delay, so the
 * object keeps its current size until the first step.
 */
using UnityEngine;

public class TweenZoom : TweenAnimation {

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
        info.ignoreTimeScale = true;
        base.Play();
    }

    public override void OnPlaying(float[] obj)
    {
        // Index 0 sets the x component of sizeDelta and index 1 the y component.
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(obj[0], obj[1]);
    }

    public override void Reverse()
    {
        InitEase(endPos, startPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeX, easeY });
        info.AddOnChangedCallback(OnPlaying);
        info.ignoreTimeScale = true;
        base.Reverse();
    }
}
