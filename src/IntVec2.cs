/// <summary>
/// A pair of ints (Settings.LevelsDiffDesc uses it as a lower and upper bound).
/// </summary>
public struct IntVec2
{
    public int x;
    public int y;

    public IntVec2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
