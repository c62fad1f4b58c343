// Stand-in for the A* path-finding plugin (Pathfinding.Seeker): with no scanned graph, the path is the straight line to the target.
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            Path p = new Path();
            p.vectorPath.Add(start);
            p.vectorPath.Add(end);
            if (callback != null) callback(p);
            return p;
        }

        /// <summary>The path to the nearest of the end points.</summary>
        public Path StartMultiTargetPath(Vector3 start, Vector3[] endPoints, bool pathsForAll, OnPathDelegate callback, int graphMask)
        {
            if (endPoints == null || endPoints.Length == 0)
            {
                Path failed = new Path();
                failed.error = true;
                if (callback != null) callback(failed);
                return failed;
            }
            Vector3 nearest = endPoints[0];
            foreach (Vector3 end in endPoints)
            {
                if ((end - start).sqrMagnitude < (nearest - start).sqrMagnitude)
                    nearest = end;
            }
            return StartPath(start, nearest, callback);
        }

        /// <summary>Paths are answered at once, so none is ever pending.</summary>
        public void CancelCurrentPathRequest(bool pool)
        {
        }
    }
}
