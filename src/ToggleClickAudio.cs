/*
 * Plays the assigned clip through the shared audio manager whenever the Toggle on this object
 * changes value, in either direction, and removes the listener when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleClickAudio : MonoBehaviour
{
    public AudioClip clip;

    Toggle currToggle;

    void Start()
    {
        currToggle = gameObject.GetComponent<Toggle>();
        currToggle.onValueChanged.AddListener(OnClick);
    }

    public void OnClick(bool click)
    {
        AudioManager.Instance.PlayClick(clip);
    }

    void OnDestroy()
    {
        if (currToggle != null)
        {
            currToggle.onValueChanged.RemoveListener(OnClick);
        }
    }
}
