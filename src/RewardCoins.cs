/*
 * Shows a coin reward panel and flies the coins to a target when its button is tapped. SetData
 * stores the target and amount, lights the first num stars, gathers every TweenAnimation below it
 * and plays the "Show" group. Play grants the coins once, moves each TweenMove object under the
 * target and plays all tweens. When the last gathered tween finishes, onFinish runs and the
 * tweened objects and the panel are destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardCoins : MonoBehaviour {
    public System.Action onFinish;
    public Transform target;
    public Button buttonReward;
    public GameObject[] Stars;
    public GameObject[] StarsBG;
    public Text textCoins;
    private TweenAnimation[] tween;
    public int addCoins;
    /// <summary>
    /// Guards Play so a second tap adds no more coins.
    /// </summary>
    private bool isGetCoin;
    private void Awake() {
        buttonReward.onClick.AddListener(Play);
        isGetCoin = false;
    }

    private void OnDestroy() {
        buttonReward.onClick.RemoveListener(Play);
    }

    public void SetData(Transform target, int coin, int num = 3) {
        this.target = target;
        addCoins = coin;
        // Label and stars change only when textCoins is assigned.
        if (textCoins != null) {
            textCoins.text = "Coins Reward + " + addCoins;
            // With five stars and num 3, indices 0 to 2 show and 3 to 4 hide.
            for (int i = 0; i < Stars.Length; i++) {
                if (i < num) {
                    Stars[i].SetActive(true);
                } else {
                    Stars[i].SetActive(false);
                }
            }
        }
        tween = transform.GetComponentsInChildren<TweenAnimation>();
        Show();
    }

    private void Show() {
        foreach(TweenAnimation anim in tween) {
            if (anim.group == "Show") {
                anim.Play();
            }
        }

    }

    public void Play() {
        if (!isGetCoin) {
            isGetCoin = true;
            AudioManager.Instance.PlayEffect("coinAdd");
            UserInfoManager.Instance.alterCoin(addCoins);
            target.gameObject.SetActive(true);
            target.SetAsLastSibling();
            foreach (TweenAnimation anim in tween) {
                if (anim is TweenMove) {
                    // SetParent keeps world position by default, so localPosition read right after
                    // is the same screen spot in the target's space, and the move starts there.
                    anim.transform.SetParent(target);
                    anim.transform.SetAsLastSibling();
                    (anim as TweenMove).startPos = anim.transform.localPosition;
                }
                anim.Play();
            }
            // Only the last tween's end is watched; tween is filled by SetData, so Play needs
            // SetData to have run first.
            tween[tween.Length - 1].info.AddOnFinishededCallback(info => OnFinish(info));
        }
    }

    private void OnFinish(Tween.ITweenValue obj) {
        if (onFinish != null) {
            onFinish();
        }
        foreach(TweenAnimation a in tween) {
            Destroy(a.gameObject);
        }
        Destroy(this.gameObject);
    }
}
