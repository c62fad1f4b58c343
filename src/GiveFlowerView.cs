/*
 * Flower-giving dialog whose per-flower arrays (count labels, names, triggers, icons, selection
 * markers and VIP badges) share one slot index. It paints what the controller sends and turns
 * every button, keypad key and stepper press into a game event that carries the current amount
 * from m_Nums. Awake announces the view with GIVEFLOWER_VIEW_OPEN so the controller can bind to
 * it, and OnDestroy announces the close.
 */
using UnityEngine;
using System;

public class GiveFlowerView : BaseView
{
    [SerializeField]
    private UILabel[] flowerCountsGroup;

    [SerializeField]
    private UILabel[] flowerNamesGroup;

    [SerializeField]
    private UIButtonMessage[] flowerTriggerGroup;

    [SerializeField]
    private GameObject[] flowerIconGroup;

    [SerializeField]
    private GameObject[] flowerSelectedGroup;

    [SerializeField]
    private UILabel m_SendToPersonName;

    [SerializeField]
    private UILabel m_MeiliZhi;

    [SerializeField]
    private UILabel m_Nums;

    [SerializeField]
    private UILabel m_NumberInputLabel;

    [SerializeField]
    private Popup m_SendFlowerPopup;

    [SerializeField]
    private UISprite[] flowerVIPGroup;

    [SerializeField]
    private GameObject m_NumberInputDialog;

    [SerializeField]
    private GameObject m_PanelHelp;

    private bool flowerInited = false;
    private Vector3 m_Pos = new Vector3(0F, 0F, -100F);

    public void InitFlowerView(int index, int flowerVIP, string flowerNames, int flowerCounts)
    {
        // The count label is a localized prefix followed by the bag count.
        flowerCountsGroup[index].text = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_X] + flowerCounts.ToString();
        flowerNamesGroup[index].text = flowerNames.ToString();
        // Slot 0 starts selected, matching the controller's default flower.
        flowerSelectedGroup[index].SetActive(index == 0);
        // The badge sprite name is vip followed by the flower's permission level.
        flowerVIPGroup[index].spriteName = "vip" + flowerVIP;//sprite
    }

    public void SetAfterSendFlowerCounts(int index, int flowerCounts)
    {
        flowerCountsGroup[index].text = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_X] + flowerCounts.ToString();
    }

    public void SetGiveFlowerData(string sendToPersonName, string meilizhi, int sendFlowerCounts)
    {
        m_SendToPersonName.text = sendToPersonName;
        m_MeiliZhi.text = meilizhi;
        m_Nums.text = sendFlowerCounts.ToString(); ;
    }
    // Use this for initialization
    void Awake()
    {
        m_NumberInputLabel.text = "1";
        foreach (UIButtonMessage trigger in flowerTriggerGroup)
        {
            // Each trigger reports itself, and OnFlowerClicked turns it into a slot index by its
            // position in the array.
            trigger.onSubmit += OnFlowerClicked;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_CLOSE);
    }
	
    void OnClickJiaHao()
    {
        // Passes the shown amount; the controller adds one and clamps it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_JIA, int.Parse(m_Nums.text));
    }

    void OnClickJianHao()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_JIAN, int.Parse(m_Nums.text));
    }

    public void SetSendFlowerNums(string flowerNumber, string meiLiZhi)
    {
        m_Nums.text = flowerNumber;
        m_MeiliZhi.text = meiLiZhi;
    }

    void OnFlowerClicked(UIButtonMessage flowerTrigger)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_FLOWERCLICK, Array.IndexOf(flowerTriggerGroup, flowerTrigger));
       
    }

    public void SetFlowerSelectedObjActive(int i, int index)
    {
        // Called once per slot, so each marker is shown only for the matching slot.
        flowerSelectedGroup[i].SetActive(i == index);
    }

    public void SetMeiLiZhi(string meiLiZhi)
    {
        m_MeiliZhi.text = meiLiZhi;
    }

    public void SetFlowerInfo(int index, string name, string resourceName, float alpha, string spriteName)
    {
        ResourceLoad icon = flowerIconGroup[index].GetComponentInChildren<ResourceLoad>();
        // The border frame is the first UISprite found under the icon slot in hierarchy order,
        // which can be the slot object itself.
        UISprite borderFrame = flowerIconGroup[index].GetComponentsInChildren<UISprite>()[0];
        icon.resourceName = resourceName;   //名字
        flowerNamesGroup[index].text = name;
        // Alpha 0 hides the frame for items without quality.
        borderFrame.alpha = alpha;
        borderFrame.spriteName = spriteName;
    }

    void OnNumberInputDialogClick()
    {
        SingletonBehaviour<GameMainControl>.instance.GetNumberInputDlg().PopNumberInputDlg(m_Pos, "Dialog1", OnBtnOkClick, OnBtnDeleteClick, OnBtnNumberClick);
        // Clears the amount so the first keypad digit replaces it rather than appending, and
        // zeroes the charm shown.
        m_MeiliZhi.text = "0";
        m_Nums.text = string.Empty;

    }

    void OnClickSendFlower()
    {
        // Sends the amount as currently shown; the controller rejects 0.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_SENDFLOWER, int.Parse(m_Nums.text));
    }

    private void OpenHelpView()
    {
        SetGameObjectActive(m_PanelHelp, true, string.Empty);
    }

    private void CloseHelpView()
    {
        SetGameObjectActive(m_PanelHelp, false, string.Empty);
    }

    void OnBtnNumberClick(string str)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_FORMATSENDFLOWERNUMS, str, m_Nums.text);
    }

    void OnBtnOkClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_OK_CLICK, m_Nums.text);
    }

    void OnBtnDeleteClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_DELETENUMBER, m_Nums.text);
    }

    void OnCountMinusPress()
    {
        OnClickJianHao();
        // A press steps once immediately, then repeats every 0.15 s after a 0.8 s delay until
        // release. The invoke works by method name, so renaming OnClickJianHao breaks both this
        // and the cancel.
        InvokeRepeating("OnClickJianHao", 0.8f, 0.15f);
    }
    void OnCountPlusPress()
    {
        OnClickJiaHao();
        // The increase stepper uses the same repeat scheme.
        InvokeRepeating("OnClickJiaHao", 0.8f, 0.15f);
    }
    void OnCountMinusRelease() { CancelInvoke("OnClickJianHao"); }
    void OnCountPlusRelease() { CancelInvoke("OnClickJiaHao"); }
}
