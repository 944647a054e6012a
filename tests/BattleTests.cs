/*
 * Drives whole battles through the shared BattleManager. Each test restarts the Battle scene with
 * Play.Start, and its setup can change saved state before the scene loads. It then fires throws,
 * passes moves or calls the debug controller, and checks health, turn order, layers, statistics
 * and rewards. Throw derives launch velocities from PlayerA's weapon origin so that a shot lands
 * where a test wants it. The landscape test needs no scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    static BattleManager Battle => BattleManager.Instance;

    /// <summary>The speed at 45 degrees from the player's hand that lands on the point.</summary>
    static Vector3 Throw(Vector3 target, float slope = 1f)
    {
        var origin = Battle.PlayerA.SpineController.WeaponOrigin.position;
        var dx = target.x - origin.x;
        // For a 45-degree launch, y = dx - g*dx²/v², so v² = g*dx²/(dx - dy); with dx = 10 and dy
        // = 0 this gives v = sqrt(98.1), about 9.9. The target must lie below the 45-degree line
        // through the origin (dx > dy), or the root gets a zero or negative argument.
        var speed = Mathf.Sqrt(9.81f * dx * dx / (dx - (target.y - origin.y)));
        return speed * new Vector3(1f, slope, 0f).normalized;
    }

    [Fact]
    public void AThrowHitsTheBodyOrTheHeadOrMissesAsItsArcSays()
    {
        Play.Start("Battle", setup: () => Play.Statistics.MatchesCount = 1);
        var bot = Battle.PlayerB;
        Assert.Equal(100, bot.Health);
        var body = Battle.PlayerA.Fire(Throw(bot.transform.position), 0.5f, 45f);
        Assert.Equal((false, 1, 0, 25), (body.Miss, body.Hits, body.Headshots, body.Damage));
        Assert.Equal(75, bot.Health);
        // Firing ends PlayerA's move, so the bot becomes current and is moved onto the
        // CurrentCharacter layer.
        Assert.Same(bot, Battle.CurrentPlayer);
        Assert.Equal(LayerMask.NameToLayer("CurrentCharacter"), bot.gameObject.layer);

        Battle.UpdateMove();
        // Aiming 1.35 units above the bot's position lands on the head, which scores a headshot
        // for 50 damage, twice the body hit.
        var head = Battle.PlayerA.Fire(Throw(bot.transform.position + new Vector3(0f, 1.35f, 0f)), 0.5f, 45f);
        Assert.Equal((1, 50), (head.Headshots, head.Damage));
        Battle.UpdateMove();
        // At 70 percent of the landing speed the arc falls short, so health stays at 100 - 25 - 50
        // = 25.
        var miss = Battle.PlayerA.Fire(Throw(bot.transform.position) * 0.7f, 0.3f, 45f);
        Assert.True(miss.Miss);
        Assert.Equal(25, bot.Health);
    }

    [Fact]
    public void ThePlayersDragThrowsAndTheBotAnswers()
    {
        Play.Start("Battle", setup: () => Play.Game.MatchConfig.Bot.StartDifficultyMin = Play.Game.MatchConfig.Bot.StartDifficultyMax = 1f);
        var log = Play.Log(() =>
        {
            Program.Drag(640, 360, 460, 180);
            // Within 1.1 s the player's throw resolves and the bot throws back. The move then
            // returns to PlayerA with aiming enabled again.
            Program.Run(1.1f);
        });
        Assert.Contains("Player throws: Bot hit", log);
        Assert.Single(Battle.PlayerA.Throws);
        Assert.False(Battle.PlayerB.Throws.Single().Miss);
        Assert.True(Battle.PlayerA.Health < 100);
        Assert.Same(Battle.PlayerA, Battle.CurrentPlayer);
        Assert.True(Battle.AimController.AbleToAttack);
    }

    [Fact]
    public void TheMovePassesWhenItsTimeRunsOut()
    {
        Play.Start("Battle");
        // With 0.5 s on the timer, running 0.4 s leaves 0.1 s, so the move stays with PlayerA and
        // the label reads 1. Another 0.2 s runs the timer out, passes the move to the bot and
        // clears the label.
        Battle.CurrentMoveTimer = 0.5f;
        Program.Run(0.4f);
        Assert.Same(Battle.PlayerA, Battle.CurrentPlayer);
        Assert.Equal("1", Object.FindObjectOfType<MoveTimer>().GetComponent<UnityEngine.UI.Text>().text);
        Program.Run(0.2f);
        Assert.Same(Battle.PlayerB, Battle.CurrentPlayer);
        Assert.Equal("", Object.FindObjectOfType<MoveTimer>().GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void AKillGivesTheFatalityMoveThenTheEndCountsItAndFiresTheMatchEvent()
    {
        Play.Start("Battle", setup: () => Play.Statistics.MatchesCount = 2);
        var debug = Object.FindObjectOfType<CharacterDebugController>();
        debug.SetEnemyHealthToZero();
        Assert.True(Battle.InFatality);
        Assert.Same(Battle.PlayerA, Battle.CurrentPlayer);
        // The fatality shot ends the match: the match count set to 2 in setup becomes 3, one win
        // is counted, and the win, fatality and headshot rewards each get one.
        debug.FireBestShot();

        var battle = Singleton<BattleConfiguration>.Instance;
        Assert.True(battle.GameEnded && battle.PlayerWon);
        Assert.Equal((3, 1), (Play.Statistics.MatchesCount, Play.Statistics.WinsCount));
        Assert.Equal((1, 1, 1, 0), (Play.Rewards.WinsNumber, Play.Rewards.FatalityNumber, Play.Rewards.HeadshotNumber, Play.Rewards.TryhardNumber));
        Assert.Contains(Play.Game.GetComponentsInChildren<UnityEngine.Canvas>(), c => c.name == "RatingPopup");
    }

    [Fact]
    public void AKillDuringTheBotsMoveCancelsItsQueuedThrow()
    {
        Play.Start("Battle");
        Battle.UpdateMove();
        Assert.Same(Battle.PlayerB, Battle.CurrentPlayer);
        // The 1.5 s wait gives the bot's pending throw time to fire; the log must still show no
        // bot throw.
        var log = Play.Type("menu CharacterDebugController.SetEnemyHealthToZero", "wait 1.5");
        Assert.DoesNotContain("Bot throws", log);
        Assert.Same(Battle.PlayerA, Battle.CurrentPlayer);
        Assert.Contains("Battle won", Play.Type("menu CharacterDebugController.FireBestShot"));
    }

    [Fact]
    public void ALandscapeValueOfZeroGivesTheDefaultAndAnUnknownNameWarns()
    {
        // GetFloat and GetInt treat zero as unset. Width 30 and RandomSeed 4 come back as set,
        // while the unset Height and a new landscape's RandomSeed give the defaults 12 and 9.
        var landscape = new BattleMatchLandscape { Width = 30f, RandomSeed = 4 };
        Assert.Equal((30f, 12f), (landscape.GetFloat("Width", 20f), landscape.GetFloat("Height", 12f)));
        Assert.Equal((4, 9), (landscape.GetInt("RandomSeed", 7), new BattleMatchLandscape().GetInt("RandomSeed", 9)));
        Assert.Contains("Warning: Depth", Play.Log(() => Assert.Null(landscape.GetObject("Depth", 1f))));
    }

    [Fact]
    public void LosingCountsATryHardAndLeavingGoesBackToTheMenu()
    {
        Play.Start("Battle", setup: () => Singleton<GameManager>.Instance.SelectedGameType = BattleTypeEnum.OnlinePVP);
        // With PlayerA already at zero health, the first UpdateMove still passes the move to the
        // bot, and the second ends the battle as a loss.
        Battle.PlayerA.Health = 0;
        Battle.UpdateMove();
        Assert.Same(Battle.PlayerB, Battle.CurrentPlayer);
        Battle.UpdateMove();
        Assert.Equal((0, 1, 0), (Play.Statistics.WinsCount, Play.Rewards.TryhardNumber, Play.Rewards.PVPWinNumber));
        Assert.False(Singleton<BattleConfiguration>.Instance.PlayerWon);

        Play.Start("Battle");
        Battle.LeaveBattle();
        Program.Run(0.1f);
        Assert.True(MainMenuScreen.Instance != null && EndGameScreen.Instance == null);
        Assert.Equal(0, Play.Statistics.MatchesCount);
    }

    [Fact]
    public void TheTutorialsBestShotIsFoundAndHits()
    {
        Play.Start("Battle", setup: () => Singleton<BattleConfiguration>.Instance.IsTutorial = true);
        var aim = Battle.AimController;
        // Runs at most 100 frames of 0.02 s, two seconds in all, and stops as soon as the tutorial
        // trajectory appears.
        for (var i = 0; i < 100 && !aim.TutorialTrajectory.gameObject.activeSelf; i++)
            Program.Run(0.02f);
        Assert.True(aim.TutorialTrajectory.gameObject.activeSelf);
        Assert.NotEqual(Vector3.zero, aim.BestShot);
        Assert.NotEmpty(aim.TutorialTrajectory.Points);

        Battle.PlayerB.transform.position += new Vector3(2f, 0f, 0f);
        var log = Play.Log(() => Object.FindObjectOfType<CharacterDebugController>().FireBestShot());
        Assert.Contains("Player throws: Bot head hit", log);
        Assert.InRange(Battle.PlayerA.AimAngle, 1f, 85f);
    }
}
