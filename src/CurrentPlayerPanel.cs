/*
 * Shows a name in a UI text, then uses timed Invoke calls to fire the Animator's show and hide
 * triggers in turn.
 */
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.UI;

public class CurrentPlayerPanel : MonoBehaviour
{
    public Text PlayerText;

    private Animator _animator;

    // Use this for initialization
    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    public void ShowPlayer(string name, float delay = 0f,float time_to_show = 1f)
    {
        PlayerText.text = name;
        Invoke("Show", delay);
        // Hide is timed from this call, so delay 0.5 and time_to_show 1 hide at 1.5 seconds.
        Invoke("Hide", delay+ time_to_show);
    }

    void Show()
    {
        _animator.SetTrigger("show");
    }

    void Hide()
    {
        _animator.SetTrigger("hide");
    }
}
