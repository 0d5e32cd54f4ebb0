using UnityEngine;

//A class to contain ints, allowing you to specify a min and max value which it clamps within.
public class IntBehaviour : MonoBehaviour
{
    [SerializeField] private int minValue;
    [SerializeField] private int maxValue;
    [SerializeField] private int currentValue;

    //Subscribe to get a method call whenever the Value changes, no matter how much it changes by.
    public event ValueChangedEventHandler ValueChanged;
    //Subscribe to get a method call whenever the Value changes from above the min value to equal the min value.
    public event BasicEventHandler MinValueReached;
    //Subscribe to get a method call whenever the Value changes from below the max value to equal the max value.
    public event BasicEventHandler MaxValueReached;

    //Tells you whether the value is equal to the max value.
    public bool ValueReachedMax { get { return Value >= MaxValue; } }
    //Tells you whether the value is equal to the min value.
    public bool ValueReachedMin { get { return Value <= MinValue; } }

    //Which value the number must always be below.
    //Setting this value may affect: Value, MinValue.
    public int MaxValue
    {
        get { return maxValue; }
        set
        {
            if (maxValue != value)
            {
                maxValue = value;
                // Keeps MinValue at least 1 below the new max: setting max to 3 while min is 5
                // moves min to 2.
                minValue = Mathf.Min(minValue, maxValue - 1);
                // Goes through the Value setter, so this clamp can raise ValueChanged and a limit
                // event.
                Value = Mathf.Clamp(Value, minValue, maxValue);
            }
        }
    }

    //Which value the number must always be above.
    //Setting this value may affect: Value, MaxValue.
    public int MinValue
    {
        get { return minValue; }
        set
        {
            if (minValue != value)
            {
                minValue = value;
                // Keeps MaxValue at least 1 above the new min: min 10 with max 8 moves max to 11.
                maxValue = Mathf.Max(maxValue, minValue + 1);
                Value = Mathf.Clamp(Value, minValue, maxValue);
            }
        }
    }

    //The number the class contains, always clamped between the MinValue and the MaxValue.
    //Setting this number may trigger a ValueChanged event, and may also trigger a MinValueReached or MaxValueReached event.
    public int Value
    {
        get { return currentValue; }
        set
        {
            // Clamped before comparing, so an out-of-range value that clamps to the current one
            // raises nothing.
            value = Mathf.Clamp(value, minValue, maxValue);

            if (currentValue != value)
            {
                int oldValue = currentValue;
                currentValue = value;

                if (ValueChanged != null)
                {
                    // Amount is new minus old, e.g. 3 to 7 passes 4; it is negative on a decrease.
                    ValueChanged(this, currentValue - oldValue);
                }

                // Runs after ValueChanged; at most one limit event fires per change.
                if (currentValue == maxValue && MaxValueReached != null)
                {
                    MaxValueReached(this);
                }
                else if (currentValue == minValue && MinValueReached != null)
                {
                    MinValueReached(this);
                }
            }
        }
    }

    //A value between zero and one, where zero means you are at the min value and one means you are at the max value.
    public float Progress
    {
        // Min 0, max 10, value 4 gives 0.4.
        get { return Mathf.InverseLerp(minValue, maxValue, currentValue); }
    }

    //Overloaded to allow the use of this type without .Value in comparisons.
    public static implicit operator int(IntBehaviour intBehaviour)
    {
        return intBehaviour.Value;
    }

    public delegate void BasicEventHandler(IntBehaviour intBehaviour);
    public delegate void ValueChangedEventHandler(IntBehaviour intBehaviour, int amount);
}
