/// <summary>
/// Plain record pairing a user ID with a bullet angle.
/// </summary>
public class BulletAngleInfo {
    public int userId;
    public float angle;
}
