/*
 * Panel view for the per-key card rows and the hand arrows. The controller calls InitDataView
 * once, then InitCount before each show and ClearData after it. Arrows are created on demand from
 * m_arrow and kept in m_ArrowList for reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MahjongTingPaiView : BaseView
{
	[SerializeField] private UIPanel m_Panel;
	[SerializeField] private UIExtendDataView m_DataView;
	[SerializeField] private Transform m_Icon;
	[SerializeField] private Transform m_Bg;
	
	[SerializeField] private Vector3[] m_BgScale;
	[SerializeField] private Vector3[] m_IconPos;
	[SerializeField] private Vector4[] m_DataViewClipping;

	[SerializeField] private GameObject m_arrow;
	private List<GameObject> m_ArrowList = new List<GameObject>();

	private void Awake()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGTINGPAI_VIEW_OPEN, this);
	}
	
	private void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGTINGPAI_VIEW_CLOSE);
	}

	/// <summary>
	/// Picks a layout by row count: up to 4 uses layout 0 and narrows it by 144 per missing row,
	/// 5–6 uses 1, 7–8 uses 2, and more uses 3, so the three arrays need at least four entries.
	/// Example: count 2 gives deltaX 288, so the background's x scale drops by 288, the icon's x
	/// rises by 288, the clip centre x rises by 144 and the clip width drops by 288. The
	/// two-argument Vector3 constructor sets z to 0 for both scale and icon position.
	/// </summary>
	public void InitCount(int count)
	{
		float deltaX = 0f;

		int index = 0;

		if(count <= 4)
		{
			deltaX = 144f * (4 - count);
			index = 0;
		}
		else if(count <= 6)
		{
			deltaX = 0f;
			index = 1;
		}
		else if(count <= 8)
		{
			deltaX = 0f;
			index = 2;
		}
		else
		{
			deltaX = 0f;
			index = 3;
		}

		m_Bg.localScale = m_BgScale[index];
		m_Icon.localPosition = m_IconPos[index];
		if(m_Panel != null)
		{
			m_Panel.clipRange = m_DataViewClipping[index];
		}

		m_Bg.localScale = new Vector3(m_Bg.localScale.x - deltaX,m_Bg.localScale.y);
		m_Icon.localPosition = new Vector3(m_Icon.localPosition.x + deltaX,m_Icon.localPosition.y);
		if(m_Panel != null)
		{
			m_Panel.clipRange = new Vector4(m_Panel.clipRange.x + deltaX / 2,m_Panel.clipRange.y,m_Panel.clipRange.z - deltaX,m_Panel.clipRange.w);
		}
	}

	public void InitDataView(IDataCollection data)
	{
		if(m_DataView != null)
		{
			m_DataView.DataCollection = data;
		}
	}

	/// <summary>
	/// Resets clipping, then turns the data view off and on so its disable and enable handlers run
	/// again.
	/// </summary>
	public void ClearData()
	{
		m_DataView.ResetClipParam();
		m_DataView.enabled = false;
		m_DataView.enabled = true;
	}

	/// <summary>
	/// Toggles only the first child, so this component's own GameObject stays active; the view
	/// needs at least one child.
	/// </summary>
	public void SetActive(bool show)
	{
		transform.GetChild(0).gameObject.SetActive(show);
	}
	
	public void CloseListen(){
		SetActive(false);
	}

	public void OpenListen(){
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGTINGPAI_OPEN_LISTEN,(byte)0);
	}

	public void HideArrow()
	{
		for(int i = 0;i < m_ArrowList.Count ;i++)
		{
			m_ArrowList[i].SetActive(false);
		}
	}

	/// <summary>
	/// Indexes must arrive in order from 0: a new arrow is added only when index equals the pool
	/// size, so skipping a number would throw. New arrows are instantiated without a parent.
	/// </summary>
	public void ShowArrow(Vector3 position,int index)
	{
		Debug.LogError("arrow:" + index);
		if(index >= m_ArrowList.Count)
		{
			GameObject obj = GameObject.Instantiate(m_arrow);
			m_ArrowList.Add(obj);
		}

		m_ArrowList[index].transform.position = position;
		m_ArrowList[index].SetActive(true);
	}
}
