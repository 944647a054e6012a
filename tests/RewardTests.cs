/*
 * Checks player rewards and character prices in the Menu scene. Rewards count gold, opened daily
 * gifts and opened characters, and the rewards screen lists them. Characters open by gold,
 * subscription or store purchase. Rewards are looked up by name through Reward.
 */
using System;
using System.Linq;
using Xunit;

public class RewardTests
{
    static PlayerReward Reward(string name) => Play.Game.PlayerRewards.List.First(r => r.name == name);

    [Fact]
    public void ComputedRewardsCountGoldCharactersAndDailyGiftsAndEndWhenReached()
    {
        Play.Start("Menu");
        Singleton<Player>.Instance.AddGold(7000);
        Play.Game.Config.ChestAndDailySettings.Daily.OpenedDailyNumber = 8;
        Play.Game.AddNewCharacter("Knight");
        Play.Game.AddNewCharacter("Zombie");
        // The counts follow the state set above: 7000 gold, 8 daily gifts, and Knight and Zombie
        // opened.
        Assert.Equal(new[] { 7000, 8, 2, 1 }, new[] { "Gold Collector", "Bounty Hunter", "Zombie Family", "Heroes" }.Select(n => Reward(n).Number()));
        // Gold Collector is no longer reachable at 7000 gold, while Heroes at 1 and Winner still
        // are.
        Assert.False(Reward("Gold Collector").IsReachable());
        Assert.True(Reward("Heroes").IsReachable() && Reward("Winner").IsReachable());

        Play.Game.AddNewCharacter("Ninja");
        Play.Game.AddNewCharacter("King");
        // With all three heroes open, Heroes reads 3 of 3 and is no longer reachable.
        Assert.Equal((3, 3, false), (Reward("Heroes").Number(), Reward("Heroes").TotalNumber(), Reward("Heroes").IsReachable()));
    }

    [Fact]
    public void TheRewardsScreenListsEveryReward()
    {
        Play.Start("Menu", setup: () => Play.Rewards.WinsNumber = 2);
        var screen = UnityEngine.Object.FindObjectOfType<PlayerRewardsScreen>();
        var shown = screen.RewardsContextContainer.GetComponentsInChildren<PlayerRewardTemplate>();
        // All 11 rewards get a template. Winner shows a bare count, while Gladiator shows its
        // count over its target of 10.
        Assert.Equal(11, shown.Length);
        Assert.Equal(new[] { "Winner", "2" }, new[] { shown[0].NameText.text, shown[0].NumberText.text });
        Assert.Equal(new[] { "Gladiator", "0/10" }, new[] { shown[5].NameText.text, shown[5].NumberText.text });
        Assert.Equal(11, screen.GetComponentInChildren<UnityEngine.UI.Extensions.VerticalScrollSnap>().StartingScreen);
    }

    [Fact]
    public void ASubscriptionOpensItsCharacterAndAMoneyCharacterShowsItsStorePrice()
    {
        Play.Start("Menu");
        var settings = Play.Game.Config.GameSettings;
        var king = settings.GetCharacter("King");
        Assert.False(king.Opened);
        CustomPlayerPrefs.SetDateTime("DiamondMembershipExpiredDate", DateTime.Now.AddHours(1));
        Assert.True(king.Opened);
        Assert.False(settings.GetCharacter("Ninja").Opened);
        // Ninja's price is the store's formatted price text.
        Assert.Equal("USD 1.99", settings.GetCharacter("Ninja").MoneyValue);
    }

    [Fact]
    public void OnlyGoldCharactersCanBeBoughtWithEnoughGold()
    {
        Play.Start("Menu");
        var settings = Play.Game.Config.GameSettings;
        var skeleton = settings.GetCharacter("Skeleton");
        // Skeleton costs 500 gold: 499 is not enough, 500 is.
        Singleton<Player>.Instance.AddGold(499);
        Assert.False(skeleton.CanBeBoughtWithGold());
        Singleton<Player>.Instance.AddGold(1);
        Assert.True(skeleton.CanBeBoughtWithGold());
        Assert.False(settings.GetCharacter("Mummy").CanBeBoughtWithGold());
        // One string per character in list order: either a gold price or a label saying how the
        // character opens.
        Assert.Equal(new[] { "0", "500", "Only in chests", "Only in daily", "Only for money", "Subscription" },
            settings.Characters.Select(c => c.OpenTypeAsString()));
    }
}
