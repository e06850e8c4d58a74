using UnityEngine;

public static class ArrayExtensions
{
    /// <summary>
    /// One item picked at random.
    /// </summary>
    public static T RandomItem<T>(this T[] items)
    {
        return items[Random.Range(0, items.Length)];
    }
}
