/*
 * Relays a click to the nearest UIResourceGrid among the parents as an OnClick message; the lookup
 * retries while none is found and is cached once one is.
 */
using UnityEngine;

[AddComponentMenu("UI/Resource Grid/Grid Click")]
public class ResourceGridClick : MonoBehaviour
{
	private UIResourceGrid _resourceGrid;
	
	private UIResourceGrid resourceGrid
	{
		get
		{
			if (_resourceGrid == null)
			{
				_resourceGrid = NGUITools.FindInParents<UIResourceGrid>(gameObject);
			}
			return _resourceGrid;
		}
	}
	
	private void OnClick()
	{
		if (resourceGrid == null)
		{
			return;
		}
		resourceGrid.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);

	}
}
