/// <summary>
/// What a shot or swing struck, read from the hit object's layer.
/// </summary>
public enum HitTarget
{
    Default,
    Player,
    Enemy,
    Ragdoll,
}
