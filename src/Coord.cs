/// <summary>
/// A map position; a tile id is x * 1000 + y.
/// </summary>
public class Coord
{
    public int m_x;
    public int m_y;

    public Coord()
    {
    }

    public Coord(int x, int y)
    {
        m_x = x;
        m_y = y;
    }
}
