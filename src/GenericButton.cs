/*
 * Base for buttons whose subclasses call OnPressed and OnClicked; events fire only while
 * Interactable. A click sets IsClicked, which a coroutine clears one frame later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public abstract class GenericButton : MonoBehaviour
{
    public delegate void BasicEventHandler(GenericButton button);
    public event BasicEventHandler Pressed;
    public event BasicEventHandler Clicked;

    public bool IsClicked { get; private set; }

    public abstract bool Interactable { get; set; }

    protected void OnClicked()
    {
        if (this.Interactable)
        {
            this.IsClicked = true;

            // Coroutines cannot start on an inactive object, so OnEnable starts the reset instead.
            if (this.isActiveAndEnabled)
            {
                this.StartCoroutine("ClearIsClicked");
            }

            if (this.Clicked != null)
            {
                this.Clicked(this);
            }
        }
    }

    protected void OnPressed()
    {
        if (this.Interactable && this.Pressed != null)
        {
            this.Pressed(this);
        }
    }

    void OnEnable()
    {
        if (this.IsClicked)
        {
            this.StartCoroutine("ClearIsClicked");
        }
    }

    void OnDisable()
    {
        this.StopCoroutine("ClearIsClicked");
    }

    /// <summary>
    /// Yielding null waits one frame, so IsClicked stays true for the rest of the click's frame.
    /// </summary>
    IEnumerator ClearIsClicked()
    {
        yield return null;

        this.IsClicked = false;
    }
}
