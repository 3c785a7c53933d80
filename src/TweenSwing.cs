/*
 * Each tweenSwing event plays one of two button animations in turn, starting with ButtonRound. The
 * listener is added in Awake and removed on destroy.
 */
using UnityEngine;
using SeventyOneSquared;

public class TweenSwing : MonoBehaviour
{
    public PDUnity particle;
    public Animator animator;
    bool switchButton;

    void Awake()
    {
        Global.eventDispatcher.addEventListener("tweenSwing", Play);
        switchButton = false;
    }

    void OnDestroy()
    {
        Global.eventDispatcher.removeEventListener("tweenSwing", Play);
    }

    void Play(Event evt)
    {
        if (switchButton)
        {
            animator.Play("ButtonSwing");
        }
        else
        {
            animator.Play("ButtonRound");
        }

        // Flips the flag so the next event plays the other animation.
        switchButton = !switchButton;

    }

}
