/*
 * Clears sprites from every child Image when destroyed, then asks Unity to unload assets no longer
 * referenced.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * I am a loading panel.
**/
public class PanelLoading : MonoBehaviour
{
    void OnDestroy()
    {
        Image[] imgs = transform.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].sprite = null;
            imgs[i] = null;
        }
        Resources.UnloadUnusedAssets();
    }
}
