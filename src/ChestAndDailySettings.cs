/*
 * Chest and daily-reward settings. Each chest draws its contents by weighted random choice and
 * keeps its cooldown time and a lock counter in CustomPlayerPrefs under keys of the form Chest_
 * plus its Name, so chest names must be unique. The settings asset holds all the chests and the
 * daily configuration and offers bulk reset, bulk unlock and lookup by name.
 */
using System.Collections.Generic;
using UnityEngine;
using SubjectNerd.Utilities;
using UnityEngine.Purchasing;
using EasyMobile;

[System.Serializable]
public class ChestConfiguration
{
	public string Name;
	public bool Enabled;
    [Reorderable]
    public ChestItemConfiguration[] Items;
    /// <summary>
    /// Cooldown in seconds, 900 by default.
    /// </summary>
    public int Timer = 15 * 60;

	/// <summary>
	/// Returns every item once, with the weighted pick first and the rest shuffled behind it;
	/// CheckPlayer runs on each item before the list is returned.
	/// </summary>
	public List<ItemConfiguration> GetItems()
	{
		List<ItemConfiguration> result = new List<ItemConfiguration>();
		ItemConfiguration itemToChoose = null;
		float sum = 0f;
		foreach (var chestItemConfiguration in Items)
		{
		    sum += chestItemConfiguration.Probability;
		}
		// Weights need not sum to 1: with weights 1 and 3 the sum is 4, and a roll of 2.5 passes
		// the first running total of 1 and stops at 4, picking the second item. If every weight is
		// 0, the roll is 0 and the first item is chosen.
		var rand = Random.Range(0f, sum);
		sum = 0f;
		foreach (var chestItemConfiguration in Items)
		{
			sum += chestItemConfiguration.Probability;
			if(rand <= sum)
			{
				itemToChoose = chestItemConfiguration.Item;
				break;
			}
		}

		foreach (var item in Items)
		{
		    // Items are compared by reference, so any entry that shares the chosen item object is
		    // left out here.
		    if (item.Item != itemToChoose)
		    {
		        result.Add(item.Item);
		    }
		}

		result.Shuffle();
		result.Insert(0, itemToChoose);

        foreach (var item in result)
        {
            item.CheckPlayer();
        }

		return result;
	}

    protected string GetChestName(string Postfix = "")
    {
        return string.Format("Chest_{0}{1}", Name, Postfix);
    }

	public System.DateTime NextChestDateTime()
	{
		// An unset time reads as DateTime.MinValue, far in the past, so a chest that was never
		// opened is available.
		return CustomPlayerPrefs.GetDateTime(GetChestName(), System.DateTime.MinValue);
	}

	public System.TimeSpan TimeToChest()
	{
		var nextTime = NextChestDateTime();
		var now = System.DateTime.Now;
		return nextTime - now;
	}

	public void ResetChest()
	{
		// Backdating by twice the cooldown (1800 s at the default) makes the chest available at
		// once; any BonusContainer in the scene is also told to reset its chest.
		CustomPlayerPrefs.SetDateTime(GetChestName(), System.DateTime.Now - System.TimeSpan.FromSeconds(2 * Timer));
        BonusContainer container = UnityEngine.Object.FindObjectOfType<BonusContainer>();
        if (container != null)
            container.ResetChest();
	}

	public bool ChestAvailable()
	{
		return TimeToChest().TotalSeconds <= 0;
	}

    public void ChestOpened()
    {
        // Opening pushes availability Timer seconds ahead, which is 15 minutes at the default.
        CustomPlayerPrefs.SetDateTime(GetChestName(), System.DateTime.Now + System.TimeSpan.FromSeconds(Timer));
    }

    public void BoostChestLock()
    {
        // The counter starts at 2, so two knocks unlock the chest; IsBoostChestUnlock treats 0 or
        // less as unlocked.
        CustomPlayerPrefs.SetInt(GetChestName("Lock"), 2);
    }

    public void BoostChestKnock()
    {
        CustomPlayerPrefs.SetInt(GetChestName("Lock"), CustomPlayerPrefs.GetInt(GetChestName("Lock")) - 1);
    }

    public void BoostChestUnlock()
    {
        CustomPlayerPrefs.SetInt(GetChestName("Lock"), 0);
    }

    public bool IsBoostChestUnlock()
    {
        return CustomPlayerPrefs.GetInt(GetChestName("Lock")) <= 0;
    }
}

[CreateAssetMenu]
public class ChestAndDailySettings : ScriptableObject
{
	public List<ChestConfiguration> Chests;
    public DailyConfiguration Daily;
    public int MatchesForDaily = 1;

	public void ResetChests()
	{
		foreach (var chestConfiguration in Chests)
		{
			chestConfiguration.ResetChest();
		}
	}

    public void UnlockBoostChests()
    {
        foreach (var chestConfiguration in Chests)
        {
            chestConfiguration.BoostChestUnlock();
        }
    }

    public ChestConfiguration GetChestLevel()
	{
		// The int overload of Random.Range excludes the upper bound, so any index from 0 to Count
		// - 1 can come up.
		return Chests[Random.Range(0, Chests.Count)];
	}

	public ChestConfiguration GetChest(string name)
	{
	    foreach (var chestConfiguration in Chests)
	    {
	        if (chestConfiguration.Name == name)
	        {
	            return chestConfiguration;
	        }
	    }
		// An unknown name falls back to the first chest.
		return Chests[0];
	}
}
