/*
 * Shows one letter tile. SetData takes the sprite from the SpriteRenderer on a prefab loaded from
 * Word/ plus the letter, sizes the Image square and adds its tweens. A "Show" move rises from y
 * -600 to the tile's place with a bounce after the given delay. A "Shuffle" set moves the tile to
 * the origin and back, the return delayed 0.2 seconds. It also runs two rotations from 0 to -360,
 * the second delayed 0.2 seconds. Rearrange swaps only the sprite, keeping place and tweens.
 */
using UnityEngine;
using UnityEngine.UI;

public class LetterPointItem : MonoBehaviour {
    public Image image;
    private string path = "Word/";
    public void SetData(string letter, Vector3 position, float delay, float size) {
        image = GetComponent<Image>();
        image.sprite = ResourceManager.Instance.LoadResource<GameObject>(path + letter, true).GetComponent<SpriteRenderer>().sprite;
        image.rectTransform.sizeDelta = new Vector2(size, size);
        AddTweenAnimation(position, delay);
    }

    /// <summary>
    /// Relies on image being set, either in the inspector or by an earlier SetData.
    /// </summary>
    public void Rearrange(string letter) {
        image.sprite = ResourceManager.Instance.LoadResource<GameObject>(path + letter, true).GetComponent<SpriteRenderer>().sprite;
    }

    public void AddTweenAnimation(Vector3 position, float delay) {
        // Each call adds five new tween components, so calling SetData twice on one tile leaves
        // two of each.
        TweenMove showTween = gameObject.AddComponent<TweenMove>();
        showTween.startPos = new Vector2(position.x, -600f);
        showTween.endPos = position;
        showTween.group = "Show";
        showTween.bounciness = 10f;
        showTween.delay = delay;

        TweenMove moveTween = gameObject.AddComponent<TweenMove>();
        moveTween.startPos = position;
        moveTween.endPos = Vector2.zero;
        moveTween.group = "Shuffle";
        TweenMove moveTween1 = gameObject.AddComponent<TweenMove>();
        moveTween1.startPos = Vector2.zero;
        moveTween1.endPos = position;
        moveTween1.group = "Shuffle";
        moveTween1.delay = 0.2f;
        TweenRotate rotateTween = gameObject.AddComponent<TweenRotate>();
        rotateTween.startPos = 0;
        rotateTween.endPos = -360;
        rotateTween.group = "Shuffle";
        TweenRotate rotateTween1 = gameObject.AddComponent<TweenRotate>();
        rotateTween1.startPos = 0;
        rotateTween1.endPos = -360;
        rotateTween1.group = "Shuffle";
        rotateTween1.delay = 0.2f;
    }

    private void OnDestroy() {
        image.sprite = null;
        image = null;
    }
}
