/// <summary>
/// Camera setting styles; Scene keys its only camera settings by Default.
/// </summary>
public enum CameraStyle
{
    Default,
}
