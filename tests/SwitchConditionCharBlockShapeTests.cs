/*
 * Checks that SwitchConditionCharBlockShape turns its Switch's target on while the CharBlock's
 * shape equals the condition's shape, turns it off otherwise, and leaves it alone while disabled.
 * It also checks that Reset finds the CharBlock on a parent.
 */
using UnityEngine;
using Xunit;

public class SwitchConditionCharBlockShapeTests
{
    private readonly CharBlock block;
    private readonly GameObject target;
    private readonly SwitchConditionCharBlockShape condition;

    public SwitchConditionCharBlockShapeTests()
    {
        Host.Clear();
        block = Scene.Block(0, 0, 0);
        var switchObject = new GameObject("Switch");
        // The switch is built inactive, so the condition becomes active only in the first test,
        // after charBlock is set.
        switchObject.SetActive(false);
        switchObject.transform.SetParent(block.transform, false);
        condition = switchObject.AddComponent<SwitchConditionCharBlockShape>();
        condition.shapeType = CharBlockShapeTypes.Seat;
        target = new GameObject("Target");
        switchObject.AddComponent<Switch>().targets = new[] { target };
    }

    [Fact]
    public void TargetsFollowTheBlockShape()
    {
        condition.charBlock = block;
        condition.gameObject.SetActive(true);
        block.ShapeType = CharBlockShapeTypes.Seat;
        Assert.True(target.activeSelf);
        block.ShapeType = CharBlockShapeTypes.Stand;
        Assert.False(target.activeSelf);
        condition.enabled = false;
        block.ShapeType = CharBlockShapeTypes.Seat;
        // Disabled, the condition ignores the change back to Seat, and the target stays off.
        Assert.False(target.activeSelf);
    }

    [Fact]
    public void ResetTakesTheCharBlockFromAParent()
    {
        // With no CharBlock assigned, the description says so; after Reset it names the required
        // Seat shape.
        Assert.Equal("未指定CharBlock!", condition.ConditionDescription);
        condition.gameObject.SendMessage("Reset");
        Assert.Equal(block, condition.charBlock);
        Assert.Equal("Block造型为Seat", condition.ConditionDescription);
    }
}
