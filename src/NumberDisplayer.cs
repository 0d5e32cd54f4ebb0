using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an int as the text of a Text.
/// </summary>
public class NumberDisplayer : MonoBehaviour
{
    public Text text;

    [SerializeField] private int value;

    public int Value
    {
        get { return value; }
        set
        {
            this.value = value;
            text.text = value.ToString();
        }
    }
}
