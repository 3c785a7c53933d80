/*
 * Plays the assigned clip through AudioManager.PlayClick whenever the Button on the same object is
 * clicked, and removes that listener when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickAudio : MonoBehaviour
{
    public AudioClip clip;
    Button currButton;
    // Use this for initialization
    void Start()
    {
        currButton = gameObject.GetComponent<Button>();
        currButton.onClick.AddListener(OnClick);
    }
    public void OnClick()
    {
        AudioManager.Instance.PlayClick(clip);
    }
    void OnDestroy()
    {
        if(currButton != null)
        {
            currButton.onClick.RemoveListener(OnClick);
        }
    }
}
