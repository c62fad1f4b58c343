/*
 * Holds a serialized duration; the static helper returns it from the first EffectDuration found on
 * an object or its children, or 0 when there is none.
 */
using UnityEngine;

public class EffectDuration : MonoBehaviour
{
    [SerializeField]
    private float m_Duration;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public float GetDuration()
    {
        return m_Duration;
    }
    public static float GetEffectDuration(GameObject go)
    {
        var m_EffectLife = go.GetComponentInChildren<EffectDuration>();
        if (m_EffectLife)
        {
            return m_EffectLife.GetDuration();
        }
        return 0;
    }
}
