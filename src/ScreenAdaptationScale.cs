/*
 * When it wakes, sets the assigned TweenScale's end value from posNormal, posPad or posX by
 * ScreenAdaptationManager's screen type, with posNormal for any other type; the start is
 * untouched.
 */
using UnityEngine;

public class ScreenAdaptationScale : MonoBehaviour {
    public TweenScale tween;
    public Vector3 posNormal;
    public Vector3 posPad;
    public Vector3 posX;

    void Awake() {
        switch (ScreenAdaptationManager.Instance.screenType) {
            case ScreenType.Noraml:
                tween.endPos = posNormal;
                break;
            case ScreenType.Pad:
                tween.endPos = posPad;
                break;
            case ScreenType.X:
                tween.endPos = posX;
                break;
            default:
                tween.endPos = posNormal;
                break;
        }
    }
}
