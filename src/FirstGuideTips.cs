/*
 * Shows a guide overlay that lifts the given objects into its own slots. SetData moves the overlay
 * under the tips root, plays its tweens and reparents each object into parent[i], remembering
 * where it came from. The first mouse press afterwards puts every object back, reverses the tweens
 * and destroys the overlay after one second.
 */
using Tween;
using UnityEngine;
using UnityEngine.UI;

public class FirstGuideTips : MonoBehaviour
{
    public Transform[] parent;

    public GameObject shadow;

    private GameObject[] go;
    private Transform[] reParent;

    private Vector3[] rePostion;

    private TweenAnimation[] tween;

    public void SetData(params GameObject[] go)
    {
        this.go = go;
        isClose = false;
        this.transform.SetParent(PanelManager.Instance.TipsRoot, false);
        shadow.SetActive(true);
        tween = transform.GetComponentsInChildren<TweenAnimation>();
        for (int i = 0; i < tween.Length; i++)
        {
            tween[i].Play();
        }

        reParent = new Transform[go.Length];
        rePostion = new Vector3[go.Length];
        // parent needs at least as many slots as objects passed; each object's parent and local
        // position are saved so Update can restore them.
        for (int i = 0; i < go.Length; i++)
        {
            reParent[i] = go[i].transform.parent;
            rePostion[i] = go[i].transform.localPosition;

            go[i].transform.SetParent(parent[i], false);
            go[i].transform.localPosition = Vector3.zero;
        }


    }
    bool isClose;
    // Update is called once per frame
    void Update()
    {
        if (!isClose && Input.GetMouseButtonDown(0))
        {
            // isClose makes the restore run only once, even though the object lives one more
            // second.
            isClose = true;
            for (int i = 0; i < go.Length; i++)
            {
                // SetParent with false keeps local values, so restoring the saved localPosition
                // puts the object back where it was.
                go[i].transform.SetParent(reParent[i], false);

                go[i].transform.localPosition = rePostion[i];
            }
            shadow.SetActive(false);
            for (int i = 0; i < tween.Length; i++)
            {
                tween[i].Reverse();
            }
            Destroy(this.gameObject, 1);
        }
    }

    void OnDestroy()
    {
        parent = null;
        shadow = null;
        // Sprites on child Images are released before Resources.UnloadUnusedAssets frees assets
        // that are no longer referenced.
        Image[] imgs = transform.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].sprite = null;
            imgs[i] = null;
        }
        Resources.UnloadUnusedAssets();
    }
}
