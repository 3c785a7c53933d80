/*
 * Spins the object about its local Z axis from startPos to endPos degrees, or back in Reverse,
 * through one ease. No finish callback is registered, so completion changes nothing beyond the
 * last value.
 */
using UnityEngine;

public class TweenRotate : TweenAnimation {

	public float startPos;
	public float endPos;

	Tween.IEase easeZ;

	void Awake()
	{
		Init ();
	}

	public override void Init() {
		base.Init();
	}

	void InitEase(float start, float end)
	{
        switch (ease)
        {
          	case EaseType.Linear:
                easeZ = new Tween.LinearEase(speed, start, end);
                break;
            case EaseType.Spring:
                easeZ = new Tween.SpringEase(start, end, bounciness, speed);
                break;
        }
     }

	public override void Play()
	{
        InitEase(startPos, endPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeZ });
        info.AddOnChangedCallback(OnPlaying);
        info.ignoreTimeScale = true;
		base.Play ();
	}

	public override void OnPlaying(float[] obj)
	{
		// Local X and Y rotation are overwritten with 0 on every step.
		transform.localEulerAngles = new Vector3 (0, 0, obj [0]);
	}

	public override void Reverse()
	{
        InitEase(endPos, startPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeZ });
        info.AddOnChangedCallback(OnPlaying);
        info.ignoreTimeScale = true;
		base.Reverse ();
	}
}
