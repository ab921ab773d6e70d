/*
 * Stops the animator and hides its own object when an animation finishes.
 */
using UnityEngine;

public class Power : MonoBehaviour
{
    public Animator animator;


    public void PlayComplete()
    {
        animator.enabled = false;
        gameObject.SetActive(false);
    }
}
