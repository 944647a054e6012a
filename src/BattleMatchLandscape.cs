/*
 * Serializable terrain and player-placement settings for a match, plus reflection getters that
 * read a public field by name and fall back to a default when the field is zero.
 */
using UnityEngine;

[System.Serializable]
public class BattleMatchLandscape
{
	public float Width;
	public float Height;
	public float AdditionalHeight;
    public int RandomSeed;
    public float PlatformWidthMin;
    public float PlatformWidthMax;
    public float PlatformHeight;
    public float MinPlatformHeight;
    public float SlopeAngleMin;
    public float SlopeAngleMax;
    public float CornerRadius;
    public float PlayersMinDistance;
    public float PlayersMaxDistance;
    public float PlayerDistanceFromCorner;

    public object GetObject(string Name, object defaultValue)
    {
	    var fieldInfo = GetType().GetField(Name);
	    if (fieldInfo == null)
	    {
		    Debug.LogWarning(Name);
		    return null;
	    }
	    var value = fieldInfo.GetValue(this);
	    // A bool is returned as stored, and a number is tested through decimal.Parse of its text,
	    // so a zero field yields the default: Width 0 with default 10 gives 10, while Width 25
	    // gives 25.
	    return value is bool || decimal.Parse(value.ToString()) != 0 ? value : defaultValue;
    }

    /// <summary>
    /// The unboxing cast works only when the named field is a float, just as GetInt needs an int
    /// field, because a boxed int can't be cast straight to float.
    /// </summary>
    public float GetFloat(string Name, float defaultValue)
    {
	    return (float)GetObject(Name, defaultValue);
    }

    public int GetInt(string Name, int defaultValue)
    {
	    return (int)GetObject(Name, defaultValue);
    }
}
