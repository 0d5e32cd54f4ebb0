/*
 * Tests how MatchThreeGrid clears runs of three blocks and what follows: score events, drops, the
 * stage-clear bonus, level-up and gizmo output. xUnit builds a new instance for each test, so each
 * test gets its own fresh grid from Scene.Grid and its own list of the ScoreInfo values raised by
 * ScoreIncreased. Blocks sit at integer cells, and Scene.Refresh runs the grid's Refresh coroutine
 * to its end and returns the console text.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MatchThreeGridTests
{
    private readonly MatchThreeGrid grid = Scene.Grid();
    private readonly List<ScoreInfo> scores = new List<ScoreInfo>();
    private int events;

    public MatchThreeGridTests()
    {
        grid.ScoreIncreased += (sender, scoreInfo) => scores.Add(scoreInfo);
    }

    private CharBlock[] Row(int y)
    {
        return new[] { Scene.Block(0, y, 0), Scene.Block(1, y, 0), Scene.Block(2, y, 0) };
    }

    private string Amounts()
    {
        return string.Join(" ", scores.ConvertAll(info => info.amount));
    }

    [Fact]
    public void StartSetsTheLevelTarget()
    {
        // Start runs on the first Step: it replaces the preset cleared count with 0 and sets the
        // level-0 target to 6.
        grid.clearedCharsCount.Value = 3;
        Host.Step(0.1f);
        Assert.Equal(6, grid.levelUpCharsCount.Value);
        Assert.Equal(0, grid.clearedCharsCount.Value);
    }

    [Fact]
    public void RunAlongXIsMatchedDestructedAndScored()
    {
        var row = Row(0);
        foreach (var block in row)
        {
            block.onMatch.AddListener(() => events++);
        }
        Scene.Block(0, 1, 0);
        // This block shares cell (1,0,0) with the middle of the row, but it is out of the stage,
        // so it is neither matched nor destroyed. With (0,1,0) still in play, no fourth,
        // stage-clear score appears.
        var outOfStage = Scene.Block(1, 0, 0);
        outOfStage.IsInStage = false;
        Scene.Refresh(grid);
        Assert.Equal(3, events);
        // Destroyed blocks compare equal to null, so this checks that each block in the run was
        // destroyed.
        Assert.All(row, block => Assert.True(block == null));
        Assert.True(outOfStage != null);
        Assert.Equal("1 1 1", Amounts());
        Assert.Equal(3, grid.score.Value);
        Assert.Equal(3, grid.clearedCharsCount.Value);
        Assert.Equal(row[2].head.gameObject, scores[2].source);
    }

    [Fact]
    public void ShortRunsAndBlocksOutOfTheStageClearNothing()
    {
        Scene.Block(0, 0, 0);
        Scene.Block(1, 0, 0);
        // Out of the stage, the third block breaks the run and leaves two in-stage blocks, too few
        // to match.
        Scene.Block(2, 0, 0).IsInStage = false;
        Scene.Refresh(grid);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Player").Length);
        Assert.Equal(0, grid.score.Value);
    }

    [Fact]
    public void RunsAlongYAndZShareACellThatIsScoredOnce()
    {
        Scene.Block(0, 0, 0);
        Scene.Block(0, 1, 0);
        Scene.Block(0, 2, 0);
        // The run along y and the run along z share (0,0,0), so five cells clear. They are scored
        // 1, 1, 1, 2 and 3, a total of 8, and (2,0,2) stays, so no stage-clear bonus is added.
        Scene.Block(0, 0, 1);
        Scene.Block(0, 0, 2);
        Scene.Block(2, 0, 2);
        Scene.Refresh(grid);
        Assert.Equal("1 1 1 2 3", Amounts());
        Assert.Equal(8, grid.score.Value);
    }

    [Fact]
    public void BlockAboveAClearDropsToTheFloor()
    {
        Row(0);
        // This block sits two cells above the row's middle, with (1,1,0) empty, so it must fall
        // two cells to reach the floor once the row clears.
        var above = Scene.Block(1, 2, 0);
        Scene.Refresh(grid);
        Assert.True(above.Frozen && !above.IsDropping);
        Assert.Equal(new Vector3Int(1, 0, 0), grid.InverseTransformPoint(above.head.position));
    }

    [Fact]
    public void EmptiedStageDoublesThePassPoints()
    {
        grid.onStageClear.AddListener(() => events++);
        Row(0);
        Scene.Refresh(grid);
        Assert.Equal(1, events);
        // The blocks give three points, then 3 more come with source type StageClear from the grid
        // itself, doubling the total to 6.
        Assert.Equal("1 1 1 3", Amounts());
        Assert.Equal(6, grid.score.Value);
        Assert.Equal(ScoreSourceTypes.StageClear, scores[3].sourceType);
        Assert.Equal(grid.gameObject, scores[3].source);
    }

    [Fact]
    public void SixClearsLevelUp()
    {
        grid.onLevelUp.AddListener(() => events++);
        Row(0);
        Row(1);
        // Six clears reach the level-0 target: the level goes to 1, the count restarts at 0, the
        // next target is 7, and the console output names the completed level 0.
        Assert.Contains("LevelComplete 0", Scene.Refresh(grid));
        Assert.Equal(1, events);
        Assert.Equal(1, grid.gameLevel.Value);
        Assert.Equal(0, grid.clearedCharsCount.Value);
        Assert.Equal(7, grid.levelUpCharsCount.Value);
    }

    [Fact]
    public void HeadWithoutCharBlockAtAMatchedCellLogsItsPlace()
    {
        Row(0);
        var head = new GameObject("Head");
        // A Head-tagged object with no CharBlock sits at (0,0,0) inside the cleared row, and the
        // console output gives its path Stray/Head.
        head.tag = "Head";
        head.transform.SetParent(new GameObject("Stray").transform, false);
        Assert.Contains("Stray/Head", Scene.Refresh(grid));
    }

    [Fact]
    public void HighScoreIsKeptAndNeverLowered()
    {
        grid.highScore.Savable.UpdateMax(5);
        var reloaded = ScriptableObject.CreateInstance<SavableIntAsset>();
        // This second asset uses the same key as the grid's asset, so it reads the stored 5, and
        // UpdateMax(3) leaves it there.
        reloaded.key = grid.highScore.key;
        reloaded.Savable.UpdateMax(3);
        Assert.Equal(5, reloaded.Savable.Value);
    }

    [Fact]
    public void GizmoDrawsFilledCellsSolid()
    {
        Scene.Block(0, 0, 0);
        Scene.Block(2, 1, 2);
        Scene.Refresh(grid);
        var lines = Scene.Output(() => grid.gameObject.SendMessage("OnDrawGizmosSelected"));
        Assert.Contains("solid cube at (0.0, 0.0, 0.0)", lines);
        Assert.Contains("solid cube at (2.0, 1.0, 2.0)", lines);
        // No run forms, so both blocks stay: each filled cell is drawn as a solid cube, and 25
        // wire shapes are drawn besides.
        Assert.Equal(25, lines.Split("wire").Length - 1);
    }
}
