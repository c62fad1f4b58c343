/*
 * Guide dance scene that builds its scene as soon as Start runs.
 */
using MyJSON;
using UnityEngine;

public class DanceGuideScene : DanceScene
{
    void Start()
    {
        CreateScene();
    }
}
