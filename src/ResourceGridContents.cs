/*
 * Base for components holding a grid's contents, told apart by id; the static finder checks the
 * given transform and then each parent, and returns the first T with a matching id, or null.
 */
using UnityEngine;

[RequireComponent(typeof(UIResourceGrid))]
public abstract class ResourceGridContents : MonoBehaviour
{
	public int id = 0;
	
	private UIResourceGrid _resourceGrid;
	
	public UIResourceGrid resourceGrid
	{
		get
		{
			if (_resourceGrid == null)
			{
				_resourceGrid = GetComponent<UIResourceGrid>();
			}
			return _resourceGrid;
		}
	}

	public static T FindResourceGridContents<T>(Transform transform, int id = 0) where T : ResourceGridContents
	{
		while (transform != null)
		{
			foreach (var content in transform.GetComponents<T>()) {
				if (content.id != id) continue;
				return content;
			}
			transform = transform.parent;
		}
		return null;
	}
}
