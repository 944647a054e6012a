/*
 * Drives a main-menu mode button that unlocks once the player's win count reaches a threshold from
 * game settings. SetState loads the threshold, label and "already pressed" flag for a button type,
 * and OnEnable compares WinsCount with OldWinsCount from StatisticsManager to choose a plain
 * locked or unlocked display, or an animated counter step or unlock scheduled with Invoke one
 * second later. Counter and Unlock start those animations; CounterUp copies WinsCount into
 * OldWinsCount and UnlockEndAnimation shows the final unlocked look. SetEnabled applies the locked
 * or unlocked look.
 */
using System;
using System.Linq;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class MainMenuButton : MonoBehaviour
{
    public Sprite ButtonSprite;
    public Sprite DisabledButtonSprite;

    public Sprite IconSprite;
    public Sprite DisabledIconSprite;

    public Text LabelText;

    public Image Icon;
    public Image Lock;
    
    public Button Button;
    public MainMenuButtonType ButtonType;

    public Color TextColor;
    public Color DisabledTextColor;

    public GameObject DisabledHintText;

    public Animator PlayAnimator;

    public SkeletonAnimation SkeletonAnimation;

    public int NeedWins;
    public string LabelTextString;
    public bool IsAlreadyPressed;

    void Awake()
    {
        if (Button == null)
            Button = GetComponent<Button>();
    }

    private void SetState(MainMenuButtonType buttonType)
    {
        // The -1 default applies to None, so WinsCount >= NeedWins always holds for it;
        // LabelTextString and IsAlreadyPressed are not reset, so for None they keep the previous
        // type's values.
        NeedWins = -1;
        switch (buttonType)
        {
            case MainMenuButtonType.Play:
                NeedWins = 0;
                LabelTextString = "Play".Localized();
                // Play needs no wins and counts as already pressed, so it never gets the looping
                // Click_me animation.
                IsAlreadyPressed = true;
                break;
            case MainMenuButtonType.Birds:
                NeedWins = GameManager.Instance.Config.GameSettings.OpenDucksWins;
                LabelTextString = "Birds".Localized();
                IsAlreadyPressed = StatisticsManager.Instance.IsDucksButtonPressed;
                break;
            case MainMenuButtonType.Multiplayer:
                NeedWins = GameManager.Instance.Config.GameSettings.OpenMultiplayerWins;
                LabelTextString = "Online PVP".Localized();
                IsAlreadyPressed = StatisticsManager.Instance.IsMultiplayerButtonPressed;
                break;
            case MainMenuButtonType.Tournament:
                NeedWins = GameManager.Instance.Config.GameSettings.OpenTournamentWins;
                LabelTextString = "Tournament".Localized();
                IsAlreadyPressed = StatisticsManager.Instance.IsTournamentButtonPressed;
                break;
        }
    }

    /// <summary>
    /// Returns true if any button type's threshold is being crossed by this win increase, not only
    /// this button's; for example OldWinsCount 2, WinsCount 3 and a Birds threshold of 3 give true
    /// even on a Tournament button. SetState overwrites NeedWins and the label while looping, so it
    /// is restored to ButtonType on both exits, because OnEnable reads those fields afterwards.
    /// </summary>
    public bool IsUnlockState()
    {
        var typeList = Enum.GetValues(typeof(MainMenuButtonType)).Cast<MainMenuButtonType>();
        foreach (var buttonType in typeList)
        {
            SetState(buttonType);
            if (IsChangeWinsCount() && StatisticsManager.Instance.WinsCount >= NeedWins)
            {
                SetState(ButtonType);
                return true;
            }
        }
        SetState(ButtonType);
        return false;
    }

    private bool IsChangeWinsCount()
    {
        // True when wins rose since OldWinsCount was stored and the old count was still below this
        // threshold; with NeedWins 5, OldWinsCount 2 and WinsCount 3 it holds, but with
        // OldWinsCount 5 it does not.
        return StatisticsManager.Instance.OldWinsCount < StatisticsManager.Instance.WinsCount 
            && StatisticsManager.Instance.OldWinsCount < NeedWins;
    }

    private string LocalizedWinsText()
    {
        // {0} is the shown win count and {1} the threshold, giving for example "3/5 Wins".
        return "{0}/{1} Wins".Localized();
    }

    void OnEnable()
    {
        StopAllCoroutines();
        SetState(ButtonType);

        if (IsChangeWinsCount())
        {
            if (StatisticsManager.Instance.WinsCount >= NeedWins)
            {
                // The threshold was crossed by this increase, so Unlock runs one second later.
                Invoke("Unlock", 1f);
            }
            else
            {
                SetEnabled(false);
                // The starting value is WinsCount - 1; CounterUp later writes the current count,
                // so with 3 wins of 5 the label goes from "2/5 Wins" to "3/5 Wins".
                LabelText.text = string.Format(LocalizedWinsText(),
                    StatisticsManager.Instance.WinsCount - 1,
                    NeedWins);
                // With OldWinsCount 0 no counter step is scheduled and the label keeps the
                // WinsCount - 1 value.
                if (StatisticsManager.Instance.OldWinsCount != 0)
                {
                    // When another button is unlocking from the same increase, the counter step is
                    // skipped and the final count is shown at once.
                    if ((!IsUnlockState()))
                    {
                        Invoke("Counter", 1f);
                    }
                    else
                    {
                        LabelText.text = string.Format(LocalizedWinsText(),
                            StatisticsManager.Instance.WinsCount,
                            NeedWins);
                    }
                }
            }
        }
        else
        {
            // Wins did not change, or the threshold was already passed before, so the state is
            // shown without the counter or unlock step.
            if (StatisticsManager.Instance.WinsCount >= NeedWins)
            {
               
                    SetEnabled(true);
                if (LabelTextString.Length > 0)
                {
                    LabelText.text = LabelTextString;
                }
                if (SkeletonAnimation != null)
                {
                    // Makes sure the Spine AnimationState is set up before UnlockEndAnimation uses
                    // it; false keeps an already initialized skeleton as it is.
                    SkeletonAnimation.Initialize(false);

                    UnlockEndAnimation();

                }
            }
            else
            {
                SetEnabled(false);
                LabelText.text = string.Format(LocalizedWinsText(), 
                    StatisticsManager.Instance.WinsCount, 
                    NeedWins);
            }
        }
    }

    [ContextMenu("Play Counter")]
    public void PlayCounter()
    {
        SkeletonAnimation.ClearState();
        SkeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = 100;
        SetEnabled(false);
        // Editor test: with NeedWins 5 this sets WinsCount 4 and OldWinsCount 3, so OnEnable takes
        // the counter path; it overwrites the real statistics values.
        StatisticsManager.Instance.WinsCount = NeedWins - 1;
        StatisticsManager.Instance.OldWinsCount = NeedWins - 2;
        OnEnable();
    }
    [ContextMenu("Play Unlock")]
    public void PlayUnlock()
    {
        SkeletonAnimation.ClearState();
        SkeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = 100;
        SetEnabled(false);
        // With NeedWins 5 this sets WinsCount 5 and OldWinsCount 4, so OnEnable takes the delayed
        // unlock path.
        StatisticsManager.Instance.WinsCount = NeedWins;
        StatisticsManager.Instance.OldWinsCount = NeedWins - 1;
        OnEnable();
    }

    public void Counter()
    {
        if (PlayAnimator != null)
        {
            PlayAnimator.enabled = true;
            PlayAnimator.SetTrigger("IsCounter");
        }

        if (SkeletonAnimation != null)
        {
            SkeletonAnimation.AnimationState.SetAnimation(0, "Counter_up", false);
        }

        SetEnabled(false);
    }

    public void Unlock()
    {
        if (PlayAnimator != null)
        {
            PlayAnimator.enabled = true;
            PlayAnimator.SetTrigger("IsUnlock");
        }

        if (SkeletonAnimation != null)
        {
            // Order 100 draws the unlock animation above the 0 or 1 that UnlockEndAnimation sets
            // afterwards.
            SkeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = 100;
            SkeletonAnimation.AnimationState.SetAnimation(0, "Unlock", false);
        }
    }

    public void UnlockEnd()
    {
        SetEnabled(true);
    }

    public void UnlockEndAnimation()
    {
        // An already pressed button shows no animation at order 1; otherwise Click_me loops at
        // order 0 to draw attention.
        if (IsAlreadyPressed)
        {
            SkeletonAnimation.ClearState();
            SkeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = 1;
        }
        else
        {
            SkeletonAnimation.AnimationState.SetAnimation(0, "Click_me", true);
            SkeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = 0;
        }
        LabelText.text = LabelTextString;
        if (PlayAnimator != null)
            PlayAnimator.enabled = false;
        SetEnabled(true);
    }

    public void CounterUp()
    {
        // Storing WinsCount as OldWinsCount makes IsChangeWinsCount false on later enables, so the
        // counter step does not replay.
        StatisticsManager.Instance.OldWinsCount = StatisticsManager.Instance.WinsCount;
        LabelText.text = string.Format(LocalizedWinsText(), StatisticsManager.Instance.WinsCount, NeedWins);
    }

    /// <summary>
    /// Button must be set, which Awake fills from this object if left empty; the lock is visible
    /// only while disabled, and PlayAnimator is switched off only when enabling.
    /// </summary>
    private void SetEnabled(bool isEnabled)
    {
        if (isEnabled)
        {
            if (PlayAnimator != null)
            {
                PlayAnimator.enabled = false;
            }
        }

        Button.interactable = isEnabled;

        Icon.sprite = isEnabled ? IconSprite : DisabledIconSprite;

        LabelText.color = isEnabled ? TextColor : DisabledTextColor;

        Lock.gameObject.SetActive(!isEnabled);

        if (DisabledHintText != null)
        {
            DisabledHintText.SetActive(!isEnabled);
        }
    }

    public enum MainMenuButtonType
    {
        None,
        Play,
        Birds,
        Multiplayer,
        Tournament,
    }


}
