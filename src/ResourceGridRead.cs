/*
 * Subclasses supply an indexer and a reverse lookup; on top of them this class reads items by cell
 * transform (null when the grid returns -1 for it), the touched item and the selected item.
 */
using UnityEngine;

[RequireComponent(typeof(UIResourceGrid))]
public abstract class ResourceGridRead : ResourceGridContents
{
	public abstract object this[int index] {get;}
	
	protected abstract int IndexOf(object value);

	// choose grid index
	public object this[Transform transform]
	{
		get
		{
			int index = resourceGrid.IndexOf(transform);
			return index == -1 ? null : this[index];
		}
	}

	public object touchedItem
	{
		get
		{
			return this[resourceGrid.touchIndex];
		}

		set
		{
			resourceGrid.touchIndex = IndexOf(value);
		}
	}
	
	public object selectedItem
	{
		get
		{
			return this[resourceGrid.selectionIndex];
		}
	}
}
