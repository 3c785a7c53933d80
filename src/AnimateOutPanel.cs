using UnityEngine;

/// <summary>
/// Panel that stays on screen under the others and animates out of the way instead of exiting:
/// Play(true) moves it out when a level starts and Play(false) brings it back. Its own tweens are
/// those whose group is empty or one character long; the named groups ("Start", "Level", "Daily",
/// ...) are played by the subclass.
/// </summary>
public class AnimateOutPanel : PanelBase
{
    public TweenAnimation[] tween;

    public virtual void Awake()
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
    /// Places the panel in its layer. No tween plays here; the subclass picks the entry group.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SetParent(context);
    }

    /// <summary>
    /// True plays the panel's own tweens, false plays them in reverse.
    /// </summary>
    public virtual void Play(bool direction)
    {
        for (int i = 0; i < tween.Length; i++)
        {
            if (string.IsNullOrEmpty(tween[i].group) || tween[i].group.Length < 2)
            {
                if (direction)
                {
                    tween[i].Play();
                }
                else
                {
                    tween[i].Reverse();
                }
            }
        }
    }
}
