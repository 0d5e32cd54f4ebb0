/*
 * Checks the clamping, change events and limit events of the int, float and bool value components.
 */
using UnityEngine;
using Xunit;

public class ValueContainerTests
{
    [Fact]
    public void IntBehaviourClampsAndRaisesOneLimitEventAfterValueChanged()
    {
        Host.Clear();
        var value = new GameObject("Int").AddComponent<IntBehaviour>();
        var events = "";
        // ValueChanged passes the change, not the new value: 15 is clamped to 10, which gives 6
        // from 4.
        value.ValueChanged += (sender, amount) => events += amount + " ";
        value.MaxValueReached += sender => events += "max ";
        value.MinValueReached += sender => events += "min ";
        value.MaxValue = 10;
        value.Value = 4;
        Assert.Equal(0.4f, value.Progress);
        value.Value = 15;
        // Already at the maximum of 10, setting 12 changes nothing, so neither ValueChanged nor
        // MaxValueReached fires again. Setting -3 then clamps to 0, a change of -10.
        value.Value = 12;
        value.Value = -3;
        Assert.Equal("4 6 max -10 min ", events);
        value.MinValue = 10;
        // Raising MinValue to 10 pushes MaxValue up to 11 and the value up to 10.
        Assert.Equal(11, value.MaxValue);
        Assert.Equal(10, (int)value);
    }

    [Fact]
    public void FloatBehaviourClampsAndKeepsMinBelowMax()
    {
        Host.Clear();
        var value = new GameObject("Float").AddComponent<FloatBehaviour>();
        var events = "";
        value.ValueChanged += (sender, amount) => events += amount + " ";
        value.MaxValueReached += sender => events += "max ";
        value.MinValueReached += sender => events += "min ";
        value.MaxValue = 10;
        value.Value = 7.5f;
        value.Value = 20;
        value.Value = -1;
        Assert.Equal("7.5 2.5 max -10 min ", events);
        value.MinValue = 7;
        value.MaxValue = 5;
        // Setting MaxValue to 5, below MinValue 7, pulls MinValue down to 4.9999. The value clamps
        // to 5, at the maximum, so Progress is 1.
        Assert.Equal(4.9999f, value.MinValue);
        Assert.Equal(5f, (float)value);
        Assert.Equal(1f, value.Progress);
    }

    [Fact]
    public void BoolBehaviourRaisesValueChangedOnlyOnAChange()
    {
        Host.Clear();
        var value = new GameObject("Bool").AddComponent<BoolBehaviour>();
        int changes = 0;
        // A change to false would add 10, so the total of 1 shows exactly one event, for true.
        // Setting false over the default and setting true a second time raise nothing.
        value.ValueChanged += sender => changes += sender ? 1 : 10;
        value.Value = false;
        value.Value = true;
        value.Value = true;
        Assert.Equal(1, changes);
    }
}
