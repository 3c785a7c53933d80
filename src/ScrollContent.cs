/*
 * Holds a currOpen object reference. InitChapter and RefreshChapter have empty bodies, and
 * CloseOtherChapter reads each child ChapterItem's isOpen without changing any chapter.
 */
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;
public class ScrollContent : MonoBehaviour {
    public GameObject currOpen;
    public void InitChapter(ChapterModel[] chapter) {

    }
    public void RefreshChapter(ChapterModel[] chapter) {

    }
    public void CloseOtherChapter() {
        ChapterItem[] chaps = transform.GetComponentsInChildren<ChapterItem>();
        if (chaps != null) {
            foreach (ChapterItem item in chaps) {
                if (item.isOpen) {
                }
            }
        }
    }
}
