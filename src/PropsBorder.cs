using UnityEngine;

/// <summary>
/// Border of an item icon in a prop list; it holds the code of the item shown, which a click on the
/// icon reads to show the item's tips.
/// </summary>
public class PropsBorder : MonoBehaviour
{
	public int nItemCode;
}
