/*
 * Drives an item's Animator through bool parameters: Activate and Deactivate both clear Unlock
 * before setting Active, Unlock sets it, and Done marks completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyItemOrigin : MonoBehaviour
{
    public Animator animator;
    public Image TodayBG;
    public Image TodayFrame;

    void Start()
    {
        // Replaces any Animator assigned in the Inspector with the one on this GameObject.
        animator = GetComponent<Animator>();
    }

    [ContextMenu("Done")]
    public void Done()
    {
        animator.SetBool("Done", true);
    }

    [ContextMenu("Activate")]
    public void Activate()
    {
        animator.SetBool("Unlock", false);
        animator.SetBool("Active", true);
    }

    [ContextMenu("Deactivate")]
    public void Deactivate()
    {
        animator.SetBool("Unlock", false);
        animator.SetBool("Active", false);
    }

    public void Unlock()
    {
        animator.SetBool("Unlock", true);
    }

    public void AnimationEnd()
    {

    }
}
