// Stand-in for the A* path-finding plugin (Pathfinding.Path): a found path, its waypoints and who holds it.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public bool error;

        readonly List<object> claimedBy = new List<object>();

        public void Claim(object owner)
        {
            claimedBy.Add(owner);
        }

        public void Release(object owner, bool silent = false)
        {
            claimedBy.Remove(owner);
        }
    }
}
