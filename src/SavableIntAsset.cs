using UnityEngine;

/// <summary>
/// An int asset whose value is kept in PlayerPrefs under key, so it outlives the run.
/// </summary>
public class SavableIntAsset : ScriptableObject
{
    public string key;

    public SavableInt Savable
    {
        get { return new SavableInt(key); }
    }
}
