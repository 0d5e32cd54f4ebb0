using UnityEngine;

/// <summary>
/// Turns its targets on when every SwitchCondition on its GameObject has met its condition, and
/// off otherwise.
/// </summary>
public class Switch : MonoBehaviour
{
    public GameObject[] targets;

    public void SwitchTargetsOnCondition()
    {
        bool hasMetConditions = true;
        foreach (var condition in GetComponents<SwitchCondition>())
        {
            if (!condition.HasMetCondition)
            {
                hasMetConditions = false;
            }
        }
        foreach (var target in targets)
        {
            target.SetActive(hasMetConditions);
        }
    }
}
