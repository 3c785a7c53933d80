using UnityEngine;
using UnityEngine.UI;

public class ToggleClickAudio : MonoBehaviour
{
    public AudioClip clip;

    Toggle currButton;

    void Start()
    {
        currButton = gameObject.GetComponent<Toggle>();
        // Fires on every value change, so turning on and turning off both click.
        currButton.onValueChanged.AddListener(OnClick);
    }

    public void OnClick(bool click)
    {
        AudioManager.Instance.PlayClick(clip);
    }

    void OnDestroy()
    {
        // The null check covers destruction before Start ran.
        if (currButton != null)
        {
            currButton.onValueChanged.RemoveListener(OnClick);
        }
    }
}
