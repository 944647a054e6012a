/// <summary>
/// The two kinds of price an item can have: gold or money.
/// </summary>
public enum BuyType
{
    Gold,
    Money,
}
