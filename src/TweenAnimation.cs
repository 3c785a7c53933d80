using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Subclasses must build info before calling base Play or Reverse. The runner uses info as it
/// stands when the delay ends.
/// </summary>
public class TweenAnimation : MonoBehaviour {

	public float speed = 3;
	public float bounciness = 5;
	public EaseType ease = EaseType.Spring;


    public string name = "tweenAnim";
    public float totalTime = 3f;
    public float delay;
    public string group;
    protected Tween.TweenRunner<Tween.SpawnValueTween> tweenRunner;
    public Tween.SpawnValueTween info;

    public virtual void Init()
    {
        tweenRunner = new Tween.TweenRunner<Tween.SpawnValueTween>();
        tweenRunner.Init(this);
    }

    /// <summary>
    /// Stops sibling tweens on this object first. Nothing starts while the object is inactive.
    /// </summary>
    public virtual void Play() {
		PauseOtherTween ();
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(StartTween(delay));
        }
    }
    
    public virtual void Reverse()
    {
		PauseOtherTween ();
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(StartTween(delay));
        }
    }

	public virtual void OnPlaying(float[] obj)
	{
	}

	public virtual void OnFinish(Tween.ITweenValue obj)
	{
	}

    public IEnumerator StartTween(float delay)
    {
        // WaitForSeconds follows Time.timeScale, so a tween that ignores it waits in real time.
        if (info.ignoreTimeScale)
            yield return new WaitForSecondsRealtime(delay);
        else
            yield return new WaitForSeconds(delay);
        tweenRunner.StartTween(info);
    }

	/// <summary>
	/// A sibling whose Init has not run yet has no tweenRunner, and so no tween to stop.
	/// </summary>
	public virtual void PauseOtherTween() {
		var coms = transform.GetComponents<TweenAnimation> ();
		foreach (var com in coms) {
			if (com != this && com.tweenRunner != null)
				com.tweenRunner.Cleanup ();
		}
	}
}
