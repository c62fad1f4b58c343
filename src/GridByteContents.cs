/*
 * Byte list feeding a resource grid: reads clamp any index into range and return a boxed byte, and
 * IndexOf maps a value back to its position.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Resource Grid/Byte Contents")]
public class GridByteContents : ResourceGridRead
{
	public List<byte> byteContents = new List<byte>();
	/// <summary>
	/// Write-only: it replaces the list with copies of the array's items, and a null array throws.
	/// </summary>
	public byte[] byteContentArray
	{
		set
		{
			byteContents.Clear();
			foreach (byte item in value) {
				byteContents.Add(item);
			}
		}
	}

	public override object this[int index]
	{
		get
		{
			if (byteContents == null || byteContents.Count == 0)
			{
				return null;
			}
	
			// clamp the index inside the content items
			index = Mathf.Clamp(index, 0, byteContents.Count - 1);
			return byteContents[index];
		}
	}
	
	protected override int IndexOf(object value)
	{
		return byteContents.IndexOf((byte) value);
	}

	public object selection
	{
		get
		{
			return this[resourceGrid.selectionIndex];
		}
	}
}
