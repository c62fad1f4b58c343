/*
 * Reads the contents item at this cell's grid index, or, for crossContent, at that index's parity,
 * 0 or 1.
 */
using UnityEngine;

[AddComponentMenu("UI/Resource Grid/Read Receiver")]
public class ResourceGridReadReceiver : ResourceGridReceiver<ResourceGridRead>
{
	public object content
	{
		get 
		{
			return resourceGridContents[gridIndex];
		}
	}

	public object crossContent
	{
		get 
		{
			return resourceGridContents[gridIndex % 2];
		}
	}
}
