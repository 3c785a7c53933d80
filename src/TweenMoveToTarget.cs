/*
 * Moves the object in world space between the positions of two Transforms, with one ease for x and
 * one for y. The positions are read when Play or Reverse is called, so target movement during the
 * tween is not followed. The object is placed at the start target at once, before the base class's
 * delay.
 */
using UnityEngine;

public class TweenMoveToTarget : TweenAnimation {

	public Transform startTarget;
	public Transform endTarget;

	Tween.IEase easeX;
	Tween.IEase easeY;

	void Awake()
	{
		Init ();
	}

	public override void Init() {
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
        // Passing a Vector3 as a Vector2 drops z, so only world x and y are tweened.
        InitEase(startTarget.position, endTarget.position);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeX, easeY });
        info.AddOnChangedCallback(OnPlaying);
        info.AddOnFinishededCallback(OnFinish);
        info.ignoreTimeScale = true;
        transform.position = startTarget.position;
		base.Play ();
	}

	public override void OnPlaying(float[] obj)
	{
		transform.position = new Vector3 (obj [0], obj [1]);
		// Setting world z to 0 can still leave a nonzero local z under an offset parent, so local
		// z is forced to 0 afterwards.
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, 0);
	}

	public override void Reverse()
	{
		InitEase(endTarget.position, startTarget.position);
		info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeX, easeY });
		info.AddOnChangedCallback(OnPlaying);
		info.AddOnFinishededCallback(OnFinish);
		info.ignoreTimeScale = true;
		transform.position = endTarget.position;
		base.Reverse ();
	}
}
