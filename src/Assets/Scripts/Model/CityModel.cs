// The cities on the kingdom's map: a tile's position id is y * MAP_SIZE + x.
public class CityModel
{
    // the kingdom's map is MAP_SIZE tiles square
    public const int MAP_SIZE = 1200;

    public static Coord IdToCoord(int pos_id)
    {
        return new Coord(pos_id % MAP_SIZE, pos_id / MAP_SIZE);
    }

    public static int CoordToId(Coord coord)
    {
        return coord.m_y * MAP_SIZE + coord.m_x;
    }
}
