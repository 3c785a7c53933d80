/*
 * Shows the first answerLength answer frames and hides the rest, then sets the score sprite; a
 * length above the frame count shows them all, and zero hides all.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyScoreTipsItem : MonoBehaviour
{
    public GameObject[] answersFrame;
    public Image imageScore;
    public void SetData(int answerLength ,Sprite sprite)
    {
        for (int i = 0; i < answersFrame.Length; i++)
        {
            if(i < answerLength)
            {
                answersFrame[i].SetActive(true);
            }
            else
            {
                answersFrame[i].SetActive(false);
            }
        }
        imageScore.sprite = sprite;
    }
}
