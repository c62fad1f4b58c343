// Stand-in for the Unity engine (UnityEngine.EventSystems, UnityEngine.Events): plain components, no input to route.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
	public class StandaloneInputModule : MonoBehaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
