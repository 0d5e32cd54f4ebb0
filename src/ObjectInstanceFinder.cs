using UnityEngine;

/// <summary>
/// Finds the scene's object of type T and keeps it until it is destroyed.
/// </summary>
public class ObjectInstanceFinder<T> where T : Object
{
    private T instance;

    public T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
