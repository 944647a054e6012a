/*
 * Runs a turn-based battle between PlayerA and PlayerB. Start sets the bot's health and difficulty
 * from the match config and gives PlayerA the first move. Each move resets a countdown that passes
 * the turn when it runs out, and the bot's move is scheduled BotDelay seconds after its turn
 * begins. Character.Fire calls UpdateMove after every throw; once a fighter is down, the other
 * gets one fatality move and the next call ends the battle. EndBattle records statistics, rewards
 * and analytics, while LeaveBattle reports only the exit, and both load the Menu scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Turns of the battle between the player (PlayerA, left) and the bot (PlayerB, right).
/// </summary>
public class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Character.Fire reaches the battle through it.
    /// </summary>
    public static BattleManager Instance;

    public static bool Instantiated
    {
        get { return Instance != null; }
    }

    public Character PlayerA;
    public Character PlayerB;
    public Character CurrentPlayer;
    public CamControl CamControl;
    public AimController AimController;
    public CurrentPlayerPanel CurrentPlayerPanel;
    public bool MoveTimerEnabled = true;
    public float MoveTime = 15f;
    /// <summary>
    /// Seconds left in the current move; SetMove resets it to MoveTime.
    /// </summary>
    public float CurrentMoveTimer;
    /// <summary>
    /// Set once a fighter is down, so the next UpdateMove ends the battle instead of passing the
    /// turn.
    /// </summary>
    public bool InFatality;
    public float BotDelay = 1f;
    /// <summary>
    /// The bot's throw speed strays by up to this share at difficulty 0, by none at 1.
    /// </summary>
    public float BotMaxSpread = 0.25f;

    /// <summary>
    /// Drawn once in Start from the bot's start range; at 540 a difficulty of 1 removes the spread.
    /// </summary>
    private float _difficulty;
    private float _startTime;
    /// <summary>
    /// PlayerA's throw count when the fatality move began; EndBattle compares it with the final
    /// count to see whether the player threw during that move.
    /// </summary>
    private int _throwsBeforeFatality;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        var bot = Singleton<GameManager>.Instance.MatchConfig.Bot;
        PlayerB.Health = (int)bot.Health;
        _difficulty = Random.Range(bot.StartDifficultyMin, bot.StartDifficultyMax);
        _startTime = Time.time;
        Singleton<AnalyticsManager>.Instance.GameStartEvent(new GameStartEventParams
        {
            Character = PlayerA.name,
            GameType = Singleton<GameManager>.Instance.SelectedGameType,
        });
        SetMove(PlayerA);
    }

    private void Update()
    {
        if (!MoveTimerEnabled)
            return;
        CurrentMoveTimer -= Time.deltaTime;
        // A move that times out passes the turn just as a throw does; UpdateMove may then also
        // start the fatality move or end the battle.
        if (CurrentMoveTimer <= 0f)
        {
            AimController.Clear();
            UpdateMove();
        }
    }

    private void SetMove(Character character)
    {
        CurrentPlayer = character;
        CurrentMoveTimer = MoveTime;
        CamControl.SetTarget(character);
        AimController.SetAttacker(character);
        CurrentPlayerPanel.ShowPlayer(character.IsBot ? "Enemy's turn".Localized() : "Your turn".Localized());
        if (character.IsBot)
            Invoke("BotMove", BotDelay);
    }

    /// <summary>
    /// Passes the move; once a character is down the other gets one fatality move, then the
    /// battle ends.
    /// </summary>
    public void UpdateMove()
    {
        if (!enabled)
            return;
        // PlayerA is checked first, so when both fighters are at 0, PlayerA counts as the loser.
        var loser = PlayerA.Health <= 0 ? PlayerA : PlayerB.Health <= 0 ? PlayerB : null;
        if (loser == null)
        {
            SetMove(CurrentPlayer == PlayerA ? PlayerB : PlayerA);
        }
        else if (!InFatality)
        {
            InFatality = true;
            // The loser's opponent gets the fatality move, and the player's throws so far are
            // counted before it.
            _throwsBeforeFatality = PlayerA.Throws.Count;
            SetMove(loser == PlayerA ? PlayerB : PlayerA);
        }
        else
        {
            // Reached on the call after the fatality move, whether it ended in a throw or a
            // timeout; the player has won when the bot is the loser.
            EndBattle(loser == PlayerB);
        }
    }

    /// <summary>
    /// Throws at 45 degrees with the speed that lands on the player, strayed by the difficulty;
    /// only while the battle runs and the move is still the bot's.
    /// </summary>
    private void BotMove()
    {
        if (!enabled || CurrentPlayer != PlayerB)
            return;
        var origin = PlayerB.SpineController.WeaponOrigin.position;
        var target = PlayerA.transform.position;
        var dx = Mathf.Abs(target.x - origin.x);
        // At 45° both speed parts are v/√2, so the arc reaches a point dx ahead and dy higher when
        // dy = dx - g·dx²/v², which gives v² = g·dx²/(dx - dy). With gravity -9.81, dx 7.4 and the
        // target 1 lower, v² = 9.81·54.76/8.4 ≈ 64, so v ≈ 8.
        var speed = Mathf.Sqrt(-Physics2D.gravity.y * dx * dx / (dx - (target.y - origin.y)));
        // The factor lies between 1 - s and 1 + s, where s = BotMaxSpread·(1 - difficulty); at
        // difficulty 0.5 the speed strays by up to 12.5%.
        speed *= 1f + Random.Range(-1f, 1f) * BotMaxSpread * (1f - _difficulty);
        var direction = new Vector3(target.x < origin.x ? -1f : 1f, 1f, 0f).normalized;
        // The power is given as a share of the aim's top throw speed, and the angle is 45.
        PlayerB.Fire(speed * direction, speed / (AimController.ForceMult * AimController.MaxPower), 45f);
    }

    private GameEndEventParams EndParams(bool won, bool fatality, bool exit)
    {
        var shots = PlayerA.Throws.Count;
        return new GameEndEventParams
        {
            GameType = Singleton<GameManager>.Instance.SelectedGameType,
            Character = PlayerA.name,
            Duration = (int)(Time.time - _startTime),
            NumberOfShots = shots,
            Accuracy = shots > 0 ? (float)PlayerA.Throws.Count(t => !t.Miss) / shots : 0f,
            TotalGames = Singleton<StatisticsManager>.Instance.MatchesCount,
            Fatality = fatality,
            Win = won,
            IsExit = exit,
        };
    }

    private void EndBattle(bool won)
    {
        // Once disabled, Update stops and UpdateMove and BotMove return at once, so no move
        // follows the end.
        enabled = false;
        var game = Singleton<GameManager>.Instance;
        var battle = Singleton<BattleConfiguration>.Instance;
        var statistics = Singleton<StatisticsManager>.Instance;
        var rewards = Singleton<PlayerRewardManager>.Instance;
        // A fatality needs a win, at least one player throw during the fatality move, and that
        // last throw to be a hit.
        var fatality = won && PlayerA.Throws.Count > _throwsBeforeFatality && !PlayerA.Throws.Last().Miss;
        battle.GameEnded = true;
        battle.PlayerWon = won;
        game.Config.BattleMatchesSettings.FireEvent(BattleMatchesSettings.BattleEvent.EndBattle);
        statistics.MatchesCount++;
        if (won)
        {
            statistics.WinsCount++;
            rewards.WinsNumber++;
            if (game.SelectedGameType == BattleTypeEnum.OnlinePVP)
                rewards.PVPWinNumber++;
        }
        else
        {
            rewards.TryhardNumber++;
        }
        if (fatality)
            rewards.FatalityNumber++;
        // Headshots are summed over all the player's throws in the battle.
        rewards.HeadshotNumber += PlayerA.Throws.Sum(t => t.Headshots);
        var result = EndParams(won, fatality, false);
        Singleton<AnalyticsManager>.Instance.GameEndEvent(result);
        if (battle.IsTutorial)
        {
            CustomPlayerPrefs.SetBool("TutorialDone", true);
            Singleton<AnalyticsManager>.Instance.TutorialFinishedEvent(result, 2);
        }
        Debug.Log(won ? "Battle won" : "Battle lost");
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Leaves the battle before its end, as the pause menu does.
    /// </summary>
    public void LeaveBattle()
    {
        // Leaving reports a loss with IsExit set, but it adds no statistics or rewards.
        enabled = false;
        Singleton<BattleConfiguration>.Instance.GameLeft = true;
        Singleton<AnalyticsManager>.Instance.GameEndEvent(EndParams(false, false, true));
        SceneManager.LoadScene("Menu");
    }
}
