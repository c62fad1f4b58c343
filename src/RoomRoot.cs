/*
 * Forwards the notice tip use click to the assigned tool dialog through SendMessage.
 */
using UnityEngine;

/// <summary>
/// 房间界面对话框
/// </summary>
public class RoomRoot : MonoBehaviour
{
	[SerializeField]
	private GameObject m_PanelToolDlg;

	private void OnNoticeTipUseClick ()
	{
		m_PanelToolDlg.SendMessage ("OnNoticeTipUseClick");
	}
}
