/*
 * Lays out a word's letters evenly on a circle and shuffles their order. SetData places the first
 * letter at the top (90°) and steps counterclockwise, records each point's world position through
 * LineDrawer's transform, spawns a LetterPointItem per letter, then starts a shuffle with no delay
 * and plays the "Show" tweens. Shuffle plays the "Shuffle" tweens and reorders the letters after
 * 0.3 s; Rearrange then relabels the existing items by index rather than moving them. ClearData
 * stops a pending shuffle and destroys the items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WordGrid : MonoBehaviour
{
    public const int RADIUS = 160;
    public const float LETTER_SIZE = 200f;
    private float angle;
    private TweenAnimation[] tween;
    public string[] letters;
    private int letterCount;
    public List<LetterPointItem> letterItem = new List<LetterPointItem>();
    public List<Vector3> letterPositions = new List<Vector3>();
    private Coroutine shuffleCoroutine;
    public void SetData(string[] letters)
    {
        this.letters = letters;
        letterCount = letters.Length;
        // More letters mean smaller letters on a wider circle: with 5 letters the size is 200 *
        // 0.9 = 180, the radius 160 * 1.08 = 172.8 and the step 72°.
        var letterSize = LETTER_SIZE * Mathf.Abs(1f - (letterCount - 3) * 0.05f);
        var letterR = RADIUS * Mathf.Abs(1f + (letterCount - 3) * 0.04f);
        float stepAngle = 360f / letterCount;
        float curAngle = 90;
        for(int i =0; i < letterCount; i ++)
        {
            float radian = curAngle * Mathf.PI / 180;
            float cosA = Mathf.Cos(radian);
            float sinA = Mathf.Sin(radian);
            Vector3 letterPos = letterR * new Vector3(cosA, sinA, 0);
            letterPositions.Add(LineDrawer.instance.transform.TransformPoint(letterPos));
            GameObject item = ResourceManager.Instance.GetObject("Item/LetterPointItem", false);
            item.transform.SetParent(transform, false);
            // Spawned at y -600 with the final x; the target position and a delay growing by 0.05
            // s per index go to SetData.
            item.transform.localPosition = new Vector3(letterPos.x,-600, 0);


            LetterPointItem letterItem = item.GetComponent<LetterPointItem>();
            letterItem.SetData(letters[i], letterPos, (i + 1) * 0.05f, letterSize);
            this.letterItem.Add(letterItem);
            curAngle += stepAngle;
        }
        StartCoroutine(ShuffleWords(0));
        ShowWord();
    }

    void Rearrange()
    {
        for (int i = 0; i < letterItem.Count; i++)
        {
            letterItem[i].Rearrange(letters[i].ToUpper());
        }
    }

    public void Shuffle()
    {
        if (tween == null)
        {
            // The tween list is cached on first use; ClearData drops the cache so the next level's
            // children are found again.
            tween = transform.GetComponentsInChildren<TweenAnimation>();
        }
        foreach (var t in tween)
        {
            if (t != null && t.group == "Shuffle")
            {
                t.Play();
            }
        }
        shuffleCoroutine = StartCoroutine(ShuffleWords(0.3f));
    }

    IEnumerator ShuffleWords(float timer)
    {
        yield return new WaitForSeconds(timer);
        int numLetters = letters.Length;
        for (int i = 0; i < numLetters; i++)
        {
            // Swaps each slot with a random one; this reorders the same array passed to SetData,
            // so the caller sees the new order too.
            int ranNum = Random.Range(0, numLetters);
            if (ranNum != i)
            {
                string letter = letters[i];
                letters[i] = letters[ranNum];
                letters[ranNum] = letter;
            }
        }
        Rearrange();
    }

    public void ShowWord()
    {
        if (tween == null)
        {
            tween = transform.GetComponentsInChildren<TweenAnimation>();
        }
        foreach (var t in tween)
        {
            if (t != null && t.group == "Show")
            {
                t.Play();
            }
        }
    }

    public void ClearData()
    {
        // A shuffle still waiting would otherwise read the cleared letters.
        if (shuffleCoroutine != null)
        {
            StopCoroutine(shuffleCoroutine);
        }
        angle = 0;
        foreach (var item in letterItem)
        {
            Destroy(item.gameObject);
        }
        letterItem.Clear();
        if (tween != null)
        {
            tween = null;
        }
        letters = null;
        letterCount = 0;
        letterPositions.Clear();
    }
}
