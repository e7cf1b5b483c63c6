// Stand-in for the A* Pathfinding Project: the types the game's delegates name (nothing calls into A*).
using UnityEngine;

namespace Pathfinding
{
    public abstract class GraphNode
    {
    }

    public abstract class NavGraph
    {
    }

    public abstract class Path
    {
    }

    public struct Progress
    {
    }
}

public class AstarPath : MonoBehaviour
{
}
