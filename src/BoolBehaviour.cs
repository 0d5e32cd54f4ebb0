using UnityEngine;

//A class to contain bools, whilst also providing events for value changes.
public class BoolBehaviour : MonoBehaviour
{
    [SerializeField] private bool currentValue;

    //Subscribe to this handler to get a method call when the Value changes.
    public event BasicEventHandler ValueChanged;

    public bool Value
    {
        get { return currentValue; }
        set
        {
            // Assigning the value it already holds raises no event.
            if (currentValue != value)
            {
                // Stored before the event fires, so handlers reading Value see the new state.
                currentValue = value;
                if (ValueChanged != null)
                {
                    ValueChanged(this);
                }
            }
        }
    }

    //Overloaded to allow the use of this type without .Value in comparisons.
    public static implicit operator bool(BoolBehaviour boolBehaviour)
    {
        return boolBehaviour.Value;
    }

    public delegate void BasicEventHandler(BoolBehaviour boolBehaviour);
}
