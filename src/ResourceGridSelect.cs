/*
 * Reports whether this cell is its parent grid's selection and, when OnSelect(true) arrives while
 * enabled, makes this cell the selection.
 */
using UnityEngine;

[AddComponentMenu("UI/Resource Grid/Select Item")]
public class ResourceGridSelect : MonoBehaviour
{
	private UIResourceGrid _resourceGrid;
	
	private int _gridIndex = -1;
	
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
	
	private int gridIndex
	{
		get
		{
			_gridIndex = resourceGrid.IndexOf(transform);
			return _gridIndex;
		}
	}
	
	public bool selected
	{
		get
		{
			// A negative selection index counts as 0, so with no selection (-1) the first cell
			// reads as selected; selectDirected needs an exact match.
			return Mathf.Max(resourceGrid.selectionIndex, 0) == gridIndex;
		}
	}
	
	public bool selectDirected
	{
		get
		{
			return resourceGrid.selectionIndex == gridIndex;
		}
	}
	
	public bool notSelectDirected
	{
		get
		{
			return !selectDirected;
		}
	}
	
	private void OnSelect(bool isSelected)
	{
		if (!isSelected ||
			!enabled)
		{
			return;
		}
		resourceGrid.selection = transform;
	}
}
