/*
 * Checks that UIButton turns the Button's onClick into Clicked and pointer-down into Pressed, and
 * holds IsClicked only until the next Host.Step. It keeps relaying after its object is deactivated
 * and reactivated, and relays nothing once Interactable is false, a setting it passes on to the
 * Button.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ButtonTests
{
    [Fact]
    public void ClickAndPressAreRaisedOnlyWhileInteractable()
    {
        Host.Clear();
        var uiButton = new GameObject("Button").AddComponent<Button>();
        var button = uiButton.gameObject.AddComponent<UIButton>();
        int clicks = 0;
        int presses = 0;
        button.Clicked += sender => clicks++;
        button.Pressed += sender => presses++;
        uiButton.onClick.Invoke();
        button.OnPointerDown(null);
        Assert.True(button.IsClicked);
        Host.Step(0.1f);
        Assert.False(button.IsClicked);

        uiButton.onClick.Invoke();
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        Host.Step(0.1f);
        button.Interactable = false;
        Assert.False(uiButton.interactable);
        uiButton.onClick.Invoke();
        button.OnPointerDown(null);
        Assert.False(button.IsClicked);
        // Both clicks came while the button was interactable, and only the first round pressed.
        Assert.Equal(2, clicks);
        Assert.Equal(1, presses);
    }
}
