/// <summary>
/// Base stats of an enemy before the difficulty multiplier.
/// </summary>
[System.Serializable]
public class EntityStats
{
    public float health = 100f;
    public float speed = 3.5f;
}
