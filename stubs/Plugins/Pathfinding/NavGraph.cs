// Stand-in for the A* path-finding plugin (Pathfinding.NavGraph): a graph of the scene.
namespace Pathfinding
{
    public abstract class NavGraph
    {
        public abstract int CountNodes();
    }
}
