/*
 * Plays every TweenAnimation under this object; Play gathers them itself when Start has not run
 * yet, and OnFinish collapses each tween's object to zero scale.
 */
using Tween;
using UnityEngine;

public class CountDownItem : MonoBehaviour
{
    private TweenAnimation[] tween;
    // Use this for initialization
    void Start()
    {
        tween = transform.GetComponentsInChildren<TweenAnimation>();
    }

    public void Play()
    {
        if (tween == null)
        {
            tween = transform.GetComponentsInChildren<TweenAnimation>();
        }
        foreach (var t in tween)
        {
            t.Play();
        }
    }

    private void OnFinish(ITweenValue obj)
    {
        foreach (var t in tween)
        {
            t.transform.localScale = Vector3.zero;
        }
    }
}
