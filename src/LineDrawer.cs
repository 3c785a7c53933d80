/*
 * Turns a left-mouse drag across letter positions into a spelled word and a trail line. While the
 * button is held, Update snaps the cursor to the nearest letter within RADIUS, adds or backtracks
 * that letter in currentIndexes and stringBuilder, refreshes the tips bubble and sound, and
 * rebuilds the trail with BuildPoints. On release it clears the indexes and hands the word to the
 * level controller for validation. letterPositions and the controller's wordGrid.letters are
 * addressed by the same index.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LineDrawer : MonoBehaviour {

	public LineRenderer lineRenderer;
	private Vector3 mousePoint;
	public static LineDrawer instance;

	// current gesture
	private bool isDragging;
	public LevelController levelController;

	public List<Vector3> letterPositions = new List<Vector3>();
	public List<int> currentIndexes = new List<int>();

	public List<Vector3> points = new List<Vector3>();
	public List<Vector3> positions = new List<Vector3>();

	public StringBuilder stringBuilder = new StringBuilder();


	/// <summary>
	/// World-space distance used both to snap the cursor onto a letter and to decide when the
	/// cursor itself joins the trail.
	/// </summary>
	private float RADIUS = 0.4f;

	private void Awake() {
		instance = this;
	}

	private void Start() {
		this.lineRenderer = this.GetComponent<LineRenderer>();
		this.lineRenderer.sortingLayerName = "MyLineRenderer";
	}

	private void Update () {

		// Needed because GetNearestPosition returns -1 for an empty list, which would make the
		// indexing below fail.
		if (letterPositions == null || letterPositions.Count < 1)
			return;

		// Each press starts a new word; after release the previous word stays in stringBuilder
		// until the next press.
		if (Input.GetMouseButtonDown(0))
		{
			// reset
			this.stringBuilder = new StringBuilder();

		}

		if (Input.GetMouseButton(0))
		{

			// update dragging state
			this.isDragging = true;

			this.mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Overwrites the depth from ScreenToWorldPoint with a fixed z before distances to
			// letters are measured.
			this.mousePoint.z = 90;
			int index = this.GetNearestPosition(this.mousePoint, this.letterPositions);
			Vector3 nearestPos = this.letterPositions[index];

			if (Vector3.Distance (nearestPos, this.mousePoint) < this.RADIUS) {
				if (this.levelController is NormalLevelController) {
					PanelPuzzle.Instance.HideStar();
					if ((this.levelController as NormalLevelController).isFirstPlay) {
						Global.eventDispatcher.dispatchEvent(new Event("FirstGruidDraw", null));
					}
				}
				// Backtracking: with path [3,5,2], re-entering letter 5 drops 2 and the last
				// character. Re-entering any other used letter changes nothing.
				if (this.currentIndexes.Count >= 2 && this.currentIndexes[this.currentIndexes.Count - 2] == index)
				{
					this.currentIndexes.RemoveAt(this.currentIndexes.Count - 1);
					this.stringBuilder.Remove(this.stringBuilder.Length - 1, 1);
					this.PlayLinkEffect(this.stringBuilder.Length);
				}
				else if (!this.currentIndexes.Contains(index))
				{

					this.currentIndexes.Add(index);
					this.stringBuilder.Append(this.levelController.wordGrid.letters[index]);
					this.PlayLinkEffect(this.stringBuilder.Length);
				}
				this.levelController.tipsText.transform.parent.gameObject.SetActive(true);
				// Bubble width is 160 plus 80 per extra letter, so a three-letter word gives 160 +
				// 2*80 = 320.
				this.levelController.tipsText.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(160 + (this.stringBuilder.Length - 1) * 80, 148);
				this.levelController.tipsText.text = this.stringBuilder.ToString();

			}

			this.BuildPoints();

		}
		else if (Input.GetMouseButtonUp(0))
		{
			// reset dragging state
			this.isDragging = false;

			// Only the indexes are cleared; stringBuilder keeps the word so it can be validated
			// below.
			this.currentIndexes.Clear();
			if (this.levelController is NormalLevelController)
			{
				NormalLevelController controller = this.levelController as NormalLevelController;
				if (controller.isFirstPlay)
				{
					controller.ValidateInFirstPlay(this.stringBuilder.ToString());
				}
				else
				{
					controller.Validate(this.stringBuilder.ToString());
				}
			}
			else
			{
				this.levelController.Validate(this.stringBuilder.ToString());
			}

		}

		// Redraws only while dragging with at least two points, smoothing the path through iTween
		// before it reaches the LineRenderer.
		if (this.points.Count >= 2 && this.isDragging)
		{
			this.positions = iTween.GetSmoothPoints(this.points.ToArray(), 8);
			this.lineRenderer.positionCount = this.positions.Count;
			this.lineRenderer.SetPositions(this.positions.ToArray());
		}
	}

	/// <summary>
	/// Plays a sound named after the current length for 1 to 7 letters; longer words stay silent.
	/// </summary>
	private void PlayLinkEffect(int Length)
	{
		string soundName = string.Empty;
		switch (Length)
		{
			case 1:
				soundName = "1";
				break;
			case 2:
				soundName = "2";
				break;
			case 3:
				soundName = "3";
				break;
			case 4:
				soundName = "4";
				break;
			case 5:
				soundName = "5";
				break;
			case 6:
				soundName = "6";
				break;
			case 7:
				soundName = "7";
				break;
			default:
				break;
		}
		if (!string.IsNullOrEmpty(soundName))
		{
			AudioManager.Instance.PlayEffect(soundName);
		}
	}

	/// <summary>
	/// Linear scan where ties keep the earlier index and an empty list yields -1.
	/// </summary>
	private int GetNearestPosition(Vector3 point, List<Vector3> letters){

		float minDistance = float.MaxValue;
		int minIndex = -1;
		for (int i = 0; i < letters.Count; i++) {

			float distance = Vector3.Distance (point, letters [i]);
			if (distance < minDistance) {
				minDistance = distance;
				minIndex = i;
			}
		}
		return minIndex;
	}

	private void BuildPoints(){

		// rebuild trail
		this.points.Clear();

		foreach (int index in this.currentIndexes)
		{
			this.points.Add(this.letterPositions[index]);
		}

		// add mouse point at the end for responsive drawing
		if (this.currentIndexes.Count == 1 ||
			this.points.Count >= 1 && (this.mousePoint - this.points[this.points.Count - 1]).magnitude >= this.RADIUS)
		{
			this.points.Add(this.mousePoint);
		}

	}

	public void SetActive(bool isActive){
		this.gameObject.SetActive (isActive);
	}

}
