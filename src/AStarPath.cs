/*
 * Declares heuristic choices and a node record holding an id and a used flag.
 */
using Pathfinding;

public enum Heuristic
{
    Manhattan = 0,
    DiagonalManhattan = 1,
    Euclidean = 2,
    None = 3
}

public struct MapNode
{
    public int m_id;
    public bool m_used;
}
