/*
 * Builds test scenes and runs frames. Grid empties the host and wires a grid to four IntBehaviour
 * counters capped at 100, plus a high-score asset. Block puts an in-stage, Player-tagged block
 * with a Head child at a cell. Refresh and Output collect console text. Host and Console.Out are
 * shared by every test, so parallel test runs are switched off.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the parts of the game's scene that the tests share, in an emptied scene.
/// </summary>
public static class Scene
{
    public static MatchThreeGrid Grid()
    {
        Host.Clear();
        var grid = new GameObject("Grid").AddComponent<MatchThreeGrid>();
        grid.score = grid.gameObject.AddComponent<IntBehaviour>();
        grid.gameLevel = grid.gameObject.AddComponent<IntBehaviour>();
        grid.clearedCharsCount = grid.gameObject.AddComponent<IntBehaviour>();
        grid.levelUpCharsCount = grid.gameObject.AddComponent<IntBehaviour>();
        foreach (var value in grid.GetComponents<IntBehaviour>())
        {
            value.MaxValue = 100;
        }
        grid.highScore = ScriptableObject.CreateInstance<SavableIntAsset>();
        // Each grid gets a fresh GUID key, so a high score stored by another test is not read
        // back.
        grid.highScore.key = Guid.NewGuid().ToString();
        return grid;
    }

    public static CharBlock Block(int x, int y, int z)
    {
        var block = new GameObject("Block");
        block.tag = "Player";
        block.transform.position = new Vector3(x, y, z);
        var head = new GameObject("Head");
        head.tag = "Head";
        head.transform.SetParent(block.transform, false);
        var charBlock = block.AddComponent<CharBlock>();
        charBlock.head = head.transform;
        charBlock.IsInStage = true;
        return charBlock;
    }

    /// <summary>
    /// Starts the scene and runs one Refresh to its end, and a frame more for the last popup.
    /// </summary>
    public static string Refresh(MatchThreeGrid grid)
    {
        return Output(() =>
        {
            // This first step runs the grid's Start, which sets the level target before Refresh
            // begins.
            Host.Step(0.1f);
            var refresh = grid.StartCoroutine(grid.Refresh());
            // At 0.1 seconds a frame, 500 frames allow 50 seconds; a coroutine still running after
            // that fails the assert instead of stepping forever.
            for (int frame = 0; frame < 500 && Host.IsRunning(refresh); frame++)
            {
                Host.Step(0.1f);
            }
            Assert.False(Host.IsRunning(refresh));
            Host.Step(0.1f);
        });
    }

    public static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        // Everything written to the console during the action, including by the game code, is
        // captured until the old writer is put back.
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }
}
