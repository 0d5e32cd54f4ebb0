using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A character block, on a GameObject tagged "Player" with its head a child tagged "Head". It
/// fills the grid cell of its head and, while dropping, falls one cell a frame until it lands.
/// </summary>
public class CharBlock : MonoBehaviour
{
    public Transform head;
    public UnityEvent onMatch;

    [SerializeField] private CharBlockShapeTypes shapeType;

    public delegate void ShapeTypeChangedEventHandler(CharBlock charBlock, CharBlockShapeTypes oldShapeType);
    public event ShapeTypeChangedEventHandler ShapeTypeChanged;

    /// <summary>
    /// Set by whoever places the block in the stage.
    /// </summary>
    public bool IsInStage { get; set; }
    public bool Frozen { get; set; }
    public bool IsDropping { get; set; }

    public CharBlockShapeTypes ShapeType
    {
        get { return shapeType; }
        set
        {
            if (shapeType != value)
            {
                var oldShapeType = shapeType;
                shapeType = value;
                if (ShapeTypeChanged != null)
                {
                    ShapeTypeChanged(this, oldShapeType);
                }
            }
        }
    }

    private Vector3Int Cell
    {
        get { return MatchThreeGrid.Instance.InverseTransformPoint(head.position); }
    }

    /// <summary>
    /// Plays the scene's match effect.
    /// </summary>
    public void Match()
    {
        onMatch.Invoke();
    }

    public void Destruct()
    {
        Destroy(gameObject);
    }

    private void Update()
    {
        if (!IsDropping || Frozen)
        {
            return;
        }

        var cell = Cell;
        var below = cell.y > 0 ? FindBlockAt(new Vector3Int(cell.x, cell.y - 1, cell.z)) : null;
        if (cell.y == 0 || (below != null && below.Frozen))
        {
            Frozen = true;
            IsDropping = false;
        }
        else if (below == null)
        {
            transform.position = transform.position + Vector3.down;
        }
        // Above a block that is still dropping, it waits, so a column falls without gaps.
    }

    private static CharBlock FindBlockAt(Vector3Int cell)
    {
        foreach (var gameObject in GameObject.FindGameObjectsWithTag("Player"))
        {
            var block = gameObject.GetComponent<CharBlock>();
            if (block != null && block.IsInStage && block.Cell == cell)
            {
                return block;
            }
        }
        return null;
    }
}
