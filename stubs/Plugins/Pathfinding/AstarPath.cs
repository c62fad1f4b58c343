// Stand-in for the A* path-finding plugin (AstarPath): the scene's graph holder; active once one is placed.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public NavGraph[] graphs = new NavGraph[0];

    void Awake()
    {
        active = this;
    }
}
