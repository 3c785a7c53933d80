/*
 * Switches the object's active state instead of tweening: Play applies isActive and Reverse
 * applies its opposite.
 */
using UnityEngine;

public class TweenActive : TweenAnimation {

    public bool isActive;

    public override void Play()
    {
        if (isActive)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }

    public override void Reverse()
    {
        if (!isActive)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }
}
