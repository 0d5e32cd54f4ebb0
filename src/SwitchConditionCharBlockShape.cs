/*
 * A condition that is met when the assigned CharBlock has the chosen shape. While enabled, it
 * listens for shape changes and asks the Switch on the same GameObject to re-check its targets.
 */
using UnityEngine;

/// <summary>
/// 判断角色造型的切换条件
/// </summary>
public class SwitchConditionCharBlockShape : SwitchCondition
{
    public CharBlock charBlock;
    public CharBlockShapeTypes shapeType;

    /// <summary>
    /// 将会被实际调用的实现
    /// </summary>
    public override bool HasMetCondition
    {
        get
        {
            // False when no CharBlock is assigned.
            return charBlock != null && charBlock.ShapeType == shapeType;
        }
    }

    /// <summary>
    /// 给编辑器使用的文本
    /// </summary>
    public override string ConditionDescription
    {
        get
        {
            if (charBlock != null)
            {
                return string.Format("{0}造型为{1}", charBlock.name, shapeType);
            }
            return "未指定CharBlock!";
        }
    }

    private void OnEnable()
    {
        // The handler is attached only while enabled and charBlock is set.
        if (charBlock != null)
        {
            charBlock.ShapeTypeChanged += HandleShapeTypeChanged;
        }
    }

    private void OnDisable()
    {
        if (charBlock != null)
        {
            charBlock.ShapeTypeChanged -= HandleShapeTypeChanged;
        }
    }

    /// <summary>
    /// 造型发生变化时触发
    /// </summary>
    private void HandleShapeTypeChanged(CharBlock charBlock, CharBlockShapeTypes oldShapeType)
    {
        // The event arguments are ignored; a Switch component must be on this GameObject.
        GetComponent<Switch>().SwitchTargetsOnCondition();
    }

    #region Editing
    private void Reset()
    {
        // When the component is reset in the editor, an empty reference is filled from the nearest
        // CharBlock among the parents.
        if (charBlock == null)
        {
            charBlock = GetComponentInParent<CharBlock>();
        }
    }
    #endregion
}
