/*
 * On Awake, looks up m_GlobalKey in the GlobalManager data and copies its value into m_Value so it
 * shows in the inspector.
 */
using UnityEngine;

public class GlobalObjectActive : MonoBehaviour
{
    [SerializeField]
    private string m_GlobalKey;
    [SerializeField]
    [ReadOnly]
    private string m_Value;

    private void Awake()
    {
        GlobalManager.GlobalData data = Singleton<GlobalManager>.instance[m_GlobalKey];
        m_Value = (data != null) ? data.value : "Not Find Key";

        // A missing key leaves the object's active state as it is; a found key keeps the object
        // active only when the value is "1".
        if (data != null)
            this.gameObject.SetActive(data.value.Equals("1"));
    }
}
