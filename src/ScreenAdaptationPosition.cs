/*
 * Adjusts a TweenMove for the screen type when it wakes. If none is assigned, it takes the first
 * TweenMove on this object whose group equals tweenName. The end position comes from posNormal,
 * posPad or posX. The start is replaced only when the matching start vector is non-zero, so a zero
 * vector keeps the tween's own start. With isReset, the anchored position snaps to the start.
 */
using UnityEngine;

public class ScreenAdaptationPosition : MonoBehaviour {
    public TweenMove  tween;
    public Vector3 posNormal;
    public Vector3 posPad;
    public Vector3 posX;
    public Vector3 startNormal;
    public Vector3 startPad;
    public Vector3 startX;
    public string tweenName;
    public bool isReset;
    void Awake() {
        if (null == tween)
        {
            TweenMove [] tweens = transform.GetComponents<TweenMove>();
            for (int i = 0; i < tweens.Length; i++) {
                if (tweens[i].group == tweenName) {
                    tween = tweens[i];
                    break;
                }
            }
        }
        switch (ScreenAdaptationManager.Instance.screenType) {
            case ScreenType.Noraml:
                tween.endPos = posNormal;
                if (startNormal != Vector3.zero) {
                    tween.startPos = startNormal;
                }
                break;
            case ScreenType.Pad:
                tween.endPos = posPad;
                if (startPad != Vector3.zero) {
                    tween.startPos = startPad;
                }
                break;
            case ScreenType.X:
                tween.endPos = posX;
                if (startX != Vector3.zero) {
                    tween.startPos = startX;
                }
                break;
            default:
                tween.endPos = posNormal;
                break;
        }
        if (isReset) {
            // Converting to a Vector2 anchored position drops z.
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = tween.startPos;
        }
    }

}
