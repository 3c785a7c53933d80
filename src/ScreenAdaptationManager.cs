/*
 * Sorts the screen by width over height against 0.5625. Within 0.001 it is Noraml, wider is Pad
 * and narrower is X. For example, 1080x1920 gives 0.5625 (Noraml), 1536x2048 gives 0.75 (Pad) and
 * 1125x2436 gives about 0.462 (X).
 */
using UnityEngine;

public class ScreenAdaptationManager : MonoBehaviour {
    public static ScreenAdaptationManager Instance;
    public ScreenType screenType;
    void Awake() {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
        Debug.Log((float)Screen.width / (float)Screen.height);
        if (Mathf.Abs((float)Screen.width / (float)Screen.height - 0.5625f) < 0.001f) {
            screenType = ScreenType.Noraml;
        } else if ((float)Screen.width / (float)Screen.height > 0.5625f) {
            screenType = ScreenType.Pad;
        } else {
            screenType = ScreenType.X;
        }
    }

}
