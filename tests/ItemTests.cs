/*
 * Checks item configurations, chests and the daily gift against the Menu scene's
 * ChestAndDailySettings and the player's gold and characters. Each test restarts the Menu scene.
 * CheckPlayer resolves an item before its names, titles or values are read, and GiveToPlayer then
 * applies it and reports through its callback.
 */
using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using Xunit;

public class ItemTests
{
    static ChestAndDailySettings Settings => Play.Game.Config.ChestAndDailySettings;

    [Fact]
    public void AGoldItemGivesItsGold()
    {
        Play.Start("Menu");
        var item = new ItemConfiguration { ItemType = ItemType.Gold, Value = 1500 };
        item.CheckPlayer();
        Assert.Equal("gold_1500", item.RealName);
        // Gold titles group thousands with a space, so 1500 reads "1 500".
        Assert.Equal("1 500", item.GameTitle);
        bool? finished = null;
        item.GiveToPlayer(true, f => finished = f);
        Assert.Equal(1500, Singleton<Player>.Instance.Gold);
        Assert.False(finished);
    }

    [Fact]
    public void ACharacterItemOpensTheGroupsNextCharacterThenTurnsToGold()
    {
        Play.Start("Menu");
        var item = new ItemConfiguration { ItemType = ItemType.Character, Name = "Heroes" };
        item.CheckPlayer();
        // A character item named by its group resolves to a character of that group, here Knight.
        Assert.Equal("Knight", item.RealName);
        Assert.Equal(ItemType.Character, item.RealItemType);
        Assert.Equal("Heroes", new ItemConfiguration { ItemType = ItemType.Character, Name = "Heroes" }.GameTitle);
        Assert.Contains("Sound: wow", Play.Log(() => item.GiveToPlayer()));
        Assert.True(Play.Game.Config.GameSettings.GetCharacter("Knight").Opened);

        Play.Game.AddNewCharacter("Ninja");
        Play.Game.AddNewCharacter("King");
        // With Knight, Ninja and King all open the group has nothing left to give, so the item
        // turns into 200 gold with the gold pile icon.
        item.CheckPlayer();
        Assert.True(item.OnlyGold);
        Assert.Equal(new object[] { 200, "gold_pile", ItemType.Gold }, new object[] { item.Value, item.GameIcon.name, item.RealItemType });
        item.GiveToPlayer();
        Assert.Equal(200, Singleton<Player>.Instance.Gold);
    }

    [Fact]
    public void AChestItemOpensAChestAndFinishesWhenItCloses()
    {
        Play.Start("Menu");
        var item = new ItemConfiguration { ItemType = ItemType.Chest };
        item.CheckPlayer();
        Assert.Equal("Chest", item.GameTitle);
        // Seeding Unity's random generator makes the chest's draw repeatable. The draw is either
        // 100 gold or the Zombie character.
        Random.InitState(1);
        var finished = false;
        item.GiveToPlayer(false, f => finished = true);
        var popup = Play.Game.GetComponentInChildren<ChestPopup>();
        Assert.True(Singleton<Player>.Instance.Gold == 100 || Play.Game.Config.GameSettings.GetCharacter("Zombie").Opened);
        Assert.False(finished);
        // Clicking the popup closes it, and only then does the item report that it has finished.
        popup.GetComponent<UnityEngine.UI.Button>().OnPointerClick(null);
        Assert.True(finished);
    }

    [Fact]
    public void AChestDrawsByWeightAndGivesTheDrawFirst()
    {
        Play.Start("Menu");
        var chest = Settings.GetChest("Wooden");
        Random.InitState(7);
        // Makes 400 seeded draws of two items each; gold must be the first item in 260 to 340 of
        // them, that is 65 to 85 percent.
        var draws = Enumerable.Range(0, 400).Select(_ => chest.GetItems()).ToList();
        Assert.All(draws, d => Assert.Equal(2, d.Count));
        Assert.All(draws, d => Assert.NotNull(d[1].RealName));
        var gold = draws.Count(d => d[0].ItemType == ItemType.Gold);
        Assert.InRange(gold, 260, 340);
    }

    [Fact]
    public void ChestTimersAndTheBoostLock()
    {
        Play.Start("Menu");
        var chest = Settings.GetChest("Golden");
        Assert.True(chest.ChestAvailable());
        chest.ChestOpened();
        Assert.False(chest.ChestAvailable());
        // The wait is an hour counted from the opening; the range allows for the few seconds that
        // pass in between.
        Assert.InRange(chest.TimeToChest().TotalSeconds, 3590, 3600);
        Settings.ResetChests();
        Assert.True(chest.ChestAvailable());

        chest.BoostChestLock();
        // After a lock, one knock leaves the boost chest locked and a second knock opens it.
        // UnlockBoostChests opens it regardless of knocks.
        chest.BoostChestKnock();
        Assert.False(chest.IsBoostChestUnlock());
        chest.BoostChestKnock();
        Assert.True(chest.IsBoostChestUnlock());
        chest.BoostChestLock();
        Settings.UnlockBoostChests();
        Assert.True(chest.IsBoostChestUnlock());

        // An unknown chest name falls back to the first chest.
        Assert.Same(Settings.Chests[0], Settings.GetChest("none"));
    }

    [Fact]
    public void TheDailyGiftCyclesItsDaysAndUnlocksAtMidnight()
    {
        Play.Start("Menu");
        var daily = Settings.Daily;
        Assert.True(daily.DailyAvailable());
        Assert.Equal(50, daily.CurrentPrize().Value);
        daily.ClaimReward();
        Assert.False(daily.DailyAvailable());
        Assert.Equal(DateTime.Today.AddDays(1), daily.NextPrizeDateTime());
        daily.ResetDaily();
        Assert.True(daily.DailyAvailable());

        var prizes = Enumerable.Range(0, 8).Select(_ =>
        {
            var prize = daily.CurrentPrize();
            daily.ClaimReward();
            return prize;
        }).ToList();
        // One prize was already claimed, so the eight claims start at the second day. Skip(1) plus
        // Take(2) adding up to eight prizes means Days has seven entries, and after the seventh
        // the cycle wraps to the first.
        Assert.Equal(daily.Days.Skip(1).Concat(daily.Days.Take(2)), prizes);
    }

    [Fact]
    public void ADailyItemShowsItsStateThroughItsAnimator()
    {
        Play.Start("Menu");
        var go = new GameObject("Day");
        var animator = go.AddComponent<Animator>();
        var day = go.AddComponent<DailyItemOrigin>();
        Program.Run(0.02f);
        day.Unlock();
        day.Done();
        Assert.True(animator.Bools["Unlock"] && animator.Bools["Done"]);
        day.Activate();
        Assert.Equal((false, true), (animator.Bools["Unlock"], animator.Bools["Active"]));
        day.Unlock();
        day.Deactivate();
        // Deactivate clears Active and Unlock but leaves the Done flag that was set earlier.
        Assert.Equal((false, false, true), (animator.Bools["Unlock"], animator.Bools["Active"], animator.Bools["Done"]));
    }

    [Fact]
    public void TheNextDayUnlockFollowsTheDailyTime()
    {
        Play.Start("Menu");
        var daily = Settings.Daily;
        Assert.True(daily.IsAvailableUnlockNextDay);
        daily.ClaimReward();
        daily.DisableDailyUnlockNextDay();
        Assert.False(daily.IsAvailableUnlockNextDay);
        daily.ResetDailyUnlockNextDay();
        Assert.True(daily.IsAvailableUnlockNextDay);
    }
}
