using UnityEngine;

/// <summary>
/// An int kept in PlayerPrefs under a key.
/// </summary>
public class SavableInt
{
    private readonly string key;

    public SavableInt(string key)
    {
        this.key = key;
    }

    public int Value
    {
        get { return PlayerPrefs.GetInt(key); }
    }

    /// <summary>
    /// Stores and saves value when it is higher than the saved one.
    /// </summary>
    public void UpdateMax(int value)
    {
        if (value > Value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }
    }
}
