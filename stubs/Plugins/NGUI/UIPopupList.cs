// Stand-in for NGUI (UIPopupList): plain, keeps what the game sets; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A drop-down list of items, one of which is selected.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	[SerializeField] string mSelectedItem;

	/// <summary>Position of the selected item in items, -1 if none.</summary>
	public int selectionIndex { get { return items.IndexOf(mSelectedItem); } }
}
