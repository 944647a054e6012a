/*
 * Shuffles a list in place, Fisher–Yates style, walking from the end.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
    public static void Shuffle<T>(this List<T> list)
    {
        for (var i = list.Count - 1; i > 0; i--)
        {
            // Unity's int Range excludes its maximum, so j is anywhere from 0 to i, and an item
            // may stay where it is.
            var j = Random.Range(0, i + 1);
            var item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }
}
