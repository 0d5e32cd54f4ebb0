/// <summary>
/// What earned a score: a cleared block, or an emptied stage.
/// </summary>
public enum ScoreSourceTypes
{
    ClearCharBlock,
    StageClear,
}
