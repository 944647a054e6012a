/*
 * Asset of game-wide settings: the character roster with its lookups, the win counts that unlock
 * modes, sounds, bug-report details and membership and ad values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu]
public class GameSettings : ScriptableObject
{
    public List<CharacterData> Characters;
    public AudioClip Wow1Sound;
    public AudioClip Wow2Sound;
    public string BugReportEmail;
    public string BugReportSubject;
    public int OpenDucksWins;
    public int OpenMultiplayerWins;
    public int OpenTournamentWins;
    public bool IsEnabledFirstSessionVIP;
    public bool IsEnabledAppStartVIP;
    /// <summary>
    /// Coins a member claims each day.
    /// </summary>
    public int DiamondMembershipCoins;
    /// <summary>
    /// Places after which an interstitial may be shown.
    /// </summary>
    public List<string> InterstitialLocations;

    public CharacterData GetCharacter(string name)
    {
        // Returns the first character with exactly this name, or null if none matches.
        return Characters.FirstOrDefault(c => c.Name == name);
    }

    public List<CharacterData> GetCharacterGroup(string group, bool onlyEnabled, bool onlyClosed)
    {
        // Each flag adds a filter only when true. For example, onlyEnabled false and onlyClosed
        // true returns the group's unopened characters, enabled or not.
        return Characters.Where(c => c.Group == group && (!onlyEnabled || c.Enabled) && (!onlyClosed || !c.Opened)).ToList();
    }

    public int NumberOpenedCharacters()
    {
        return Characters.Count(c => c.Opened);
    }
}
