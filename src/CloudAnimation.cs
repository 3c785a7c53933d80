/*
 * Scrolls this object horizontally at speed units per second while isMove is set. It moves
 * rightward until its world x reaches endPos, or leftward past endPos when isReverce is set, then
 * jumps back to startPos's x and repeats. Translate uses the object's own axes while the checks
 * use world x, so a rotated object moves off the tested axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudAnimation : MonoBehaviour
{
    public Transform startPos;

    public Transform endPos;

    public bool isMove = false;

    public bool isReverce = false;

    public float speed;

    // Update is called once per frame
    void Update()
    {
        if (isMove)
        {
            if (!isReverce)
            {
                if (transform.position.x < endPos.position.x)
                {
                    transform.Translate(Vector3.right * speed * Time.deltaTime);
                }
                else
                {
                    transform.position = new Vector3(startPos.position.x, transform.position.y, transform.position.z);
                }
            }
            else
            {
                if (transform.position.x > endPos.position.x)
                {
                    transform.Translate(-Vector3.right * speed * Time.deltaTime);
                }
                else
                {
                    transform.position = new Vector3(startPos.position.x, transform.position.y, transform.position.z);
                }
            }

        }
    }
}
