/// <summary>
/// Pairs a level number with a start angle and an end angle.
/// </summary>
public class JPLevelDistribute
{
    public int level;
    public float startAngle;
    public float endAngle;

    public JPLevelDistribute(int l, float s, float e)
    {
        level = l;
        startAngle = s;
        endAngle = e;
    }
}
