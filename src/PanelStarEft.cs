using UnityEngine;

/// <summary>
/// The star effect panel that the star fashion popup opens; instance is the panel while one is
/// shown, so a second popup isn't opened over it.
/// </summary>
public class PanelStarEft : MonoBehaviour
{
    public static PanelStarEft instance;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
