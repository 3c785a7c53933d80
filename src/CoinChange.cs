/*
 * Plays a one-shot coin effect. Play gathers the child TweenAnimations and, if this object is
 * active, waits 0.2 seconds, shows and resets the particle when the parent is active, and starts
 * every tween. When the last tween in the array finishes, the tween objects and this object are
 * destroyed.
 */
using Tween;
using UnityEngine;

public class CoinChange : MonoBehaviour
{
    public SeventyOneSquared.PDUnity particle;

    public TweenAnimation[] tween;

    public void Play()
    {
        tween = transform.GetComponentsInChildren<TweenAnimation>();

        if (gameObject.activeInHierarchy)
            StartCoroutine(StartAnimation());
    }

    private void CoinChangeFinish(ITweenValue obj)
    {
        foreach (var t in tween)
        {
            Destroy(t.gameObject);
        }
        Destroy(gameObject);
    }

    private System.Collections.IEnumerator StartAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        if(transform.parent.gameObject.activeSelf == true)
        {
            particle.gameObject.SetActive(true);
            particle.reset();
        }
        foreach (var t in tween)
        {
            t.Play();
        }

        tween[tween.Length - 1].info.AddOnFinishededCallback(CoinChangeFinish);
    }
}
