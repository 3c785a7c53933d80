/*
 * Fades the alpha of the Image, Text and Gradient components on this object while keeping their
 * RGB, from startPos to endPos in Play or back in Reverse. Each call activates the object, builds
 * a fresh ease and a SpawnValueTween, then hands off to the base class, which starts the tween
 * after delay. When the fade ends, an Image object stays active only if its alpha is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : TweenAnimation {

    public float startPos;
    public float endPos;

    Tween.IEase easeAlpha;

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
        // Any other ease type leaves easeAlpha unchanged, which is null before the first call.
        switch (ease)
        {
            case EaseType.Linear:
                easeAlpha = new Tween.LinearEase(speed, start, end);
                break;
            case EaseType.Spring:
                easeAlpha = new Tween.SpringEase(start, end, bounciness, speed);
                break;
        }
    }

    public override void Play()
    {
		if (null != gameObject.GetComponent<Image>()) {
			// A fade starting from a visible alpha turns raycasts off, and one starting from zero
			// turns them on.
			if (startPos > 0f) {
				gameObject.GetComponent<Image> ().raycastTarget = false;
			} else {
				gameObject.GetComponent<Image> ().raycastTarget = true;
			}
		}
        // The base class starts the tween only when the object is active in the hierarchy, so the
        // object is activated first.
        gameObject.SetActive(true);
        InitEase(startPos, endPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeAlpha });
        info.AddOnChangedCallback(OnPlaying);
        info.AddOnFinishededCallback(OnFinish);
        info.ignoreTimeScale = true;
        base.Play();
    }

    private void OnFinish(Tween.ITweenValue obj)
    {
        if (null != transform.GetComponent<Image>())
        {
            // Only objects with an Image are hidden at alpha zero; Text-only and Gradient-only
            // objects keep their active state.
            if (transform.GetComponent<Image>().color.a > 0f)
            {
                gameObject.SetActive(true);
            }
            else {
                gameObject.SetActive(false);
            }
        }
    }

    public override void OnPlaying(float[] obj)
    {
        if (null != transform.GetComponent<Image>())
        {
            var tempColor = transform.GetComponent<Image>().color;
            // obj[0] is the value of the single ease passed in.
            transform.GetComponent<Image>().color = new Color(tempColor.r, tempColor.g, tempColor.b, obj[0]);
        }

        if (null != transform.GetComponent<Text>())
        {
            var tempColor = transform.GetComponent<Text>().color;
            transform.GetComponent<Text>().color = new Color(tempColor.r, tempColor.g, tempColor.b, obj[0]);
        }
        if (null != transform.GetComponent<Gradient>())
        {
            Color topTempColor = transform.GetComponent<Gradient>().topColor;
            Color bottomTempColor = transform.GetComponent<Gradient>().bottomColor;
            transform.GetComponent<Gradient>().topColor = new Color(topTempColor.r, topTempColor.g, topTempColor.b, obj[0]);
            transform.GetComponent<Gradient>().bottomColor = new Color(bottomTempColor.r, bottomTempColor.g, bottomTempColor.b, obj[0]);
        }
    }

    public override void Reverse()
    {
		if (null != gameObject.GetComponent<Image>()) {
			if (endPos > 0f) {
				gameObject.GetComponent<Image> ().raycastTarget = false;
			} else {
				gameObject.GetComponent<Image> ().raycastTarget = true;
			}
		}
        gameObject.SetActive(true);
        InitEase(endPos, startPos);
        info = new Tween.SpawnValueTween(totalTime, new Tween.IEase[] { easeAlpha });
        info.AddOnChangedCallback(OnPlaying);
        info.AddOnFinishededCallback(OnFinish);
        info.ignoreTimeScale = true;
        base.Reverse();
    }
}
