using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One letter cell in a word frame; it may also carry a star worth coins or a butterfly counted
/// toward the level.
/// </summary>
public class LetterItem : MonoBehaviour {
    /// <summary>
    /// stat flag
    /// </summary>
    [HideInInspector]
    public bool isStar;
    /// <summary>
    /// butter flag
    /// </summary>
    [HideInInspector]
    public bool isButter;
    /// <summary>
    /// is get butter
    /// </summary>
    [HideInInspector]
    public bool isCatch;
    /// <summary>
    /// tween animations
    /// </summary>
    private TweenAnimation[] tween;
    /// <summary>
    /// letter image
    /// </summary>
    private Image imageLetter;
    /// <summary>
    /// star image
    /// </summary>
    private Image imageStar;
    /// <summary>
    /// butter image
    /// </summary>
    private Image imageButter;
    /// <summary>
    /// coin value of star
    /// </summary>
    private int starCoin = 10;
    /// <summary>
    /// coin value of butter
    /// </summary>
    private int butterCoin = 7;

    /// <summary>
    /// awake
    /// </summary>
    private void Awake() {
        //get tween group
        tween = transform.GetComponentsInChildren<TweenAnimation>();
        //get letter image
        imageLetter = UITools.GetUIType<Image>(transform, "Letter");
        // All images start hidden and the object itself is deactivated; PlayAnimation shows the
        // letter later.
        imageLetter.gameObject.SetActive(false);
        //get star image
        imageStar = UITools.GetUIType<Image>(transform, "Star");
        imageStar.gameObject.SetActive(false);
        //get butter image
        imageButter = UITools.GetUIType<Image>(transform, "Butter");
        imageButter.gameObject.SetActive(false);
        //reset get butter flag
        isCatch = false;
        //deactive
        gameObject.SetActive(false);
    }

    /// <summary>
    /// set letter image sprite
    /// </summary>
    /// <param name="sprite"></param>
    public void SetLetter(Sprite sprite) {
        imageLetter.sprite = sprite;
    }

    /// <summary>
    /// set star state
    /// </summary>
    public void SetStar() {
        // Once set, isStar stays true, so GetStar should only be called once per star to avoid
        // paying twice.
        isStar = true;
        imageStar.gameObject.SetActive(true);
    }

    /// <summary>
    /// set butter state
    /// </summary>
    /// <param name="hasButter"></param>
    public void SetButter(bool hasButter = true) {
        // Passing false also hides the butterfly, so this both sets and clears the state.
        isButter = hasButter;
        imageButter.gameObject.SetActive(hasButter);
    }

    /// <summary>
    /// get star item 
    /// </summary>
    public void GetStar() {
        // Pays starCoin (10) through the user coin manager; the animation that follows only shows
        // one coin going to the parent.
        if (isStar) {
            //refresh user coin info
            UserInfoManager.Instance.alterCoin(starCoin);
            //add coin animation
            AddCoinAnimation(1, 1);
            //hide this item
            imageStar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// get butter
    /// </summary>
    public void GetButter() {
        // isCatch records that the butterfly was collected; the controller's ButterCount goes up
        // by one for each catch.
        if (isButter) {
            //set get butter flag
            isCatch = true;
            //plus one to hit count
            LevelManager.Instance.Controller.ButterCount++;
            //add butter animation
            AddButterAnimation(1, 1);
            //hide this item
            imageButter.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// animation group change
    /// </summary>
    public void PlayAnimation(string name) {
        //set true
        imageLetter.gameObject.SetActive(true);
        //get animation by name
        foreach (TweenAnimation tweenAnim in tween) {
            // Every tween in the named group plays; a name matching no group shows the letter
            // without animating it.
            if (tweenAnim.group == name) {
                //play animation
                tweenAnim.Play();
            }
        }
    }

    /// <summary>
    /// add coin animation
    /// </summary>
    public void AddCoinAnimation(int count, int coin) {
        AnimationManager.Instance.PlayAddCoin(transform.parent, count, coin, false);
    }

    /// <summary>
    /// add butter animation
    /// </summary>
    public void AddButterAnimation(int count, int coin) {
        //play butter animation
        StartCoroutine(AnimationManager.Instance.PlayButter(transform.parent,
            AnimationManager.Instance.butterTarget, count, coin));
    }

    /// <summary>
    /// clear memery
    /// </summary>
    private void OnDestroy() {
        //release all images
        Image[] imgs = transform.GetComponentsInChildren<Image>();
        // Same cleanup as the friend row: drop sprite references, then unload assets nothing uses.
        for (int i = 0; i < imgs.Length; i++) {
            imgs[i].sprite = null;
            imgs[i] = null;
        }
        //unload unused assets
        Resources.UnloadUnusedAssets();
    }

}
