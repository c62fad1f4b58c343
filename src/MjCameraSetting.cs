/*
 * Shows one of two object sets at start, the m_Pads set on pad platforms and the m_PuTongs set
 * elsewhere, and hides the other set.
 */
using UnityEngine;

public class MjCameraSetting : MonoBehaviour
{
    [SerializeField]
    GameObject[] m_PuTongs;
    [SerializeField]
    GameObject[] m_Pads;

	void Start ()
    {
        bool isPad = Resource.IsPadPlatform();
        for (int i = 0; i < m_PuTongs.Length; i++)
        {
            m_PuTongs[i].gameObject.SetActive(!isPad);
        }
        for (int i = 0; i < m_Pads.Length; i++)
        {
            m_Pads[i].gameObject.SetActive(isPad);
        }
    }
}
