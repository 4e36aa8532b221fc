/// <summary>
/// Picks the level data for a level index.
/// </summary>
public static class LevelManager
{
    /// <summary>
    /// Past the last level the data starts over from level 0; the difficulty multiplier keeps
    /// growing, so the run still gets harder.
    /// </summary>
    public static LevelData GetLevel(int index)
    {
        return DataManager.Instance.GetLevelDataWithId(index % DataManager.Instance.GetLevelDataAmount());
    }
}
