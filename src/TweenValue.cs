using UnityEngine;
using System;

/// <summary>
/// Tweens a bare float between startPos and endPos, or back in Reverse, and publishes each value
/// through the OnValueChanged delegate without touching any component. As a public field, the
/// delegate can be replaced or cleared by any caller.
/// </summary>
public class TweenValue : TweenAnimation {

    public Action<float> OnValueChanged;

    public float startPos;
    public float endPos;

    Tween.IEase easeValue;

    void Awake()
    {
        Init();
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

    public override void Play()
    {
        InitEase(startPos, endPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeValue });
        info.AddOnChangedCallback(OnPlaying);
        info.ignoreTimeScale = true;
        base.Play();
    }

    public override void OnPlaying(float[] obj)
    {
        // With no delegate assigned, the stepped values are discarded.
        if (null != OnValueChanged)
        {
            OnValueChanged(obj[0]);
        }
    }

    public override void Reverse()
    {
        InitEase(endPos, startPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeValue });
        info.AddOnChangedCallback(OnPlaying);
        info.ignoreTimeScale = true;
        base.Reverse();
    }
}
