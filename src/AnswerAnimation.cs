/*
 * Plays every TweenAnimation found under this object in Awake, then, when the last one finishes,
 * shrinks each to zero scale, resets Image colours to white and hides the whole group.
 */
using UnityEngine;
using Tween;
using UnityEngine.UI;

public class AnswerAnimation : MonoBehaviour
{
	public TweenAnimation[] tween;

	void Awake()
	{
		tween = transform.GetComponentsInChildren<TweenAnimation>();
	}

	public void Play()
	{
		gameObject.SetActive(true);
		foreach (var item in tween)
		{
			item.gameObject.SetActive(true);
			item.Play();
		}
		// With no tweens found this index throws.
		tween[tween.Length - 1].info.AddOnFinishededCallback(delegate(ITweenValue obj)
		{
			Finish(obj);
		});
	}

	void Finish(ITweenValue obj)
	{
		foreach (var item in tween)
		{
			item.GetComponent<RectTransform>().localScale = Vector3.zero;
			if (item.GetComponent<Image>() != null)
			{
				item.GetComponent<Image>().color = Color.white;
			}
		}
		gameObject.SetActive(false);
	}
}
