/*
 * Flies one pooled icon from a source transform to the origin of a target transform and hides it
 * on arrival, so AnimationManager can reuse it.
 */
using UnityEngine;

public class CoinItem : MonoBehaviour {

    TweenMove tween;

    void Awake()
    {
        tween = gameObject.GetComponent<TweenMove>();
    }

	public void Play (Transform parent,Transform target,string content = " ") {

         

        transform.GetComponentInChildren<UnityEngine.UI.Text>(true).text = content;
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        transform.SetParent(parent, false);
        // Placing the icon at the source's origin and then reparenting it with its world position
        // kept gives its start in target space; it ends at the target's origin.
        transform.SetParent(target);
        tween.startPos = transform.localPosition;
        tween.endPos = new Vector2(0, 0);
        tween.Play();
        tween.info.AddOnFinishededCallback(OnFinish);
	}

    void OnFinish(Tween.ITweenValue obj)
    {
        gameObject.SetActive(false);
    }


}
