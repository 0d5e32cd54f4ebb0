/*
 * Checks that a ScoreIncreasePopupSpawner under a canvas spawns a popup for each score of its own
 * source type. The popup shows the amount and is placed over the score's source on the canvas
 * plane.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreIncreasePopupTests
{
    private static ScoreIncreasePopupSpawner Spawner(Canvas canvas, ScoreSourceTypes sourceType)
    {
        // The popup follows its source, and its NumberDisplayer writes the amount into a Text on
        // the same object.
        var prefab = Host.Prefab("Popup");
        prefab.tag = "Popup";
        var popup = prefab.AddComponent<ScoreIncreasePopup>();
        popup.positionToSource = true;
        popup.amountDisplayer = prefab.AddComponent<NumberDisplayer>();
        popup.amountDisplayer.text = prefab.AddComponent<Text>();
        var spawner = new GameObject("Spawner").AddComponent<ScoreIncreasePopupSpawner>();
        spawner.transform.SetParent(canvas.transform, false);
        spawner.scoreSourceType = sourceType;
        spawner.popupPrefab = popup;
        return spawner;
    }

    [Fact]
    public void SpawnerShowsEachScoreOfItsTypeOverItsSource()
    {
        var grid = Scene.Grid();
        var canvas = new GameObject("Canvas").AddComponent<Canvas>();
        canvas.worldCamera = new GameObject("Main Camera").AddComponent<Camera>();
        canvas.worldCamera.gameObject.tag = "MainCamera";
        canvas.worldCamera.transform.position = new Vector3(1, 1, -10);
        canvas.transform.position = new Vector3(0, 0, -5);
        var clears = Spawner(canvas, ScoreSourceTypes.ClearCharBlock);
        // This spawner gets no popups: the block at (2,2,2) survives the clear, so the stage is
        // not emptied and no StageClear score is raised.
        Spawner(canvas, ScoreSourceTypes.StageClear);
        Scene.Block(0, 0, 0);
        Scene.Block(0, 1, 0);
        Scene.Block(0, 2, 0);
        Scene.Block(2, 2, 2);

        Scene.Refresh(grid);

        var popups = GameObject.FindGameObjectsWithTag("Popup");
        Assert.Equal(3, popups.Length);
        for (int y = 0; y < 3; y++)
        {
            Assert.Equal(clears, popups[y].GetComponentInParent<ScoreIncreasePopupSpawner>());
            Assert.Equal("1", popups[y].GetComponent<Text>().text);
            // The expected spot is where the line from the camera at (1,1,-10) to the block at
            // (0,y,0) meets the canvas plane z=-5, halfway along; for y=2 that is (0.5, 1.5, -5).
            // Comparing the one-decimal ToString output tolerates float error.
            Assert.Equal(new Vector3(0.5f, 0.5f + 0.5f * y, -5).ToString(), popups[y].transform.position.ToString());
        }
    }
}
