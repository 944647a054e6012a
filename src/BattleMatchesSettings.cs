/*
 * Asset holding the ordered match configurations. It picks one by how many matches the player has
 * played and runs the actions bound to a battle event.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class BattleMatchesSettings : ScriptableObject
{
    public enum BattleEvent
    {
        EndBattle
    }

    public List<BattleMatch> Matches;

    public BattleMatch GetCurrentMatch()
    {
	    // Without a statistics manager a fresh default match is returned, and its Events is null,
	    // so FireEvent then does nothing.
	    if (!Singleton<StatisticsManager>.InstanceCreated)
		    return new BattleMatch();
	    var id = Singleton<StatisticsManager>.Instance.MatchesCount;
	    if (Matches.Count > id)
	    {
		    return Matches[id];
	    }
	    else
	    {
	        // Past the end, the last entry repeats: with 3 matches and MatchesCount 5, Matches[2]
	        // is used.
	        return Matches[Matches.Count - 1];
	    }
    }

    public void FireEvent(BattleEvent e)
    {
	    if (GetCurrentMatch().Events != null && GetCurrentMatch().Events.Length > 0)
	    {
		    foreach (var battleMatchEvent in GetCurrentMatch().Events)
		    {
			    // Types are compared by the enum's name text, so an entry typed EndBattle fires on
			    // BattleEvent.EndBattle.
			    if (battleMatchEvent.Type != e.ToString() || battleMatchEvent.Actions.Length <= 0) continue;
		        foreach (var action in battleMatchEvent.Actions)
		        {
		            action.Handle();
		        }
		    }
	    }
    }
}
