/*
 * Lets Unity's JsonUtility read and write top-level arrays by wrapping each array in a
 * serializable object whose only field, Items, holds it.
 */
using UnityEngine;

public static class JsonUtilityArrays
{
    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }

    public static T[] FromJson<T>(string json)
    {
        // The input must be a JSON object with an Items key: for example {"Items":[1,2]} read as
        // int gives a two-element array.
        return JsonUtility.FromJson<Wrapper<T>>(json).Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }


}
