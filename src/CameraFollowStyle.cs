/// <summary>
/// Names three ways the camera can follow its targets.
/// </summary>
public enum CameraFollowStyle
{
    KeepAllPlayersInView,
    Dynamic,
    Default,
}
