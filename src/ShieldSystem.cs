/*
 * Hides each non-null listed object when the user's shield state is 1 and shows it otherwise, on
 * Awake and on each Refresh call.
 */
using UnityEngine;

public class ShieldSystem : MonoBehaviour {
    public GameObject[] ShieldObject;

    void Awake()
    {
        Refresh();
    }
    public void Refresh()
    {
        bool bShield = (UserMgr.getInstance.ShieldState == 1);
        for (int i = 0; i < ShieldObject.Length; i++)
        {
            if (ShieldObject[i] != null)
            {
                // SetActive runs only when the object's state differs from the wanted one.
                if (ShieldObject[i].activeSelf == bShield)
                {
                    ShieldObject[i].SetActive(!bShield);
                }
            }
        }
    }
}
