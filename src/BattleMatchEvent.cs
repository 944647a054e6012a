/*
 * A match event pairs a string type with a list of actions, and each action parses its own string
 * type into an enum and runs the matching game call.
 */
using UnityEngine;


[System.Serializable]
public class BattleMatchAction
{
    public enum ActionType
    {
        ShowRateUsPopup,
    }

    public string Type;
    public void Handle()
    {
        // Enum.Parse is case-sensitive and throws on a name not in ActionType, so Type must read
        // exactly ShowRateUsPopup.
        var action = (ActionType) System.Enum.Parse(typeof (ActionType), Type);

        switch (action)
        {
            case ActionType.ShowRateUsPopup:
                Singleton<GameManager>.Instance.ShowRatingRequest();
                break;
        }
    }
}

[System.Serializable]
public class BattleMatchEvent
{
    public enum EventType
	{
		EndBattle
	}

	public string Type;
	public BattleMatchAction[] Actions;
}
