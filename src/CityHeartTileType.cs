/// <summary>
/// Tile kinds of a city heart; only TALL, 2, is declared.
/// </summary>
public enum CityHeartTileType
{
    TALL = 2,
}
