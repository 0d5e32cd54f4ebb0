using UnityEngine;

/// <summary>
/// One score increase: how much, what kind of source earned it, and the GameObject that did.
/// </summary>
public class ScoreInfo
{
    public int amount;
    public ScoreSourceTypes sourceType;
    public GameObject source;
}
