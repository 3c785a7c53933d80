/*
 * Shows how many stars remain: SetStars takes the number lost and activates the first stars.Length
 * minus that many, so with three stars a count of 1 shows two, and counts above the length, once
 * clamped, show none. Play switches the animator between its Loading and Idle states.
 */
using UnityEngine;

public class StarsItem : MonoBehaviour {

    public Animator animator;
    public GameObject[] stars;

    private void Awake()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(true);
        }
    }

    public void SetStars(int count)
    {
        gameObject.SetActive(true);
        if(count > stars.Length)
        {
            count = stars.Length;
        }
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
        for (int i = 0; i < stars.Length - count; i ++)
        {
            stars[i].SetActive(true);
        }
    }

    public void HideStars()
    {
        gameObject.SetActive(false);
    }

    public void Play(bool isPlay)
    {
        if (isPlay)
        {
            animator.Play("Loading");
        }
        else
        {
            animator.Play("Idle");
        }
    }
}
