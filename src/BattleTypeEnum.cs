/// <summary>
/// The game modes a battle can be played in; GameManager.SelectedGameType holds one.
/// </summary>
public enum BattleTypeEnum
{
    Battle,
    Ducks,
    OnlinePVP,
    Tournament,
    Tutorial,
}
