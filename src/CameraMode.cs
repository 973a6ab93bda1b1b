/// <summary>
/// Two camera modes, FPS and TPS, with FPS as the default value zero.
/// </summary>
public enum CameraMode
{
    FPS,
    TPS
}
