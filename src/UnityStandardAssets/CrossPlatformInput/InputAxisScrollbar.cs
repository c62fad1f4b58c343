using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Where vertical input needs to occur using a scrollbar consider using
    /// this script.
    /// </summary>
    public class InputAxisScrollbar : MonoBehaviour
    {
        public string axis;

        private void Update()
        {

        }

        // change the name to "Horizontal" to substitute the joystick.
        public void HandleInput(float value)
        {
            // Maps the scrollbar's 0..1 onto an axis of -1..1: 0 gives -1, 0.5 gives 0, 1 gives 1.
            CrossPlatformInputManager.SetAxis(axis, (value*2f) - 1);
        }
    }
}
