/*
 * Scrolls short text messages across a panel by moving m_camra to the right every frame while the
 * text cells stay where they were placed. Start splits the height between m_Yup and m_Ydown into
 * lanes, and SetLabel takes a free cell from the pool, picks a random lane and places the cell at
 * the right edge or just behind the lane's last cell. Each BarrageCell marks itself free again
 * once the camera has passed it. Hiding stops both the camera motion and new messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarrageCell : MonoBehaviour
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private GameObject cameraGo;

    private bool m_isUse = false;

    public BarrageCell()
        : base()
    {
    }

    void Start()
    {

    }

    void Update()
    {
        // A cell counts as used until cameraGo is more than 1000 local units to its right; after
        // that GetBarrageCell can hand it out again, and its text and position are overwritten.
        if (cameraGo != null && m_isUse)
        {
            if (cameraGo.transform.localPosition.x - this.transform.localPosition.x > 1000)
            {
                m_isUse = false;
            }
        }
    }

    public void SetLabel(string content)
    {
        label.text = content;
    }

    public void SetTransform(Vector3 vec)
    {
        transform.position = cameraGo.transform.parent.TransformPoint(vec);
    }

    public void SetScale(Vector3 vec)
    {
        transform.localScale = vec;
    }

    public float GetLength()
    {
        return label.relativeSize.x * label.transform.localScale.x;
    }

    public float GetXPos()
    {
        return transform.localPosition.x;
    }

    public void SetIsUse(bool use)
    {
        m_isUse = use;
    }

    public bool GetIsUse()
    {
        return m_isUse;
    }
}



public class BarrageView : BaseView
{
    [SerializeField]
    private float m_speed = 0.005f;
    [SerializeField]
    private Transform m_camra;
    [SerializeField]
    private float m_distance = 30f;
    [SerializeField]
    private UILabel prefab;

    [SerializeField]
    private GameObject m_panel;
    [SerializeField]
    private float m_Yup;
    [SerializeField]
    private float m_Ydown;
    [SerializeField]
    private UILabel m_sendContent; //输入框
    [SerializeField]
    private GameObject m_Hidebtn; //隐藏跑道按钮
    [SerializeField]
    private GameObject m_Showbtn; //显示跑道按钮
    [SerializeField]
    private GameObject m_Camera; //相机
    [SerializeField]
    private GameObject m_BarrageSend; //开启弹幕发送框

    List<BarrageCell> m_infos = new List<BarrageCell>();

    private Vector3 m_SpeedVec;

    private List<float> m_Ypos = new List<float>();

    private BarrageCell[] m_Ytrans; //每条跑道上最右的物体

    private bool m_isHide = false;


    void Awake()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.BARRAGE_VIEW_OPEN, this);
        //初始化弹幕可见状态
        Show(m_isHide);

    }

    void Start()
    {
        float forwardH = m_Yup - m_Ydown; //y方向高度
        float itemSize = prefab.transform.localScale.y;

        // Example: m_Yup 100, m_Ydown 0 and item height 30 give num = 4, so m_Ytrans gets four
        // slots and the loop below adds lanes at 70, 40 and 10, with no lane at 100 itself.
        var num = Mathf.CeilToInt(forwardH / itemSize);
        m_Ytrans = new BarrageCell[num];

        for (int i = 1; i < num; i++)
        {
            float position = m_Yup - (itemSize * i);
            m_Ypos.Add(position);
        }

        m_SpeedVec = Vector3.right * m_speed;

    }

    void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.BARRAGE_VIEW_CLOSE);
    }

    void Update()
    {
        if (m_isHide)
        {
            return;
        }
        // Translate moves by m_speed in the camera's own space once per frame, so the scroll rate
        // follows the frame rate.
        m_camra.Translate(m_SpeedVec);
    }

    //发送弹幕
    void OnSendBarryOnClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.BARRAGE_ADD_CLICK, m_sendContent.text);
    }

    /// <summary>
    /// 发送弹幕窗口
    /// </summary>
    void OpenBarrageSend()
    {
        // The send box opens only when GetDanMuCd() is above the global superTeamDanMuCd;
        // otherwise a prompt is shown and the box stays closed.
        if (DataShortcut.M_SuperTeamShowData.GetDanMuCd() > Singleton<GlobalManager>.instance.superTeamDanMuCd)
        {
            SetGameObjectActive(m_BarrageSend, true);
            // BarrageControl refuses to send text equal to this entry, so an untouched box sends
            // nothing.
            m_sendContent.text = UserMgr.getInstance.languageReader["SUPERTEAMSHOW_INFO3"];
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPERTEAM_DANMUCD"], -250);
        }
    }

    public void CloseBarrageSend()
    {
        SetGameObjectActive(m_BarrageSend, false);
    }

    /// <summary>
    /// 获取一个常用的文本
    /// </summary>
    /// <returns></returns>
    private BarrageCell GetBarrageCell()
    {
        // Linear scan for a free cell; the pool only grows, and a new label is created only when
        // every existing cell is in use.
        for (int i = 0; i < m_infos.Count; i++)
        {
            if (!m_infos[i].GetIsUse())
            {
                return m_infos[i];
            }
        }
        //生成一个新的文本
        var go = Instantiate(prefab).gameObject;
        go.transform.SetParent(m_panel.transform);
        BarrageCell bc = go.GetComponent<BarrageCell>();
        bc.SetScale(prefab.transform.localScale);
        m_infos.Add(bc);
        return bc;
    }


    /// <summary>
    /// 设置文本
    /// </summary>
    public void SetLabel(string content)
    {
        if (m_isHide)
        {
            return;
        }
        BarrageCell item = GetBarrageCell();
        item.SetLabel(content);
        item.SetIsUse(true);
        int index = Random.Range(0, m_Ypos.Count);
        Vector3 ft = new Vector3(m_camra.transform.localPosition.x + Screen.width / 2f, m_Ypos[index]);
        if (m_Ytrans[index] == null)
        {
            item.SetTransform(ft);
        }
        else
        {
            //与前一个弹幕的距离>弹幕内容长度+固定距离，在默认位置生成
            if (ft.x - m_Ytrans[index].GetXPos() > m_Ytrans[index].GetLength() + m_distance)
            {
                item.SetTransform(ft);
            }
            else  //距离不够，修改生成位置，紧接着上一个生成
            {
                float fx = m_Ytrans[index].GetXPos() + m_Ytrans[index].GetLength() + m_distance;
                item.SetTransform(new Vector3(fx, m_Ypos[index]));
            }
        }
        //将右边的物体坐标等于新生成的弹幕坐标
        m_Ytrans[index] = item;
    }

    //关闭弹幕
    void CloseBarrage()
    {
        Show(true);
    }
    //开启弹幕
    void OpenBarrage()
    {
        Show(false);
    }

    /// <summary>
    /// The hide and show buttons are kept opposite to each other and m_Camera is off while hidden;
    /// Update and SetLabel both return early on m_isHide.
    /// </summary>
    private void Show(bool ishide)
    {
        m_isHide = ishide;
        m_Hidebtn.SetActive(!m_isHide);
        m_Showbtn.SetActive(m_isHide);
        m_Camera.SetActive(!m_isHide);
    }
}
