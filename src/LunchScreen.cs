/*
 * Sets this object's Image to one of three sprites by the screen type ScreenAdaptationManager
 * worked out: index 0 for Noraml, 1 for Pad, 2 for X. lunchSprites needs at least three entries,
 * and ScreenAdaptationManager.Instance must already be set.
 */
using UnityEngine;
using UnityEngine.UI;
public class LunchScreen : MonoBehaviour {
    public Sprite[] lunchSprites;
    // Use this for initialization
    void Start() {
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        Image image = gameObject.GetComponent<Image>();
        switch (ScreenAdaptationManager.Instance.screenType) {
            case ScreenType.Noraml:
                image.sprite = lunchSprites[0];
                break;
            case ScreenType.Pad:
                image.sprite = lunchSprites[1];
                break;
            case ScreenType.X:
                image.sprite = lunchSprites[2];
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
