/*
 * Keeps a 3D occupancy grid of character heads, finds straight runs of occupied cells along each
 * axis, and plays out clearing them. Refresh is a coroutine: it rebuilds the flags from tagged
 * head objects whose CharBlock is in the stage, collects runs of at least minMatchCount along x, y
 * and z, then animates matching and destroying those blocks while adding score and handling
 * level-ups. Afterwards it lets the remaining blocks drop until all are frozen again. World
 * positions map to cells through InverseTransformPoint, which both SetElementFlag and the match
 * lookup use, and score changes go out through ScoreIncreased.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;

public class MatchThreeGrid : MonoBehaviour
{
    #region Score
    [Header("Score")]
    public IntBehaviour score;
    public SavableIntAsset highScore;
    #endregion
    #region Match Three Grid
    private static ObjectInstanceFinder<MatchThreeGrid> instanceFinder = new ObjectInstanceFinder<MatchThreeGrid>();
    public static MatchThreeGrid Instance
    {
        get { return instanceFinder.Instance; }
    }

    /// <summary>
    /// Indexed [x, y, z]; true means a head of an in-stage block sits in that cell.
    /// </summary>
    private bool[,,] elementFlags;
    public bool[,,] ElementFlags
    {
        // Created lazily with the size current at first access; Refresh sets the field to null so
        // the next rebuild uses the current size.
        get
        {
            if(elementFlags == null)
            {
                elementFlags = new bool[size.x, size.y, size.z];
            }
            return elementFlags;
        }
    }

    public string elementTag = "Head";
    public Vector3Int size = new Vector3Int(3, 3, 3);
    /// <summary>
    /// Shortest run along one axis that counts as a match; a run is consecutive occupied cells, and
    /// any gap ends it.
    /// </summary>
    public int minMatchCount = 3;
    /// <summary>
    /// Sampled with the 1-based order in which a block is destroyed within one Refresh, not with
    /// the run length, and rounded to int: with the default keys the 4th block destroyed scores 2
    /// and the 5th scores 3.
    /// </summary>
    public AnimationCurve elementScoreByMatchCount = new AnimationCurve(new Keyframe(3, 1), new Keyframe(4, 2), new Keyframe(5, 3));

    public bool HasMatchesLastRefresh { get; private set; }
    #endregion
    #region Level Up
    [Header("Level Up")]
    public IntBehaviour clearedCharsCount;
    public IntBehaviour gameLevel;
    public IntBehaviour levelUpCharsCount;

    public UnityEvent onRefresh;
    public UnityEvent onLevelUp;
    public UnityEvent onStageClear;
    #endregion
    #region Clear Animation
    [Header("Clear Animation")]
    public float matchDelay = 0.5f;
    public float matchIntverval = 0.2f;
    public float destructDelay = 0.5f;
    public float destructInterval = 0.2f;
    /// <summary>
    /// Evaluated with the current game level to give how many cleared characters the next level
    /// needs: 6 at level 0 and 12 at level 5 with the default keys.
    /// </summary>
    public AnimationCurve levelUpCharsByLevel = new AnimationCurve(new Keyframe(0, 6), new Keyframe(5, 12));
    public float clearDelay = 1;
    #endregion

    public delegate void ScoreIncreasedEventHandler(MatchThreeGrid grid, ScoreInfo scoreInfo);
    public event ScoreIncreasedEventHandler ScoreIncreased;

    private void Start()
    {
        SetupLevelData();
    }

    public IEnumerator Refresh()
    {
        onRefresh.Invoke();

        yield return new WaitForSeconds(clearDelay);

        var elements = GameObject.FindGameObjectsWithTag(elementTag);
        // Drops the old flags so cells of blocks that moved or were removed start empty before
        // re-marking.
        elementFlags = null;
        foreach (var element in elements)
        {
            var charBlock = element.GetComponentInParent<CharBlock>();
            // Heads with no CharBlock parent, or whose block is not in the stage, leave their cell
            // empty.
            if(charBlock != null && charBlock.IsInStage)
            {
                SetElementFlag(element.transform.position, true);
            }
        }

        var xMatches = new List<Vector3Int>();
        // Scans each row along x, then the same way along y and z. Example with minMatchCount 3
        // and a row of 5 occupied as 1,1,1,0,1: the gap keeps cells 0 to 2, and the lone last cell
        // is dropped.
        for (int y = 0; y < size.y; y++)
        {
            for (int z = 0; z < size.z; z++)
            {
                var match = new List<Vector3Int>();
                for (int x = 0; x < size.x; x++)
                {
                    bool hasElement = ElementFlags[x, y, z];
                    if (hasElement)
                    {
                        match.Add(new Vector3Int(x, y, z));
                    }
                    else
                    {
                        if (match.Count >= minMatchCount)
                            xMatches.AddRange(match);
                        match.Clear();
                    }
                }
                // A run that reaches the end of the line has no gap after it, so it is checked
                // here.
                if (match.Count >= minMatchCount)
                    xMatches.AddRange(match);
            }
        }
        var yMatches = new List<Vector3Int>();
        for (int x = 0; x < size.x; x++)
        {
            for (int z = 0; z < size.z; z++)
            {
                var match = new List<Vector3Int>();
                for (int y = 0; y < size.y; y++)
                {
                    bool hasElement = ElementFlags[x, y, z];
                    if (hasElement)
                    {
                        match.Add(new Vector3Int(x, y, z));
                    }
                    else
                    {
                        if (match.Count >= minMatchCount)
                            yMatches.AddRange(match);
                        match.Clear();
                    }
                }
                if (match.Count >= minMatchCount)
                    yMatches.AddRange(match);
            }
        }
        var zMatches = new List<Vector3Int>();
        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                var match = new List<Vector3Int>();
                for (int z = 0; z < size.z; z++)
                {
                    bool hasElement = ElementFlags[x, y, z];
                    if (hasElement)
                    {
                        match.Add(new Vector3Int(x, y, z));
                    }
                    else
                    {
                        if (match.Count >= minMatchCount)
                            zMatches.AddRange(match);
                        match.Clear();
                    }
                }
                if (match.Count >= minMatchCount)
                    zMatches.AddRange(match);
            }
        }
        // Merges the three axes, keeping each cell once, so a cell in both a row and a column run
        // is handled once.
        var allMatches = new List<Vector3Int>();
        foreach (var match in xMatches)
        {
            if (allMatches.FindIndex(m => m == match) < 0)
            {
                allMatches.Add(match);
            }
        }
        foreach (var match in yMatches)
        {
            if (allMatches.FindIndex(m => m == match) < 0)
            {
                allMatches.Add(match);
            }
        }
        foreach (var match in zMatches)
        {
            if (allMatches.FindIndex(m => m == match) < 0)
            {
                allMatches.Add(match);
            }
        }

        HasMatchesLastRefresh = allMatches.Count > 0;
        var scoreGained = 0;
        if (HasMatchesLastRefresh)
        {
            var matchedBlocks = new List<CharBlock>();
            foreach(var element in elements)
            {
                // The mapping is clamped, so a head outside the grid is tested against the nearest
                // edge cell.
                var point = InverseTransformPoint(element.transform.position);
                if (allMatches.FindIndex(m => m == point) >= 0)
                {
                    var block = element.GetComponentInParent<CharBlock>();
                    if (block != null)
                    {
                        if (block.IsInStage)
                            matchedBlocks.Add(block);
                    }
                    else
                    {
                        Debug.LogWarningFormat("Cannot find CharBlock in parent of head {0}", element.transform.HierarchyName());
                    }
                }
            }

            // Blocks first play Match one by one, matchIntverval apart; only then are they
            // destroyed one by one, with score awarded per block.
            yield return new WaitForSeconds(matchDelay);
            foreach (var block in matchedBlocks)
            {
                block.Match();
                yield return new WaitForSeconds(matchIntverval);
            }

            yield return new WaitForSeconds(destructDelay);
            int destructCount = 0;
            foreach (var block in matchedBlocks)
            {
                block.Destruct();
                destructCount += 1;
                int blockScore = Mathf.RoundToInt(elementScoreByMatchCount.Evaluate(destructCount));
                score.Value += blockScore;
                scoreGained += blockScore;
                highScore.Savable.UpdateMax(score);

                if (ScoreIncreased != null)
                    ScoreIncreased(this, new ScoreInfo
                    {
                        amount = blockScore,
                        sourceType = ScoreSourceTypes.ClearCharBlock,
                        source = block.head.gameObject
                    });

                // When the count reaches the threshold, the finished level is reported to Unity
                // Analytics, the level advances, and SetupLevelData resets the counter mid-loop,
                // so later blocks in this loop count toward the next level.
                clearedCharsCount.Value += 1;
                if (clearedCharsCount.Value >= levelUpCharsCount.Value)
                {
                    AnalyticsEvent.LevelComplete(gameLevel.Value);
                    gameLevel.Value += 1;
                    SetupLevelData();
                    onLevelUp.Invoke();
                }

                yield return new WaitForSeconds(destructInterval);
            }
        }

        if (HasMatchesLastRefresh)
        {
            // Unfreezes every remaining in-stage block and sets it dropping; the loop below then
            // waits one frame at a time until all of them report Frozen again.
            var allCharBlockGos = GameObject.FindGameObjectsWithTag("Player");
            var allCharBlocks = new List<CharBlock>();
            foreach (var go in allCharBlockGos)
            {
                var block = go.GetComponent<CharBlock>();
                if(block != null && block.IsInStage)
                {
                    allCharBlocks.Add(block);
                    block.Frozen = false;
                    block.IsDropping = true;
                }
            }

            if(allCharBlocks.Count > 0)
            {
                bool allCharBlocksFrozen = true;
                do
                {
                    allCharBlocksFrozen = true;
                    foreach (var block in allCharBlocks)
                    {
                        if (!block.Frozen)
                        {
                            allCharBlocksFrozen = false;
                            break;
                        }
                    }
                    yield return null;
                } while (!allCharBlocksFrozen);
            }
            else
            {
                // No in-stage block is left, so the stage is cleared and the points earned in this
                // Refresh are awarded a second time: 7 points from cleared blocks add another 7.
                onStageClear.Invoke();

                score.Value += scoreGained;
                highScore.Savable.UpdateMax(score);

                if (ScoreIncreased != null)
                    ScoreIncreased(this, new ScoreInfo
                    {
                        amount = scoreGained,
                        sourceType = ScoreSourceTypes.StageClear,
                        source = this.gameObject
                    });
            }
        }
    }

    /// <summary>
    /// Positions outside the grid are clamped, so they write to the nearest edge cell rather than
    /// indexing out of range.
    /// </summary>
    public void SetElementFlag(Vector3 worldPosition, bool hasElement)
    {
        var localPosition = InverseTransformPoint(worldPosition);
        ElementFlags[localPosition.x, localPosition.y, localPosition.z] = hasElement;
    }

    /// <summary>
    /// Cells are unit-sized at integer local coordinates: local (2.6, -0.4, 5) rounds to (3, 0, 5),
    /// and with size 3,3,3 it clamps to (2, 0, 2).
    /// </summary>
    public Vector3Int InverseTransformPoint(Vector3 worldPosition)
    {
        var localPosition = transform.InverseTransformPoint(worldPosition);

        var result = new Vector3Int(
            Mathf.RoundToInt(localPosition.x),
            Mathf.RoundToInt(localPosition.y),
            Mathf.RoundToInt(localPosition.z));

        result.x = Mathf.Clamp(result.x, 0, size.x - 1);
        result.y = Mathf.Clamp(result.y, 0, size.y - 1);
        result.z = Mathf.Clamp(result.z, 0, size.z - 1);
        return result;
    }

    /// <summary>
    /// Runs at Start and after each level-up, setting the threshold from gameLevel and capping the
    /// counter's MaxValue at it.
    /// </summary>
    private void SetupLevelData()
    {
        levelUpCharsCount.Value = Mathf.RoundToInt(levelUpCharsByLevel.Evaluate(gameLevel));
        clearedCharsCount.Value = 0;
        clearedCharsCount.MaxValue = levelUpCharsCount;
    }

    /// <summary>
    /// Draws the grid in local space. During play, occupied cells are filled cubes; every other
    /// cell, and every cell outside play mode, is a wire cube.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = new Color(1, 1, 0, 0.5f);
        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                for (int z = 0; z < size.z; z++)
                {
                    bool hasElement = false;
                    if (Application.isPlaying)
                    {
                        hasElement = ElementFlags[x, y, z];
                    }
                    if (hasElement)
                    {
                        Gizmos.DrawCube(new Vector3(x, y, z), Vector3.one);
                    }
                    else
                    {
                        Gizmos.DrawWireCube(new Vector3(x, y, z), Vector3.one);
                    }
                }
            }
        }
    }
}
