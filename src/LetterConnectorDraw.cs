/*
 * Feeds Unity drag events into LetterConnector. Each drag step passes the object under the pointer
 * and the screen position to DrawLine, and releasing the drag validates the built word. Partial
 * words go to the controller's setAnswer, the grid keeps its own orientation, and shuffling also
 * sends a strategy message.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LetterConnectorDraw : LetterConnector, IDragHandler, IEndDragHandler
{
    public virtual void OnDrag(PointerEventData eventData)
    {
        DrawLine(eventData.pointerCurrentRaycast.gameObject, eventData.position);
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        ValidateAnswer(currSelected.ToString());
    }

    public override void refreshView()
    {
        wordGrid = transform.Find("Grid").GetComponent<WordGrid>();
        lastPoint = wordGrid.transform.Find("Point").gameObject;
        // Unlike the base, the grid is neither rotated nor scaled here.
        wordGrid.SetData(_levelData.letters);
    }

    public override void generateAnswer(string answer, bool temp = true)
    {
        //答案生成需要发送给服务器
        levelController.setAnswer(answer, temp);
    }

    public override void shuffle()
    {
        base.shuffle();
        PPWebMsgManager.Instance.SendStrategy(0, 1);

    }

}
