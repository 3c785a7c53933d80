/*
 * Counts down from the seconds last given to SynTime, showing the remaining fraction of 120 on the
 * slider and the time as mm:ss each frame. For example, 75.4 shows "01:15" and about 0.63. At zero
 * it stops, clamps to 0 and blanks the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerItem : MonoBehaviour
{
    public Slider sliderTime;
    public Text textTime;

    bool isStart = false;
    public float currTime = 0f;

    /// <summary>
    /// Fixed denominator for the slider; a synced time above 120 gives a value above 1.
    /// </summary>
    float timerTarget = 120f;

    public void SynTime(float time)
    {
        isStart = true;
        currTime = time;
    }

    void Update()
    {
        if (isStart)
        {
            if (currTime > 0)
            {
                currTime -= Time.deltaTime;
                sliderTime.value = currTime / timerTarget;
                System.TimeSpan t = new System.TimeSpan(0, 0, (int)currTime);
                textTime.text = t.Minutes.ToString().PadLeft(2, '0') + ":" + t.Seconds.ToString().PadLeft(2, '0');
            }
            else
            {
                isStart = false;
                currTime = 0;
                textTime.text = " ";
                DebugConfig.DebugLog("Time Over");
            }
        }
    }
}
