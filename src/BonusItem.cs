/*
 * Plays a bonus effect built from child tweens, moves the TweenMove parts under the coin counter,
 * and tears the effect down once the last tween finishes.
 */
using UnityEngine;
using SeventyOneSquared;

public class BonusItem : MonoBehaviour
{
    public PDUnity particle;
    TweenAnimation[] tween;

    void Awake()
    {
        tween = transform.GetComponentsInChildren<TweenAnimation>();
    }

    public void Play()
    {
        foreach (TweenAnimation item in tween)
        {
            if (item is TweenMove)
            {
                // SetParent keeps the world position, so startPos becomes the item's current spot
                // in coinTarget space and the move starts where the item already is.
                item.transform.SetParent(AnimationManager.Instance.coinTarget);
                (item as TweenMove).startPos = item.transform.localPosition;
            }
            item.Play();
        }
        // Only the last tween in hierarchy order reports completion.
        tween[tween.Length - 1].info.AddOnFinishededCallback(OnFinish);
    }

    void OnFinish(Tween.ITweenValue obj)
    {
        foreach (TweenAnimation item in tween)
        {
            // Tweens moved under coinTarget are no longer under this object, so each is destroyed
            // on its own, one second before the root.
            Destroy(item.gameObject, 1f);
        }
        Destroy(gameObject, 2f);
    }

    void OnDestroy()
    {
        UnityEngine.UI.Image[] images = transform.GetComponentsInChildren<UnityEngine.UI.Image>();
        for (int i = 0; i < images.Length; i++)
        {
            images[i].sprite = null;
            images[i] = null;
        }
        // Sprites are cleared first so UnloadUnusedAssets can release them.
        Resources.UnloadUnusedAssets();
    }
}
