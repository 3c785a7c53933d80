using System.Collections;
using UnityEngine;

/// <summary>
/// Panel that animates in when it enters and out when it exits. Its own tweens are those whose
/// group is empty or one character long; longer group names (such as "Finish") are left to the
/// subclass to play.
/// </summary>
public class AnimateInOutPanel : PanelBase
{
    public TweenAnimation[] tween;

    private Coroutine exitCoroutine;

    /// <summary>
    /// Runs Initialize as soon as the panel is loaded, so what a subclass sets up there (such as
    /// its static Instance) is ready before the first OnEnter.
    /// </summary>
    void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Collects every tween under the panel, including inactive ones.
    /// </summary>
    protected virtual void Initialize()
    {
        tween = GetComponentsInChildren<TweenAnimation>(true);
    }

    /// <summary>
    /// Cancels an exit still playing, places the panel in its layer and plays its tweens.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        if (null != exitCoroutine)
        {
            StopCoroutine(exitCoroutine);
            exitCoroutine = null;
        }
        base.OnEnter(context);
        SetParent(context);
        for (int i = 0; i < tween.Length; i++)
        {
            if (IsPanelTween(tween[i]))
            {
                tween[i].Play();
            }
        }
    }

    /// <summary>
    /// Plays the tweens in reverse and deactivates the panel once they are done. With no tween
    /// running the panel is deactivated at once, as PanelBase does.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        float waitTime = 0f;
        for (int i = 0; i < tween.Length; i++)
        {
            if (IsPanelTween(tween[i]))
            {
                tween[i].Reverse();
                if (tween[i].gameObject.activeInHierarchy && null != tween[i].info)
                {
                    waitTime = Mathf.Max(waitTime, tween[i].delay + tween[i].totalTime);
                }
            }
        }

        if (waitTime > 0f && gameObject.activeInHierarchy)
        {
            exitCoroutine = StartCoroutine(DeactivateAfterTweens(waitTime));
        }
        else
        {
            base.OnExit(context);
        }
    }

    /// <summary>
    /// Waits until every reversed tween is done. A tween stops by itself after totalTime, so
    /// waitTime (the longest delay plus totalTime) also ends the wait for one that was cut off.
    /// </summary>
    private IEnumerator DeactivateAfterTweens(float waitTime)
    {
        float time = 0f;
        while (time < waitTime && !IsTweenDone())
        {
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        exitCoroutine = null;
        SetActive(false);
    }

    private bool IsTweenDone()
    {
        for (int i = 0; i < tween.Length; i++)
        {
            if (IsPanelTween(tween[i]) && tween[i].gameObject.activeInHierarchy && null != tween[i].info && !tween[i].info.isDone)
            {
                return false;
            }
        }
        return true;
    }

    private bool IsPanelTween(TweenAnimation anim)
    {
        return string.IsNullOrEmpty(anim.group) || anim.group.Length < 2;
    }
}
