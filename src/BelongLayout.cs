/*
 * Lays out the children of this RectTransform as a horizontal carousel. One child is the centre
 * and is shown at full scale and colour. Its neighbours step outward by a fixed slot distance,
 * shrink by Pantograph per step and are greyed, while children more than ShowCount / 2 steps away
 * are scaled to zero. Awake collects the children, Start sizes the rect from the parent and builds
 * the first layout, and later SetCenter calls (from drags or the Center setter) only write target
 * positions and scales. The next Update turns those targets into short position and scale
 * coroutines, and BelongDel receives the new centre index and object name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class BelongLayoutGroup : MonoBehaviour , IDragHandler , IEndDragHandler
{
    /// <summary>
    /// Page indicators indexed like the children; after each successful SetCenter only the entry at
    /// Center is active.
    /// </summary>
    public GameObject[] dots;
    [SerializeField]
    RectTransform _parent;
    /// <summary>
    /// Number of visible slots; _halfCount is ShowCount / 2, so an odd count gives a symmetric row,
    /// e.g. 5 gives slots -2..2 around the centre.
    /// </summary>
    [SerializeField]
    private int _showCount;
    /// <summary>
    /// Scale lost per step from the centre, read through Pantograph as an absolute value. With 0.2
    /// the centre is 1, its neighbours 0.8 and the next ones 0.6.
    /// </summary>
    [SerializeField]
    private float _pantograph;
    /// <summary>
    /// Children in hierarchy order as captured by GetChild; a child's position in this list is the
    /// index used by Center, SetCenter and BelongRect.Index.
    /// </summary>
    List<RectTransform> _rectChildTrans = new List<RectTransform>();
    /// <summary>
    /// One BelongRect for every collected child, not only the visible ones; holds each child's
    /// tween targets and flags.
    /// </summary>
    List<BelongRect> _showTrans = new List<BelongRect>();
    /// <summary>
    /// Handles of the running tweens, kept so the next change can stop them.
    /// </summary>
    List<Coroutine> _moves = new List<Coroutine>();
    GameObject _selectGameobj;
    public BelongAllDelegate BelongDel { get; set; }
    private int _center = 0;
    /// <summary>
    /// Set by SetCenter and consumed by the next Update, so tweens start once per change even when
    /// SetCenter runs twice in one frame, as in OnEndDrag.
    /// </summary>
    bool beginAnim = false;
    /// <summary>
    /// Parent size floored to even whole numbers, e.g. 1001.7 x 600.4 becomes 1000 x 600; Start
    /// copies it into this rect's sizeDelta.
    /// </summary>
    Vector2 _cellSize
    {
        get
        {
            int _height = Mathf.FloorToInt(Parent.rect.height);
            int _width = Mathf.FloorToInt(Parent.rect.width);
            if (_height % 2 != 0) { _height -= 1; }
            if (_width % 2 != 0) { _width -= 1; }
            return new Vector2(_width, _height);
        }
    }
    /// <summary>
    /// Set true by InitLayout, and by Update once no BelongRect is animating.
    /// </summary>
    bool canMove = false;
    public RectTransform rectTransform { get { return transform as RectTransform; } }
    private void Awake()
    {
        // Children are collected and hidden at zero scale here, before Start builds the layout
        // from them.
        GetChild();
        SetAnchors(0.5f, 0.5f, 0.5f, 0.5f);
    }
    // Use this for initialization
    void Start()
    {
        // sizeDelta has to be set before InitLayout, which divides its width by ShowCount to get
        // the slot spacing.
        rectTransform.sizeDelta = _cellSize;
        // Center is still 0 here, so the first layout centres the first child; SetCenter(0) then
        // fills the tween targets and flags the animation.
        InitLayout(Center);
        SetCenter(0);
    }
    // Update is called once per frame
    void Update()
    {
        if (beginAnim)
        {
            // Tweens of an earlier change still running would fight the new ones.
            foreach (Coroutine move in _moves)
            {
                StopCoroutine(move);
            }
            _moves.Clear();
            for (int i = 0; i < _showTrans.Count; i++)
            {
                _showTrans[i].IsAnim = true;
                _moves.Add(StartCoroutine(MovePos(_showTrans[i], _showTrans[i].ToPos,  0.1f)));
                _moves.Add(StartCoroutine(MoveScale(_showTrans[i], _showTrans[i].ToScale, 0.1f)));
                // The centre gets full colour; every other child is drawn grey at half alpha.
                if (_showTrans[i].IsCenter)
                {
                    _showTrans[i].TranFrom.GetComponent<CanvasRenderer>().SetColor(new UnityEngine.Color(255, 255, 255, 1));
                }
                else
                {
                    _showTrans[i].TranFrom.GetComponent<CanvasRenderer>().SetColor(new UnityEngine.Color(120 / 255f, 120 / 255f, 120 / 255f, 0.5f));
                }
            }
            beginAnim = false;
        }
        // Counts children still flagged as animating; IsAnim is cleared by whichever of a child's
        // two coroutines finishes first.
        int waitForMove = 0;
        for (int i = 0, count = _showTrans.Count; i < count; i++)
        {
            if (_showTrans[i].IsAnim)
            {
                waitForMove++;
            }
        }
        if (waitForMove == 0)
        {
            canMove = true;
        }
    }
    /// <summary>
    /// 获取子元素列表
    /// </summary>
    public void GetChild()
    {
        int _childCount = transform.childCount;
        _rectChildTrans.Clear();
        for (int i = 0; i < _childCount; i++)
        {
            Transform _child = transform.GetChild(i);
            // Each child starts at zero scale, so any child InitLayout does not place stays
            // invisible.
            _child.localScale = Vector2.zero;
            _rectChildTrans.Add(_child as RectTransform);
        }
    }
    private void SetAnchors(float minX, float minY, float maxX, float maxY)
    {
        rectTransform.anchorMin = new Vector2(minX, minY);
        rectTransform.anchorMax = new Vector2(maxX, maxY);
        rectTransform.anchoredPosition = new Vector2(0, 0);
    }
    /// <summary>
    /// Rebuilds _showTrans from _rectChildTrans and places the ShowCount slots around cen at once,
    /// without tweens. Example: width 1000 and ShowCount 5 give _cellDis 200 and _halfCount 2, so
    /// cen 3 puts children 1 to 5 at x -400, -200, 0, 200, 400.
    /// </summary>
    public void InitLayout(int cen)
    {
        _showTrans.Clear();
        int _halfCount = ShowCount / 2;
        Vector2 _size = rectTransform.sizeDelta;
        float _cellDis = _size.x / ShowCount;
        int _count = _rectChildTrans.Count;
        Vector2 _pos = new Vector2();
        RectTransform _preTran = null;
        for (int i = 0; i < _count; i++)
        {
            // Every child first gets a provisional position from its own index and zero scale; the
            // second loop overwrites the visible ones.
            _rectChildTrans[i].anchoredPosition = new Vector2(_cellDis * (i - _halfCount), 0);
            _rectChildTrans[i].localScale = Vector2.zero;
            _showTrans.Add(new BelongRect { IsCenter = false, Index = i, Game = _rectChildTrans[i].gameObject, TranFrom = _rectChildTrans[i] });
        }
        for (int i = 0; i < ShowCount; i++)
        {
            // Slot i maps to child cen + i - _halfCount; slots before the first or past the last
            // child are skipped, so fewer children show near the ends.
            int _element = cen + (i - _halfCount);
            int _elementDistance = Mathf.Abs(i - _halfCount);
            _pos = new Vector2(_cellDis * (i - _halfCount), 0);
            if (_element < 0 || _element >= _count) { continue; }
            // Before the centre is reached, each child gets 100 minus its distance; after it, the
            // centre's sibling index minus the distance. Nearer children therefore get higher
            // indices and draw on top.
            if (_preTran != null)
            {
                _rectChildTrans[_element].SetSiblingIndex(_preTran.GetSiblingIndex() - _elementDistance);
            }
            else
            {
                _rectChildTrans[_element].SetSiblingIndex(100 - _elementDistance);

            }
            if (_element == cen)
            {
                _preTran = _rectChildTrans[_element];
                _rectChildTrans[_element].GetComponent<CanvasRenderer>().SetColor(new UnityEngine.Color(255, 255, 255, 1));

                _showTrans.Find(a => a.Index == _element).IsCenter = true;
            }
            else
            {
                _rectChildTrans[_element].GetComponent<CanvasRenderer>().SetColor(new UnityEngine.Color(120 / 255f, 120 / 255f, 120 / 255f, 0.5f));
            }
            _rectChildTrans[_element].localScale = new Vector2(1 - Pantograph * _elementDistance, 1 - Pantograph * _elementDistance);
            _rectChildTrans[_element].anchoredPosition = _pos;
            _rectChildTrans[_element].gameObject.SetActive(true);
        }
        if (BelongDel != null)
        {
            BelongDel(cen, _preTran.gameObject.name);
        }
        canMove = true;
        _center = cen;
    }
    /// <summary>
    /// Empties both lists and resets the centre; until GetChild and InitLayout run again, SetCenter
    /// rejects every index as out of range.
    /// </summary>
    public void DestroyVariate()
    {
        _showTrans.Clear();
        _rectChildTrans.Clear();
        _center = 0;
    }
    /// <summary>
    /// Steps localScale toward the target in equal increments sized for 60 frames per second, one
    /// step per frame, then snaps exactly to the target. Example: 0.8 to 1 with time 0.1 gives a
    /// step of 0.2 / 6 ≈ 0.033, about six frames whatever the real frame rate.
    /// </summary>
    IEnumerator MoveScale(BelongRect belong, Vector2 to, float time)
    {
        RectTransform rec = belong.TranFrom;
        float _delta = Mathf.Abs(rec.localScale.x - to.x) / (time * 60);
        // Differences too small to step sensibly use a fixed 0.01 step; any overshoot is undone by
        // the final snap.
        if (_delta < 0.0001f)
        {
            _delta = 0.01f;
        }
        bool _isadd = (rec.localScale.x - to.x) < 0;
        if (_isadd)
        {
            while (rec.localScale.x < to.x)
            {
                // Both axes move by the same step, but only x is tested, so a y that started
                // elsewhere reaches its target only through the final snap.
                rec.localScale = new Vector3(rec.localScale.x + _delta, rec.localScale.y + _delta);
                // Yielding an ordinary value resumes the coroutine on the next frame.
                yield return 1;
            }
        }
        else
        {
            while (rec.localScale.x > to.x)
            {
                rec.localScale = new Vector3(rec.localScale.x - _delta, rec.localScale.y - _delta);
                yield return 1;
            }
        }
        rec.localScale = new Vector3(to.x, to.y, 1);
        // Clearing IsAnim lets Update count this child as settled.
        belong.IsAnim = false;
    }
    /// <summary>
    /// Uses the same stepping scheme as MoveScale, applied to anchoredPosition.x; y is held at 0
    /// while moving and taken from the target only in the final snap.
    /// </summary>
    IEnumerator MovePos(BelongRect belong,  Vector2 to, float time)
    {
        RectTransform rec = belong.TranFrom;
        float _delta = Mathf.Abs(rec.anchoredPosition.x - to.x) / (time * 60);
        if (_delta < 0.0001f)
        {
            _delta = 0.01f;
        }
        bool _isadd = (rec.anchoredPosition.x - to.x) < 0;
        if (_isadd)
        {
            while (rec.anchoredPosition.x < to.x)
            {
                rec.anchoredPosition = new Vector2(rec.anchoredPosition.x + _delta, 0);
                yield return 1;
            }
        }
        else
        {
            while (rec.anchoredPosition.x > to.x)
            {
                rec.anchoredPosition = new Vector2(rec.anchoredPosition.x - _delta, 0);
                yield return 1;
            }
        }
        rec.anchoredPosition = new Vector2(to.x, to.y);
        belong.IsAnim = false;
    }
    /// <summary>
    /// Retargets every child around cen without moving anything. The distance d = |Index - cen|
    /// gives a ToScale of 1 - Pantograph * d, or zero beyond _halfCount, and a ToPos d slots to the
    /// left or right. Example: 7 children, ShowCount 5 and cen 3 leave children 0 and 6 at scale
    /// zero and put child 1 at -2 * _cellDis. Setting beginAnim hands the animation to the next
    /// Update.
    /// </summary>
    public void SetCenter(int cen)
    {
        int _halfCount = ShowCount / 2;
        Vector2 _size = rectTransform.sizeDelta;
        float _cellDis = _size.x / ShowCount;
        // Out-of-range indices only log and return, leaving the centre, dots and delegate
        // untouched.
        if (cen >= _rectChildTrans.Count || cen < 0)
        {
            Debug.Log("out of range");
            return;
        }
        RectTransform _preTran = _rectChildTrans[cen];
        // The new centre is moved to a high sibling index first, and each child in the loop is
        // then placed its distance below it, so draw order follows closeness.
        _preTran.SetSiblingIndex(100);
        // Clearing before setting keeps the flag on when cen equals the current centre.
        _showTrans.Find(a => a.Index == _center).IsCenter = false;
        _showTrans.Find(a => a.Index == cen).IsCenter = true;
        for (int i = 0; i < _showTrans.Count; i++)
        {
            int eleDistance = Mathf.Abs(_showTrans[i].Index - cen);
            if (eleDistance > _halfCount)
            {
                _showTrans[i].ToScale = Vector2.zero;
            }
            else
            {
                _showTrans[i].ToScale = new Vector2(1 - Pantograph * eleDistance, 1 - Pantograph * eleDistance);
            }
            _showTrans[i].ToPos = new Vector2(_cellDis * (_showTrans[i].Index - cen) ,0);
            _showTrans[i].TranFrom.SetSiblingIndex(_preTran.GetSiblingIndex() - eleDistance);
            if (_showTrans[i].IsCenter)
            {
                _selectGameobj = _showTrans[i].Game;
                _showTrans[i].ToScale = new Vector2(1, 1);
            }
        }
        beginAnim = true;
        _center = cen;
        for (int i = 0; i < dots.Length; i++)
        {
            if (i == Center)
            {
                dots[i].SetActive(true);
            }
            else
            {
                dots[i].SetActive(false);
            }
        }
        if (BelongDel != null)
        {
            BelongDel(_center, _selectGameobj.name);
        }
    }
    #region EventSystems
    bool isSwitch = false;
    /// <summary>
    /// Records only the direction of the latest non-zero horizontal movement. A negative delta
    /// selects the next index and a positive one the previous; a zero delta keeps the last
    /// direction.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.delta.x < 0)
        {
            isSwitch = true;//向右滑动
        }
        if (eventData.delta.x > 0)
        {
            isSwitch = false;//向左滑动
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // Center's setter calls SetCenter itself. At either end the step only logs out of range and
        // the centre stays, so the clamp finds nothing to change.
        if (isSwitch)//向右滑动
        {
            // This first call re-targets the unchanged centre; the step below is what moves it,
            // and the tweens start together in the next Update.
            SetCenter(Center);
            Center++;
            if (Center > _rectChildTrans.Count - 1)
            {
                Center = _rectChildTrans.Count - 1;
            }
        }
        else
        {
            SetCenter(Center);
            Center--;
            if (Center < 0)
            {
                Center = 0;
            }
        }
    }
    #endregion
    public int ShowCount
    {
        get
        {
            return _showCount;
        }
        set
        {
            _showCount = value;
        }
    }
    /// <summary>
    /// Always non-negative, so a negative serialized value still shrinks side children instead of
    /// enlarging them.
    /// </summary>
    public float Pantograph
    {
        get
        {
            return Mathf.Abs(_pantograph);
        }
        set
        {
            _pantograph = value;
        }
    }
    /// <summary>
    /// Falls back to the transform's parent when none is assigned; the result is null if that
    /// parent is not a RectTransform, and _cellSize reads its rect.
    /// </summary>
    public RectTransform Parent
    {
        get
        {
            if (_parent == null)
            {
                _parent = transform.parent as RectTransform;
            }
            return _parent;
        }
        set
        {
            _parent = value;
        }
    }
    public int Center
    {
        get
        {
            return _center;
        }
        set
        {
            // Every assignment runs a full SetCenter retarget and animation; SetCenter moves _center
            // itself, after clearing the old centre.
            SetCenter(value);
        }
    }
    /// <summary>
    /// Counts the children captured by the last GetChild, not the live hierarchy.
    /// </summary>
    public int ChildCount { get { return _rectChildTrans.Count; } }
}
/// <summary>
/// Per-child record holding the child's object and RectTransform, its index in _rectChildTrans, the
/// tween targets written by SetCenter and the flags read by Update.
/// </summary>
class BelongRect
{
    public BelongRect() { IsAnim = false; }
    public GameObject Game { get; set; }
    public RectTransform TranFrom { get; set; }
    public Vector2 ToScale { get; set; }
    public Vector2 ToPos { get; set; }
    public int Index { get; set; }
    public bool IsCenter { get; set; }
    public bool IsAnim { get; set; }

}
