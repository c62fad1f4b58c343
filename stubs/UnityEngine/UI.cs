// Stand-in for the Unity engine (UnityEngine.UI): the UI components the game names, holding their values; nothing is drawn.
namespace UnityEngine.UI
{
	public class RawImage : MonoBehaviour
	{
		public Texture texture { get; set; }
	}
}
