/*
 * Displays one answer word as a row of letter slots. InitFrame loads each character's sprite from
 * the "Word/" resource path, activates as many slots as the word has letters and scales the frame;
 * RefreshFrame then sizes and places those slots for a cell size. ShowWord reveals the active
 * letters one by one, collecting any star or butter markers on them, and MoveButter shifts a
 * butter marker one slot to the right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WordFrame : MonoBehaviour
{
    [HideInInspector]
    public string word;
    public LetterItem[] letter;
    public GridLayoutGroup gridLayout;
    public bool isHaveButter = false;
    public float lineWidth;
    private string path = "Word/";

    void Awake()
    {
        isHaveButter = false;
    }

    public void ShowWord()
    {
		StartCoroutine(PlayAnimation());
    }

    public void InitFrame(string str,float scale)
    {
        for (int i = 0; i < letter.Length; i++)
        {
            letter[i].gameObject.SetActive(false);
        }
        // The word must not be longer than the letter array; extra slots stay hidden.
        for(int i = 0; i < str.Length; i ++)
        {
			letter[i].SetLetter(ResourceManager.Instance.LoadResource<GameObject>(path + str[i]).GetComponent<SpriteRenderer>().sprite);
            letter[i].gameObject.SetActive(true);
        }
        word = str;
        transform.localScale = new Vector3(1, 1, 1) * scale;
    }

    public void InitStart(int[] index)
    {
        for (int i = 0; i < index.Length; i++)
        {
            letter[index[i]].SetStar();
        }
    }

    public void InitButter(int index)
    {
        letter[index].SetButter();
        isHaveButter = true;
    }

    IEnumerator PlayAnimation()
    {
        for(int i = 0; i < letter.Length; i ++)
        {
            if(letter[i].gameObject.activeSelf)
            {
                letter[i].PlayAnimation("Show");
                letter[i].GetStar();
                letter[i].GetButter();
                // Letters appear 0.2 s apart, so a five-letter word takes about a second.
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    public void MoveButter()
    {
        for(int i = 0; i < word.Length; i ++)
        {
            if(letter[i].isButter)
            {
                // Only the first butter found moves, and one already on the last letter stays put.
                if(i < word.Length - 1)
                {
                    letter[i + 1].SetButter();
                    letter[i].SetButter(false);
                }
                break;
            }
        }
    }

    public void RefreshFrame(float cellSize)
    {
        // 每个字盘的字母数量
        int letterNumPerFrame = word.Length;
        // 每个字盘的大小
        RectTransform frameTrans = GetComponent<RectTransform>();
        // With 4 letters and cellSize 100 the frame is 400 wide plus three gaps of 100 *
        // CELL_GAP_COEF, and letter i is centred at 50 + i * (100 + gap), measured from the
        // frame's anchor.
        lineWidth = letterNumPerFrame * cellSize + (letterNumPerFrame - 1) * cellSize * LayoutConst.CELL_GAP_COEF;
        frameTrans.sizeDelta = new Vector2(lineWidth, cellSize);
        float spacingX = cellSize * LayoutConst.CELL_GAP_COEF;
        // 设置每个字母的大小位置
        for (int i = 0; i < letterNumPerFrame; i++)
        {
            // 设置大小
            RectTransform letterTrans = letter[i].GetComponent<RectTransform>();
            letterTrans.sizeDelta = new Vector2(cellSize, cellSize);
            letterTrans.localScale = Vector3.one;
            // 设置位置
            float letterPosX = cellSize / 2 + i * (cellSize + spacingX);
            float letterPosY = 0;
            letterTrans.anchoredPosition = new Vector3(letterPosX, letterPosY);
        }
    }

    void OnDestroy()
    {
        Image[] images = transform.GetComponentsInChildren<Image>();
        for(int i = 0; i < images.Length; i ++)
        {
            images[i].sprite = null;
            images[i] = null;
        }
        Resources.UnloadUnusedAssets();
    }
}
