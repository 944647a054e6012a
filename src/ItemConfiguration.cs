/*
 * Reward items (gold, a character or a chest) used by chests and the daily cycle. CheckPlayer must
 * run before the display and grant members, because it fills the unserialized RealName and
 * OnlyGold, and it turns a character reward whose group lookup finds nothing into gold. GameIcon,
 * RealItemType and GameTitle then describe what the player will actually get. GiveToPlayer grants
 * it and reports completion through an optional callback.
 */
using UnityEngine;

public enum ItemType
{
    Gold, Character, Chest
}

[System.Serializable]
public class ItemConfiguration
{
    public ItemType ItemType;
    public string Name;
    public int Value;
    public Sprite Icon;
    /// <summary>
    /// NonSerialized keeps these two fields out of the asset, so they start at their defaults until
    /// CheckPlayer sets them.
    /// </summary>
    [System.NonSerialized]
    public bool OnlyGold;
    [System.NonSerialized]
    public string RealName;

    public void CheckPlayer()
    {
        switch (ItemType)
        {
            case ItemType.Gold:
                RealName = "gold_" + Value;
                break;
            case ItemType.Character:
                // Name is looked up here as a character group, and the first character returned
                // supplies RealName.
                var characters = Singleton<GameManager>.Instance.Config.GameSettings.GetCharacterGroup(Name, true, true);
                if (characters.Count > 0)
                {
                    OnlyGold = false;
                    RealName = characters[0].Name;
                }
                else
                {
                    // With no character to give, the reward becomes gold: it gets a gold-pile icon
                    // if none is set, and 200 gold if Value is 0.
                    OnlyGold = true;
                    RealName = "gold_" + Value;
                    if (!Icon)
                        Icon = Resources.Load<Sprite>("Icons/gold_pile");
                    if (Value == 0)
                        Value = 200;
                }
                break;
            case ItemType.Chest:
                RealName = "Chest";
                break;
        }
    }

    public Sprite GameIcon
    {
        get
        {
            // A character reward shows the actual character's game icon, or null when RealName
            // matches no character.
            if (ItemType == ItemType.Character && !OnlyGold)
            {
                var realCharacterData = Singleton<GameManager>.Instance.Config.GameSettings.GetCharacter(RealName);
                if (realCharacterData)
                {
                    return realCharacterData.GameIcon;
                }
                return null;
            }
            return Icon;
        }
    }

    public ItemType RealItemType
    {
        get
        {
            // A character reward that was turned into gold reports Gold.
            if (ItemType == ItemType.Gold || OnlyGold)
            {
                return ItemType.Gold;
            }
            if (ItemType == ItemType.Character)
            {
                return ItemType.Character;
            }
            if (ItemType == ItemType.Chest)
            {
                return ItemType.Chest;
            }

            return ItemType.Gold;
        }
    }

    public string GameTitle
    {
        get
        {
            if (RealItemType == ItemType.Gold || OnlyGold)
            {
                // The format's literal spaces group digits in threes, and Trim removes the spaces
                // left by unused groups, so 1234567 shows as 1 234 567.
                return Value.ToString("# ### ### ### ###").Trim();
            }
            if (RealItemType == ItemType.Character)
            {
                var realCharacterData = Singleton<GameManager>.Instance.Config.GameSettings.GetCharacter(RealName);
                // An empty Title falls back to the character's Name; otherwise the Title is
                // localized.
                if (realCharacterData)
                    return realCharacterData.Title != string.Empty ? realCharacterData.Title.Localized() : realCharacterData.Name;
            }
            if (RealItemType == ItemType.Chest)
            {
                return "Chest".Localized();
            }

            // Reached by a character reward whose RealName matches no character.
            return Name;
        }
    }

    public void GiveToPlayer(bool mute_sounds = false, System.Action<bool> onFinished = null)
    {
        switch (ItemType)
        {
            case ItemType.Gold:
		        // mute_sounds only suppresses the reward sound; the gold is added either way.
		        if (mute_sounds == true)
		            Singleton<Player>.Instance.AddGold(Value);
		        else
		        {
		            Singleton<Player>.Instance.AddGold(Value);
		            Singleton<SoundManager>.Instance.PlayEffect(SoundManager.Effects.RewardGold);
		        }
                // Gold and character grants finish at once, so the callback runs immediately with
                // false.
                if (onFinished != null)
                    onFinished(false);
                break;
            case ItemType.Character:
                if (OnlyGold)
                {
                    Singleton<Player>.Instance.AddGold(Value);
                    if (mute_sounds == false)
                        Singleton<SoundManager>.Instance.PlayEffect(SoundManager.Effects.RewardGold);
                }
                else
                {
                    // Grants RealName, the character picked by CheckPlayer, rather than the group
                    // Name.
                    Singleton<GameManager>.Instance.AddNewCharacter(RealName);
                    if (mute_sounds == false)
                        Singleton<SoundManager>.Instance.PlayEffect(new[] {
                        Singleton<GameManager>.Instance.Config.GameSettings.Wow1Sound,
                        Singleton<GameManager>.Instance.Config.GameSettings.Wow2Sound });
                }
                if (onFinished != null)
                    onFinished(false);
                break;
            case ItemType.Chest:
                var popup = Singleton<GameManager>.Instance.ShowChestPopup(string.Empty, "menu");
                if (onFinished != null)
                {
                    // For a chest, the callback waits for the popup's OnFinished event; if the
                    // popup has no ChestPopup component, the callback is never called.
                    var chestPopup = popup.GetComponent<ChestPopup>();
                    if (chestPopup != null)
                        chestPopup.OnFinished += () => { onFinished(false); };
                }
                break;
        }
    }
}

[System.Serializable]
public class ChestItemConfiguration
{
    public ItemConfiguration Item;
    /// <summary>
    /// Relative weight for ChestConfiguration.GetItems; weights are not normalized, so 1 and 3 mean
    /// 25% and 75%.
    /// </summary>
    public float Probability = 0;
}
