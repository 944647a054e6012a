using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RewardTests
{
    [Fact]
    public void RewardsFollowTheSavedCountersGoldAndCharacters()
    {
        Play.Start("Menu");
        var rewards = Play.Rewards;
        rewards.WinsNumber = 1;
        rewards.TryhardNumber = 2;
        rewards.HeadshotNumber = 3;
        rewards.FatalityNumber = 4;
        rewards.PVPWinNumber = 10;
        rewards.KilledDucksNumber = 6;
        Singleton<Player>.Instance.AddGold(7000);
        Play.Game.Config.ChestAndDailySettings.Daily.OpenedDailyNumber = 8;
        Play.Game.AddNewCharacter("Knight");
        Play.Game.AddNewCharacter("Zombie");

        var list = Play.Game.PlayerRewards.List;
        Assert.Equal(new[] { 1, 1, 2, 3, 4, 10, 6, 7000, 8, 2, 1 }, list.Select(r => r.Number()));
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 10, 100, 0, 10, 6, 3 }, list.Select(r => r.TotalNumber()));
        Assert.Equal(new[] { true, true, true, true, true, false, true, false, true, true, true }, list.Select(r => r.IsReachable()));
    }

    [Fact]
    public void TheRewardsScreenListsEveryReward()
    {
        Play.Start("Menu", setup: () => Play.Rewards.WinsNumber = 2);
        var screen = UnityEngine.Object.FindObjectOfType<PlayerRewardsScreen>();
        var shown = screen.RewardsContextContainer.GetComponentsInChildren<PlayerRewardTemplate>();
        Assert.Equal(11, shown.Length);
        Assert.Equal(new[] { "Winner", "2" }, new[] { shown[0].NameText.text, shown[0].NumberText.text });
        Assert.Equal(new[] { "Gladiator", "0/10" }, new[] { shown[5].NameText.text, shown[5].NumberText.text });
        Assert.Equal(11, screen.GetComponentInChildren<UnityEngine.UI.Extensions.VerticalScrollSnap>().StartingScreen);
    }

    [Fact]
    public void CharactersOpenByPurchaseOrSubscriptionAndSaveTheirCounters()
    {
        Play.Start("Menu");
        var settings = Play.Game.Config.GameSettings;
        var king = settings.GetCharacter("King");
        var ninja = settings.GetCharacter("Ninja");
        Assert.False(king.Opened);
        CustomPlayerPrefs.SetDateTime("DiamondMembershipExpiredDate", DateTime.Now.AddHours(1));
        Assert.True(king.Opened);
        Assert.False(ninja.Opened);
        ninja.Restore();
        Assert.False(ninja.Opened);
        Assert.Equal("USD 1.99", ninja.MoneyValue);

        ninja.Shares = 2;
        ninja.AdsWatched = 3;
        ninja.FriendsInvited = 4;
        Assert.Equal(new[] { 2, 3, 4 }, new[] { PlayerPrefs.GetInt("NinjaShares"), PlayerPrefs.GetInt("NinjaAds"), PlayerPrefs.GetInt("NinjaFB") });
        Assert.Equal(0, settings.GetCharacter("King").Shares);
    }

    [Fact]
    public void OnlyGoldCharactersCanBeBoughtWithEnoughGold()
    {
        Play.Start("Menu");
        var settings = Play.Game.Config.GameSettings;
        var skeleton = settings.GetCharacter("Skeleton");
        Singleton<Player>.Instance.AddGold(499);
        Assert.False(skeleton.CanBeBoughtWithGold());
        Singleton<Player>.Instance.AddGold(1);
        Assert.True(skeleton.CanBeBoughtWithGold());
        Assert.False(settings.GetCharacter("Mummy").CanBeBoughtWithGold());
        Assert.Equal(new[] { "0", "500", "Only in chests", "Only in daily", "Only for money", "Subscription" },
            settings.Characters.Select(c => c.OpenTypeAsString()));
    }
}
