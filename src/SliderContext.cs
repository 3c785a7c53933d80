using UnityEngine;
using UnityEngine.UI;
public class SliderContext : MonoBehaviour {
    public Slider slider;
    public Text context;
    public TweenValue tweenValue;
    private float targetValue;
    /// <summary>
    /// Value is added to the last target, not set, so it counts in full while the bar still animates;
    /// the label shows the target straight away.
    /// </summary>
    public void SetValue(float value) {
        targetValue += value;
        tweenValue.startPos = slider.value;
        tweenValue.endPos = targetValue;
        // Removed first, so the handler stays attached once however often this runs.
        tweenValue.OnValueChanged -= AddSliderValue;
        tweenValue.OnValueChanged += AddSliderValue;
        tweenValue.Play();
        context.text = targetValue + "/" + slider.maxValue;
    }
    private void AddSliderValue(float value) {
        slider.value = value;
    }
    public void SetScore(float start, float end) {
        slider.minValue = start;
        slider.maxValue = end;
        // Starts the bar at 0 whatever minValue is.
        slider.value = 0;
        targetValue = 0;
        context.text = slider.value + "/" + slider.maxValue;
    }
    /// <summary>
    /// True once the last target reached or passed the maximum, even before the animation ends.
    /// </summary>
    public bool IsFinish() {
        if (targetValue >= slider.maxValue) {
            return true;
        }
        return false;
    }


}
