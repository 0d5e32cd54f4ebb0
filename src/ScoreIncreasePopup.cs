/*
 * Spawns a popup for each ScoreIncreased event whose source type matches, showing the amount and,
 * if enabled, placing it over the object that earned the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreIncreasePopup : MonoBehaviour
{
    public NumberDisplayer amountDisplayer;

    public bool positionToSource;

    public int Amount { get; set; }
    public GameObject Source { get; set; }

    private void Start()
    {
        amountDisplayer.Value = Amount;

        if (positionToSource)
        {
            var canvasCamera = GetComponentInParent<Canvas>().worldCamera;
            var mainCamera = Camera.main;
            // Keeps the popup's current depth in front of the canvas camera while moving it to
            // where the main camera sees the source.
            float distance = canvasCamera.transform.InverseTransformPoint(transform.position).z;
            var screenPosition = mainCamera.WorldToScreenPoint(Source.transform.position);
            screenPosition.z = distance;
            transform.position = canvasCamera.ScreenToWorldPoint(screenPosition);
        }
    }
}

public class ScoreIncreasePopupSpawner : MonoBehaviour
{
    public ScoreSourceTypes scoreSourceType;
    public ScoreIncreasePopup popupPrefab;

    private void Start()
    {
        MatchThreeGrid.Instance.ScoreIncreased += HandleScoreIncreased;
    }

    private void HandleScoreIncreased(MatchThreeGrid grid, ScoreInfo scoreInfo)
    {
        if(scoreInfo.sourceType == scoreSourceType)
        {
            // Amount and Source are set right after instantiation, before the popup's Start runs
            // and reads them.
            var popup = Instantiate(popupPrefab, transform, false);
            popup.Amount = scoreInfo.amount;
            popup.Source = scoreInfo.source;
        }
    }
}
