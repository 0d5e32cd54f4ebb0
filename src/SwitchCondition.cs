using UnityEngine;

/// <summary>
/// A condition that a Switch on the same GameObject checks before it turns its targets on.
/// </summary>
public abstract class SwitchCondition : MonoBehaviour
{
    public abstract bool HasMetCondition { get; }

    /// <summary>
    /// Text for the editor.
    /// </summary>
    public abstract string ConditionDescription { get; }
}
