// Stand-in for the A* path-finding plugin (Pathfinding.GridGraph): a grid of square nodes.
namespace Pathfinding
{
    public class GridGraph : NavGraph
    {
        public GridNode[] nodes = new GridNode[0];

        public override int CountNodes()
        {
            return nodes.Length;
        }
    }
}
