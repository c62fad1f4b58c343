/*
 * When clicked while enabled, shows an item tip for the item code of the sibling PropsBorder that
 * Start caches.
 */
using UnityEngine;

public class LiBaoTips : MonoBehaviour
{
	PropsBorder m_Prop;

	void Start () {
		m_Prop = GetComponent<PropsBorder>();
	}

	private void ShowLiBaoTips()
	{        
		SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(m_Prop.nItemCode, "Notice", 0f);
	}

	private void OnClick()
	{
		if (enabled)
		{
			ShowLiBaoTips();
		}
	}

}
