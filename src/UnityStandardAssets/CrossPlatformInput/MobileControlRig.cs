/*
 * MobileControlRig deactivates each direct child whenever it is enabled, including in edit mode
 * because of ExecuteInEditMode. In Start it creates an EventSystem with a StandaloneInputModule if
 * the scene has none.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    [ExecuteInEditMode]
    public class MobileControlRig : MonoBehaviour
    {
        void OnEnable()
        {
            CheckEnableControlRig();
        }


        void Start()
        {
            // FindObjectOfType returns only active objects, so an inactive EventSystem also
            // triggers creation.
            EventSystem system = FindObjectOfType<EventSystem>();
            if (system == null)
            {
                GameObject eventSystem = new GameObject("EventSystem");
                eventSystem.AddComponent<EventSystem>();
                eventSystem.AddComponent<StandaloneInputModule>();
            }
        }

        void CheckEnableControlRig()
        {
            // Always passes false, so the children are hidden in both the editor and play mode.
            EnableControlRig(false);
        }

        void EnableControlRig(bool enabled)
        {
            // Enumerating a Transform visits direct children only; grandchildren keep their own
            // active flag.
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(enabled);
            }
        }
    }
}
