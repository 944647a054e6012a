using UnityEngine;

/// <summary>
/// The character shown in the menu, playing a random interaction now and then.
/// </summary>
public class CurrentCharacterShowcase : MonoBehaviour
{
    public bool DisableRandomInteraction;
    public SpineController SpineController;
    public float InteractionDelay = 5f;

    private float _timer;

    public void UpdateCharacter(bool interact)
    {
        _timer = InteractionDelay;
        if (interact)
            SpineController.RandomInteraction(false);
    }

    private void Update()
    {
        if (DisableRandomInteraction)
            return;
        _timer -= Time.deltaTime;
        if (_timer <= 0f)
            UpdateCharacter(true);
    }
}
