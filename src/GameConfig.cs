/*
 * Asset that groups the game's settings sections; CreateAssetMenu makes it creatable from the
 * editor's Assets menu.
 */
using UnityEngine;

[CreateAssetMenu]
public class GameConfig : ScriptableObject
{
    public GameSettings GameSettings;
    public Shop Shop;
    public ChestAndDailySettings ChestAndDailySettings;
    public BattleMatchesSettings BattleMatchesSettings;
    public GameLocalizationSettings GameLocalizationSettings;
}
