/*
 * Main sets up the scene in order: cameras, a canvas, the grid with its counters and high score,
 * one popup spawner per score source, and then the blocks. It then steps frames through Host until
 * Refresh has stopped, steps one more frame, and reads the results back by tag and from the grid's
 * counters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: builds the game's scene with a block in the stage for each grid cell
/// given, e.g. 0,0,0 1,0,0 2,0,0 1,1,0, runs one Refresh and prints what the scripts do.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(1, 1, -10);
        mainCamera.AddComponent<Camera>();
        var canvas = new GameObject("Canvas").AddComponent<Canvas>();
        canvas.worldCamera = new GameObject("Canvas Camera").AddComponent<Camera>();
        canvas.worldCamera.transform.position = new Vector3(0, 0, -100);
        canvas.transform.position = new Vector3(0, 0, -90);

        var grid = new GameObject("Grid").AddComponent<MatchThreeGrid>();
        grid.score = grid.gameObject.AddComponent<IntBehaviour>();
        grid.gameLevel = grid.gameObject.AddComponent<IntBehaviour>();
        grid.clearedCharsCount = grid.gameObject.AddComponent<IntBehaviour>();
        grid.levelUpCharsCount = grid.gameObject.AddComponent<IntBehaviour>();
        // GetComponents returns all four counters. The reference check gives score a cap of
        // int.MaxValue and gives the other three a cap of 99.
        foreach (var value in grid.GetComponents<IntBehaviour>())
        {
            value.MaxValue = value == grid.score ? int.MaxValue : 99;
        }
        // The asset reads PlayerPrefs under this key, so the high score printed at the end can
        // come from an earlier run.
        grid.highScore = ScriptableObject.CreateInstance<SavableIntAsset>();
        grid.highScore.key = "HighScore";
        grid.ScoreIncreased += (sender, info) => Console.WriteLine("ScoreIncreased {0} ({1}) from {2}", info.amount, info.sourceType, info.source.transform.HierarchyName());
        AddPopupSpawner(canvas, ScoreSourceTypes.ClearCharBlock);
        AddPopupSpawner(canvas, ScoreSourceTypes.StageClear);

        foreach (var arg in args)
        {
            // An argument such as "2,0,0" becomes x 2, y 0, z 0. Fewer than three parts throw
            // IndexOutOfRangeException, and a part that is not an int throws FormatException.
            var cell = arg.Split(',');
            var block = new GameObject("Block " + arg);
            // CharBlock finds other blocks by the "Player" tag and by IsInStage, which is set
            // below.
            block.tag = "Player";
            block.transform.position = new Vector3(int.Parse(cell[0]), int.Parse(cell[1]), int.Parse(cell[2]));
            var charBlock = block.AddComponent<CharBlock>();
            charBlock.head = new GameObject("Head").transform;
            charBlock.head.gameObject.tag = "Head";
            // With worldPositionStays false the head keeps local position zero, so it sits on the
            // block, and its position gives the block's cell.
            charBlock.head.SetParent(block.transform, false);
            charBlock.IsInStage = true;
        }

        // This first frame sends Start and then Update to every enabled MonoBehaviour in the scene
        // before Refresh begins.
        Host.Step(0.1f);
        var refresh = grid.StartCoroutine(grid.Refresh());
        // Host stops a coroutine once it finishes, or once its object is inactive or destroyed.
        while (Host.IsRunning(refresh))
        {
            Host.Step(0.1f);
        }
        // Popups spawned in the last frame show their amount in the next.
        Host.Step(0.1f);

        // The popup prefabs carry this tag too, but as assets they are not in the scene, so only
        // spawned popups are listed.
        foreach (var popup in GameObject.FindGameObjectsWithTag("Popup"))
        {
            Console.WriteLine("Popup {0} at {1}", popup.GetComponent<Text>().text, popup.transform.position);
        }
        Console.WriteLine("Level {0}, cleared {1} of {2}", grid.gameLevel.Value, grid.clearedCharsCount.Value, grid.levelUpCharsCount.Value);
        Console.WriteLine("Score {0}, high score {1}", grid.score.Value, grid.highScore.Savable.Value);
        foreach (var block in GameObject.FindGameObjectsWithTag("Head"))
        {
            // The head's position is turned into grid coordinates the same way CharBlock computes
            // its cell.
            Console.WriteLine("Block left at {0}", grid.InverseTransformPoint(block.transform.position));
        }
        grid.gameObject.SendMessage("OnDrawGizmosSelected");
    }

    private static void AddPopupSpawner(Canvas canvas, ScoreSourceTypes sourceType)
    {
        // Host.Prefab keeps the template out of the scene, so its components get no Awake,
        // OnEnable or Update.
        var prefab = Host.Prefab(sourceType + " Popup");
        prefab.tag = "Popup";
        var popup = prefab.AddComponent<ScoreIncreasePopup>();
        popup.positionToSource = true;
        popup.amountDisplayer = prefab.AddComponent<NumberDisplayer>();
        popup.amountDisplayer.text = prefab.AddComponent<Text>();
        var spawner = new GameObject(sourceType + " Popups").AddComponent<ScoreIncreasePopupSpawner>();
        spawner.transform.SetParent(canvas.transform, false);
        spawner.scoreSourceType = sourceType;
        spawner.popupPrefab = popup;
    }
}
