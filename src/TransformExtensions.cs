using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// The names from the root down, joined by '/', e.g. "Stray/Head".
    /// </summary>
    public static string HierarchyName(this Transform transform)
    {
        if (transform.parent == null)
        {
            return transform.name;
        }
        return transform.parent.HierarchyName() + "/" + transform.name;
    }
}
