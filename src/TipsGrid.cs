/*
 * Shows a hint word as a row of letter images and hides it again. RefreshTips resets the
 * background to white, loads one sprite per letter from a Word/ resource path and hides the unused
 * slots. HideTips tints the background and deactivates the object after 0.3 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 回答一个关卡后的图片提示脚本
/// </summary>
public class TipsGrid : MonoBehaviour
{
    public Image[] imageLetters;  //最大的长度,根据长度来设置大小
    public void RefreshTips(string word)
    {
        this.gameObject.GetComponent<Image>().color = Color.white;
        this.gameObject.SetActive(true);
        for (int i = 0; i < imageLetters.Length; i++)
        {
            // Letters beyond the number of slots are not shown.
            if (i < word.Length)
            {
                imageLetters[i].sprite = ResourceManager.Instance.LoadResource<GameObject>("Word/" + word[i].ToString(), true).GetComponent<SpriteRenderer>().sprite;
                imageLetters[i].gameObject.SetActive(true);
            }
            else imageLetters[i].gameObject.SetActive(false);
        }
    }

    public void HideTips(Color color)
    {
        if (this.gameObject.activeSelf)
            StartCoroutine(SetData(color, 0.3f));

    }

    public IEnumerator SetData(Color color, float timer)
    {
        this.gameObject.GetComponent<Image>().color = color;
        yield return new WaitForSeconds(timer);
        this.gameObject.SetActive(false);

    }

}
