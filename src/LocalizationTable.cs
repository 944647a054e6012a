/*
 * Asset mapping each text key to its translation for a single language.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationTable : ScriptableObject
{
    public Dictionary<string, string> Texts;
}
