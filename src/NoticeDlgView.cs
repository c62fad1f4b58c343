/*
 * Renders the notice dialog panel. On Awake it parents itself under the object tagged "Prompt",
 * registers with PopupMask and raises NOTICEDLG_VIEW_OPEN with itself. On OnDestroy it undoes the
 * registration and raises NOTICEDLG_VIEW_CLOSE. The controller fills the panel through its Set
 * methods, and button clicks are turned into game events rather than handled here. Content text
 * may carry <code,x,y> tags, which are replaced by spaces and shown as item icons.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Text;

public class NoticeDlgView : BaseView
{

    [SerializeField]
    UIEventListener m_BtnOK;

    [SerializeField]
    UIEventListener m_BtnCancle;

    [SerializeField]
    UIEventListener m_BtnClose;

    [SerializeField]
    UILabel m_LabelContent;

    [SerializeField]
    UILabel m_LabelTitle;

    [SerializeField]
    ResourceLoad m_ResLoadItem;

    [SerializeField]
    GameObject m_PinkButton;

    [SerializeField]
    GameObject m_YellowButton;

    [SerializeField]
    private UILabel m_BtnOkContent;

    [SerializeField]
    private UILabel m_BtnCancelContent;

    [SerializeField]
    private UISprite m_SpriteTitle;

    [SerializeField]
    private UISprite m_SpriteTitleBG;

    [SerializeField]
    GameObject m_NotHint;

    [SerializeField]
    UICheckbox m_CheckBox;

    List<ResourceLoad> m_ResLoadGroup = new List<ResourceLoad>();

    /// <summary>
    /// This list and m_ListItemCode are filled in parallel by FormatMessage: index i of each
    /// describes one icon.
    /// </summary>
    List<Vector3> m_ListPos = new List<Vector3>();

    List<int> m_ListItemCode = new List<int>();

    void Awake()
    {
        m_BtnOK.onClick += OnBtnConfrimClick;
        m_BtnCancle.onClick += OnBtnCancleClick;

        // An object tagged "Prompt" must exist; if FindWithTag returns null, the next line throws.
        GameObject prompt = GameObject.FindWithTag("Prompt");
        TransCache.parent = prompt.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;

        // The panel is added to PopupMask under the "Notice" key. OnDestroy removes it again.
        PopupMask.instance.Add(TransCache,"Notice");

        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NOTICEDLG_VIEW_OPEN,this);
    }

    void OnDestroy()
    {
        m_BtnOK.onClick -= OnBtnConfrimClick;
        m_BtnCancle.onClick -= OnBtnCancleClick;
        
        PopupMask.instance.Remove(TransCache);

        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NOTICEDLG_VIEW_CLOSE);
    }
    public void SetButtonColorShow(bool isYellow)
    {
        m_YellowButton.SetActive(isYellow);
        m_PinkButton.SetActive(!isYellow);
        // The effect colour of the OK label is switched to match whichever button colour is
        // active.
        if(isYellow)
        {
            m_BtnOkContent.effectColor = new Color(0.5568628f, 0.3803922f, 0.0f);
        }
        else
        {
            m_BtnOkContent.effectColor = new Color(1f, 0.2941177f, 0.6577778f);
        }
    }

    public void SetDlgType(NoticeDlgState dlgState)
    {
        if (dlgState == NoticeDlgState.STATE_CHOOSE)
        {
            m_BtnCancle.gameObject.SetActive(true);
            m_BtnOK.gameObject.SetActive(true);
        }
        else if (dlgState == NoticeDlgState.STATE_NO_BTN)
        {
            m_BtnCancle.gameObject.SetActive(false);
            m_BtnOK.gameObject.SetActive(false);
        }
        else
        {
            m_BtnCancle.gameObject.SetActive(false);
            m_BtnOK.gameObject.SetActive(true);

            m_BtnOK.transform.localPosition = new Vector3(2, m_BtnOK.transform.localPosition.y, -1);
        }
    }

    public void SetDlgContent(string content)
    {
        // The lists are cleared first so that icons from earlier text are not spawned again.
        // FormatMessage then refills them.
        m_ListPos.Clear();
        m_ListItemCode.Clear();
        m_LabelContent.text = FormatMessage(content);
        for (int i = 0; i < m_ListPos.Count; i++)
        {
            SetResLoadIcon(m_ResLoadItem, m_ListItemCode[i], m_ListPos[i]);
        }
    }

    public void SetDlgTitle(string title)
    {
        // The title is "name" or "name:background". For example, "title_x:bg_y" sets the title
        // sprite to title_x and the background sprite to bg_y. "Hello" sets the label to Hello and
        // the background sprite to "Empty".
        string[] temp = title.Split(':');
        if(temp.Length > 0)
        {
            if (temp[0].StartsWith("title_"))
            {
                m_SpriteTitle.spriteName = temp[0];
            }
            else
            {
                m_LabelTitle.text = temp[0];
            }
        }
        else
        {
            m_LabelTitle.text = string.Empty;
            m_SpriteTitle.spriteName = "Empty";
        }
        
        m_SpriteTitleBG.spriteName = temp.Length > 1 ? temp[1] : "Empty";
    }

    public void SetBtnContent(string confirmContent, string cancelContent)
    {
        // A null or empty string keeps the label's current text.
        if (!string.IsNullOrEmpty(confirmContent))
        {
            m_BtnOkContent.text = confirmContent;
        }

        if (!string.IsNullOrEmpty(cancelContent))
        {
            m_BtnCancelContent.text = cancelContent;
        }
    }

    public void SetNotHint(bool show)
    {
        m_NotHint.SetActive(show);
    }

    public void SetDlgLayer(string layerName)
    {
        // LayerMask.NameToLayer returns -1 for a layer name that does not exist.
        int layer = LayerMask.NameToLayer(layerName);
        CommonUtil.ChangeLayer(transform, layer);
        PopupMask.instance.ChangeLayer(layer);
    }

    private void OnBtnConfrimClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NOTICEDLG_BTNCONFIRM_CLICK);
    }

    private void OnBtnCancleClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NOTICEDLG_BTNCANCLE_CLICK);
    }


    private void SetResLoadIcon(ResourceLoad resLoadItem, int itemCode, Vector3 pos)
    {
        // The icon template is cloned under the same parent at 0.4 scale. Its resource name is set
        // to the item code and it is placed at the position taken from the tag.
        GameObject t_GO = GameObject.Instantiate(resLoadItem.gameObject);
        t_GO.transform.parent = resLoadItem.transform.parent;
        t_GO.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        ResourceLoad t_Item = t_GO.GetComponent<ResourceLoad>();
        m_ResLoadGroup.Add(t_GO.GetComponent<ResourceLoad>());
        t_Item.resourceName = itemCode.ToString();
        t_GO.transform.localPosition = pos;
    }

    /// <summary>
    /// Each &lt;code,x,y&gt; tag is cut out and replaced by three spaces, and its code and position
    /// are recorded; the rest of the text is handled recursively. For example, "Get
    /// &lt;1001,10,-20&gt; now" becomes "Get" followed by five spaces and "now", with one icon 1001
    /// at (10,-20,-1). Non-numeric fields, fewer than three fields or a '&gt;' placed before '&lt;'
    /// make it throw.
    /// </summary>
    private string FormatMessage(string message)
    {
        if (message.Contains("<") && message.Contains(">"))
        {
            StringBuilder messageBuilder = new StringBuilder();
            int startIndex = message.IndexOf('<');
            string leftMessage = message.Substring(0, startIndex);
            message = message.Substring(startIndex, message.Length - startIndex);
            messageBuilder.Append(leftMessage);

            int closeIndex = message.IndexOf('>');
            string needElement = message.Substring(1, closeIndex - 1);
            string[] elements = needElement.Split(',');

            m_ListItemCode.Add(int.Parse(elements[0]));
            m_ListPos.Add(new Vector3(float.Parse(elements[1]), float.Parse(elements[2]), -1));

            message = message.Substring(closeIndex + 1, message.Length - closeIndex - 1);

            messageBuilder.Append("   ");
            return messageBuilder.ToString() + FormatMessage(message);
        }
        else
        {
            return message;
        }
    }

    private void OnNotHintCheck(bool check)
    {
        // The check state travels as the event's only argument, and the controller casts it back
        // to bool.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NOTICEDLG_NOT_HINT_CHECK, check);
    }

    public void SetCheckBox(bool check)
    {
        // Some prefabs have no checkbox, so a missing reference is skipped.
        if (m_CheckBox != null)
        {
            m_CheckBox.isChecked = check;
        }
    }
}
