/*
 * Picks a random element; Random.Range's int upper bound is exclusive, and an empty list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
    public static T GetRandom<T>(this List<T> list) => list[Random.Range(0, list.Count)];
}
