// Stand-in for the PlayerPrefsX plugin: vectors and longs kept through PlayerPrefs, with defaults for
// keys that were never set.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    static float[] Get(string key, int count)
    {
        string[] parts = PlayerPrefs.GetString(key).Split(';');
        if (!PlayerPrefs.HasKey(key) || parts.Length != count) return null;
        var values = new float[count];
        for (int i = 0; i < count; i++) values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
        return values;
    }

    static void Set(string key, params float[] values)
    {
        PlayerPrefs.SetString(key, string.Join(";", System.Array.ConvertAll(values, v => v.ToString("R", CultureInfo.InvariantCulture))));
    }

    public static void SetVector2(string key, Vector2 value) { Set(key, value.x, value.y); }

    public static Vector2 GetVector2(string key, Vector2 defaultValue)
    {
        float[] v = Get(key, 2);
        return v == null ? defaultValue : new Vector2(v[0], v[1]);
    }

    public static void SetVector3(string key, Vector3 value) { Set(key, value.x, value.y, value.z); }

    public static Vector3 GetVector3(string key, Vector3 defaultValue)
    {
        float[] v = Get(key, 3);
        return v == null ? defaultValue : new Vector3(v[0], v[1], v[2]);
    }

    public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

    public static long GetLong(string key, long defaultValue = 0)
    {
        return PlayerPrefs.HasKey(key) ? long.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture) : defaultValue;
    }
}
