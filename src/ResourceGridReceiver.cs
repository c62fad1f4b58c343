/*
 * Base for components in a grid cell: gridIndex queries the parent grid again on every read and
 * keeps the last index if no grid is found, while the contents are found once by id.
 */
using UnityEngine;

using System;

public abstract class ResourceGridReceiver<T> : MonoBehaviour where T : ResourceGridContents
{
	public int id = 0;

	private T _resourceGridContents;
	
	private int _gridIndex = -1;
	
	public int gridIndex
	{
		get
		{
			UIResourceGrid resourceGrid = NGUITools.FindInParents<UIResourceGrid>(gameObject);
			if (resourceGrid != null)
			{
				_gridIndex = resourceGrid.IndexOf(transform);
			}
			return _gridIndex;
		}
	}
	
	public byte gridIndexByte
	{
		// The cast truncates: 300 becomes 44 and -1 becomes 255.
		get { return (byte) gridIndex; }
	}
	
	public int indexFromOne
	{
		get { return gridIndex + 1; }
	}

	protected T resourceGridContents
	{
		get
		{
			if (_resourceGridContents == null)
			{
				_resourceGridContents = ResourceGridContents.FindResourceGridContents<T>(transform, id);
			}
			return _resourceGridContents;
		}
	}
}
