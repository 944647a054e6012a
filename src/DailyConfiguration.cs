/*
 * Daily reward cycle kept in CustomPlayerPrefs. The current day index selects a prize from Days,
 * and the Daily key holds the time the next prize becomes claimable. ClaimReward advances the day
 * and moves that time to the next midnight, while ResetDaily shifts it one day earlier. A separate
 * next-day-unlock time is derived from the Daily time.
 */
using UnityEngine;

[System.Serializable]
public class DailyConfiguration
{
    public ItemConfiguration[] Days;
    public int Timer = 60 * 60;

    public int CurrentDay
    {
        get
        {
                return CustomPlayerPrefs.GetInt("DailyCurrentDay");
        }
    }

    public bool IsAlreadyUnlockDailyNextDay
    {
        get { return CustomPlayerPrefs.GetBool("IsAlreadyUnlockDailyNextDay"); }
        set { CustomPlayerPrefs.SetBool("IsAlreadyUnlockDailyNextDay", value); }
    }

    public int OpenedDailyNumber
    {
        get { return CustomPlayerPrefs.GetInt("OpenedDailyNumber"); }
        set { CustomPlayerPrefs.SetInt("OpenedDailyNumber", value); }
    }

    public bool IsAvailableUnlockNextDay
    {
        get
        {
            var dateTime = CustomPlayerPrefs.GetDateTime("DailyUnlockNextDayDateTime", System.DateTime.Now);
            // The check uses the stored value's midnight, so any moment on or after that calendar
            // day counts; an unset value defaults to now and is therefore available.
            return System.DateTime.Now >= dateTime.Date;
        }
    }

    public void ResetDailyUnlockNextDay()
    {
        var time = CustomPlayerPrefs.GetDateTime("Daily", System.DateTime.Today- System.TimeSpan.FromDays(1));
        // After a claim, Daily holds tomorrow 00:00, so this stores today 00:00 and makes the
        // next-day unlock available.
        CustomPlayerPrefs.SetDateTime("DailyUnlockNextDayDateTime", time - System.TimeSpan.FromDays(1));
    }

    public void DisableDailyUnlockNextDay()
    {
        var time = CustomPlayerPrefs.GetDateTime("Daily", System.DateTime.Now);
        // Storing the Daily time itself (tomorrow 00:00 after a claim) keeps the unlock
        // unavailable until that day.
        CustomPlayerPrefs.SetDateTime("DailyUnlockNextDayDateTime", time);
    }

    public bool IsLastDay()
    {
        // With 7 days this turns true once CurrentDay reaches 6.
        return CurrentDay >= Days.Length - 1;
    }

    /// <summary>
    /// Advances, and starts again at 0 after the last day: with 7 days, 6 becomes 0.
    /// </summary>
    public void NextDay()
    {
        CustomPlayerPrefs.SetInt("DailyCurrentDay", IsLastDay() ? 0 : CurrentDay + 1);
    }

    public void ClaimReward()
    {
        NextDay();
        // Today plus one day is the coming midnight, whatever time the reward is claimed.
        CustomPlayerPrefs.SetDateTime("Daily", System.DateTime.Today + System.TimeSpan.FromDays(1));
    }

    public ItemConfiguration CurrentPrize()
    {
        return Days[CurrentDay];
    }

    public System.DateTime NextPrizeDateTime()
    {
        // An unset time defaults to yesterday, so the first daily prize is claimable at once.
        return CustomPlayerPrefs.GetDateTime("Daily", System.DateTime.Today - System.TimeSpan.FromDays(1));
    }

    public System.TimeSpan TimeToDaily()
    {
        var nextTime = NextPrizeDateTime();
        var now = System.DateTime.Now;
        return nextTime - now;
    }

    public bool DailyAvailable()
    {
        return TimeToDaily().TotalSeconds <= 0;
    }

    public void ResetDaily()
    {
        var time = CustomPlayerPrefs.GetDateTime("Daily", System.DateTime.Today - System.TimeSpan.FromDays(1));
        // Shifts the stored time back one day: tomorrow 00:00 becomes today 00:00, which has
        // already passed, so DailyAvailable turns true.
        CustomPlayerPrefs.SetDateTime("Daily", time - System.TimeSpan.FromDays(1));
    }
}
