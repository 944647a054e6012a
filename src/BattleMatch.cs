/*
 * Serializable settings for one match. The constructor creates the Player, Bot and Landscape
 * objects, while Events stays null until it is assigned.
 */
using UnityEngine;


[System.Serializable]
public class BattleMatch
{
	public BattleMatchPlayer Player;
	public BattleMatchBot Bot;
	public BattleMatchEvent[] Events;
	public BattleMatchLandscape Landscape;

    public BattleMatch ()
    {
	    Player = new BattleMatchPlayer();
	    Bot = new BattleMatchBot();
	    Landscape = new BattleMatchLandscape();
    }
}
