/*
 * Counters of achievement progress, each read from and written to CustomPlayerPrefs under its own
 * key on every access, with nothing cached.
 */
using UnityEngine;

public class PlayerRewardManager : MonoBehaviour
{
    /// <summary>
    /// The keys carry a Reward prefix, so these counts stay separate from StatisticsManager's
    /// WinsCount and similar keys.
    /// </summary>
    public int WinsNumber
    {
        get { return CustomPlayerPrefs.GetInt("RewardWinsNumber"); }
        set { CustomPlayerPrefs.SetInt("RewardWinsNumber", value); }
    }

    public int TryhardNumber
    {
        get { return CustomPlayerPrefs.GetInt("RewardTryhardNumber"); }
        set { CustomPlayerPrefs.SetInt("RewardTryhardNumber", value); }
    }

    public int HeadshotNumber
    {
        get { return CustomPlayerPrefs.GetInt("RewardHeadshotNumber"); }
        set { CustomPlayerPrefs.SetInt("RewardHeadshotNumber", value); }
    }

    public int FatalityNumber
    {
        get { return CustomPlayerPrefs.GetInt("RewardFatalityNumber"); }
        set { CustomPlayerPrefs.SetInt("RewardFatalityNumber", value); }
    }

    public int PVPWinNumber
    {
        get { return CustomPlayerPrefs.GetInt("RewardPVPWinNumber"); }
        set { CustomPlayerPrefs.SetInt("RewardPVPWinNumber", value); }
    }

    public int KilledDucksNumber
    {
        get { return CustomPlayerPrefs.GetInt("RewardKilledDucksNumber"); }
        set { CustomPlayerPrefs.SetInt("RewardKilledDucksNumber", value); }
    }
}
