/*
 * Generic helpers for null-tolerant delegate calls, dictionary value conversion, random picks,
 * linear search, rebuilding a date with a new time, and deep copies through binary serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class SystemExtensions
{
    /// <summary>
    /// Calls the delegate only when a handler is subscribed, so events can be raised without a null
    /// check.
    /// </summary>
    public static void CallCallback<T>(this Action<T> callback, T result)
    {
        if (callback != null) callback(result);
    }
    public static void CallCallback<T1, T2>(this Action<T1, T2> callback, T1 result1, T2 result2)
    {
        if (callback != null) callback(result1, result2);
    }
    public static void CallCallback(this Action callback)
    {
        if (callback != null) callback();
    }
    public static Type GetEnumeratedType<T>(this IEnumerable<T> a)
    {
        return typeof(T);
    }

    public static Dictionary<string, object> ConvertToDictionaryOfObjects<T>(this Dictionary<string, T> source)
    {
        // A null input gives a null output; keys are kept unchanged.
        if (source == null) return null;
        Dictionary<string, object> result = new Dictionary<string, object>();
        foreach (KeyValuePair<string, T> e in source) result.Add(e.Key, e.Value);
        return result;
    }

    public static Dictionary<string, T> ConvertToDictionaryOfType<T>(this Dictionary<string, object> source)
    {
        if (source == null) return null;
        Dictionary<string, T> result = new Dictionary<string, T>();
        // Each value is cast to T, so a value of another type throws InvalidCastException.
        foreach (KeyValuePair<string, object> e in source) result.Add(e.Key, (T)e.Value);
        return result;
    }

     public static T GetRandomValue<T>(this T[] array)
    {
        // The integer Random.Range leaves out its upper bound, so any index from 0 to Length-1 can
        // be picked.
        return array[UnityEngine.Random.Range(0, array.Length)];
    }
    
    /// <summary>
    /// Picks an index with a chance in proportion to its weight: for {1,3}, ranValue 0 returns 0
    /// and ranValues 1 to 3 return 1.
    /// </summary>
    public static int GetRandomIndex(this int[] probabilities)
    {
        int maxValue = 0;
        foreach (int probability in probabilities)
        {
            maxValue += probability;
        }
        int ranValue = UnityEngine.Random.Range(0, maxValue);
        maxValue = 0;
        for (int i = 0; i < probabilities.Length; i++)
        {
            maxValue += probabilities[i];
            if (ranValue < maxValue) return i;
        }
        // Reached when no running sum goes above ranValue, as when every weight is zero.
        return probabilities.Length - 1;
    }

    /// <summary>
    /// Returns the zero-based position of the first element that Equals needle, or -1 if none does.
    /// </summary>
    public static int FindIndex<T>(this IEnumerable<T> list, T needle)
    {
        int result = 0;
        foreach (var i in list)
        {
            if (i.Equals(needle)) return result;
            result++;
        }
        return -1;
    }

    public static DateTime ChangeTime(this DateTime dateTime, int hours, int minutes, int seconds, int milliseconds)
    {
        // Keeps the date and Kind and replaces only the time of day.
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hours, minutes, seconds, milliseconds, dateTime.Kind);
    }
    
    public static T DeepClone<T>(this T source)
    {
        using(MemoryStream stream = new MemoryStream())
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // BinaryFormatter throws unless every object in the graph is marked Serializable.
            formatter.Serialize(stream, source);
            stream.Position = 0;
            return (T) formatter.Deserialize(stream);
        }
    }
}
