using UnityEngine;

/// <summary>
/// Designer-authored level settings, created from the Data/Level asset menu.
/// </summary>
[CreateAssetMenu(fileName = "LevelData", menuName = "Data/Level", order = 3)]
public class LevelData : ScriptableObject
{
    public int                      LevelId;
    public int                      EnemyCount;
}
