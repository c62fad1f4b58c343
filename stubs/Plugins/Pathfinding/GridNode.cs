// Stand-in for the A* path-finding plugin (Pathfinding.GridNode): one square cell of a grid graph.
using UnityEngine;

namespace Pathfinding
{
    public class GridNode
    {
        static readonly System.Random random = new System.Random();

        public Vector3 position;
        public float size = 1f;
        public bool Walkable = true;

        /// <summary>A random point of the cell, at the cell's height.</summary>
        public Vector3 RandomPointOnSurface()
        {
            float dx = (float)(random.NextDouble() - 0.5) * size;
            float dz = (float)(random.NextDouble() - 0.5) * size;
            return new Vector3(position.x + dx, position.y, position.z + dz);
        }
    }
}
