/*
 * Slides a RectTransform's anchoredPosition between startPos and endPos with one ease per axis;
 * Play goes forward and Reverse goes back. Each call builds new eases and a SpawnValueTween,
 * places the object at the starting point at once, then defers to the base class.
 */
using UnityEngine;

public class TweenMove : TweenAnimation {

	public Vector2 startPos;
	public Vector2 endPos;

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
        InitEase(startPos, endPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeX, easeY });
        info.AddOnChangedCallback(OnPlaying);
        info.AddOnFinishededCallback(OnFinish);
        info.ignoreTimeScale = true;
        // Set immediately so the object rests at the start point during the base class's delay.
        gameObject.GetComponent<RectTransform>().anchoredPosition = startPos;
		base.Play ();
	}

	public override void OnPlaying(float[] obj)
	{
		// Index 0 is x and index 1 is y, the order in which easeX and easeY were passed.
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2 (obj[0], obj[1]);
	}

	public override void Reverse()
	{
        InitEase(endPos, startPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeX, easeY });
        info.AddOnChangedCallback(OnPlaying);
        info.AddOnFinishededCallback(OnFinish);
        info.ignoreTimeScale = true;
        gameObject.GetComponent<RectTransform>().anchoredPosition = endPos;
		base.Reverse ();
	}
}
