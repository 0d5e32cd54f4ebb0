using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A GenericButton on a UI Button: a click raises Clicked, a pointer press raises Pressed.
/// </summary>
public class UIButton : GenericButton, IPointerDownHandler
{
    private Button button;

    private Button Button
    {
        get
        {
            if (button == null)
            {
                button = GetComponent<Button>();
            }
            return button;
        }
    }

    public override bool Interactable
    {
        get { return Button.interactable; }
        set { Button.interactable = value; }
    }

    private void Awake()
    {
        Button.onClick.AddListener(OnClicked);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnPressed();
    }
}
