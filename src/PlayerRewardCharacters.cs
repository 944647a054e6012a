/*
 * Progress reward paying 500 coins that counts how many characters in a chosen list the player has
 * opened, out of the list's size.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Characters", fileName = "RewardCharacters")]
public class PlayerRewardCharacters : PlayerReward
{
    public List<CharacterData> Characters;

    public PlayerRewardCharacters()
    {
        RewardType = PlayerRewardType.Characters;
        IsShowNumber = false;
        IsProgress = true;
        Coins = 500;
    }

    public override int TotalNumber()
    {
        return Characters.Count;
    }

    public override int Number()
    {
        // An empty list gives 0 without any lookups.
        if (Characters.Count <= 0)
            return 0;
        var openedNumber = 0;
        foreach (var characterData in Characters)
        {
            // Each entry is looked up by Name in the game settings, and that character is asked
            // whether it is opened.
            var character = Singleton<GameManager>.Instance.Config.GameSettings.GetCharacter(characterData.Name);
            if (character.Opened)
                ++openedNumber;
        }
        return openedNumber;
    }
}
