/*
 * Shows the single-spin turntable reward popup. On enable it fills the icon, the name and the
 * extra-item text from turn record 1 in the casino data and starts a scale tween. When the reward
 * carries a resolve item, a coroutine swaps the display to that item after a second and then marks
 * the popup done. Clicks are ignored until then; after that, the record is removed and the
 * ClickWinOneCartoon callback runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateCasinoWinOne : MonoBehaviour
{
    public UISprite bgLight_forward;
    public UISprite bgLight_revert;
    public ResourceLoad rewardLoad;
    public UILabel itemNameLabel;
    public TweenScale rewardTweenScale;
    public UILabel wordContent;
    public GameObject resolveEffect;

    private int itemCode;
    public delegate void ClickOver();
    /// <summary>
    /// Must be assigned before a click closes the popup, because it is invoked without a null
    /// check.
    /// </summary>
    public ClickOver ClickWinOneCartoon;
    private CasinoData.TrunTableInfo turnTableInfo;
    /// <summary>
    /// False while a resolve swap is pending. It gates the click handler.
    /// </summary>
    private bool isResolveDone;
    public int rotateRate = 3;

    void Start()
    {
        
    }

    void OnEnable()
    {
        // Resetting before Play restarts the scale-in from the beginning on every enable.
        rewardTweenScale.Reset();
        rewardTweenScale.Play(true);

        PopupMask.instance.Add(transform, string.Empty);

        // The single-spin result is read from entry 1. Resolve reads the same record again later.
        turnTableInfo = DataShortcut.M_CasinoData.turnInfoList[1];
        isResolveDone = (turnTableInfo.resolveItemCode == 0);

        if (turnTableInfo.extraNode.itemCode != 0)
        {
            string itemName = Singleton<ItemInformationManager>.instance[turnTableInfo.extraNode.itemCode].itemName + "*" + turnTableInfo.extraNode.itemCount;
            wordContent.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_EXTRAITEMTIP],itemName);
        }
        else
        {
            wordContent.text = string.Empty;
        }

        string nameString = Singleton<ItemInformationManager>.instance[turnTableInfo.itemCode].itemName;

        // Label rules: with both limits at -1, the name is followed by the TIP5 text. With only
        // daysLimit at -1, it shows name*count, e.g. Name*3. Otherwise it shows count times days,
        // e.g. 2 a day for 7 days shows the name, then 14, then the TIP6 text.
        if (turnTableInfo.daysLimit == -1)
        {
            if (turnTableInfo.timesLimit == -1)
                itemNameLabel.text = nameString + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];
            else
            {
                itemNameLabel.text = nameString + "*" + turnTableInfo.itemCount; ;
            }

        }
        else
        {
            var countString = turnTableInfo.itemCount * turnTableInfo.daysLimit;
            itemNameLabel.text = nameString + countString + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP6];
        }

        itemCode = turnTableInfo.itemCode;
        rewardLoad.resourceName = itemCode.ToString();

        int star = Singleton<StateCasinoBonusCSVModel>.instance.getRankFromRollIndex(turnTableInfo.winnerGrid, turnTableInfo.tableType);
        bgLight_forward.spriteName = "rank_small_" + 3;
        bgLight_revert.spriteName = "rank_big_" + 3;

        bgLight_forward.transform.localScale = new Vector3(350f, 350f, 1f);
        bgLight_revert.transform.localScale = new Vector3(350f, 350f, 1f);

        if (!isResolveDone)
        {
            StartCoroutine(Resolve());
        }
    }

    IEnumerator Resolve()
    {
        // The original reward stays on screen for one second before the resolve effect appears.
        yield return new WaitForSeconds(1);

        resolveEffect.SetActive(true);
        CommonUtil.ChangeLayer(resolveEffect.transform, "Notice");

        rewardLoad.resourceName = turnTableInfo.resolveItemCode.ToString();
        var nameString = Singleton<ItemInformationManager>.instance[turnTableInfo.resolveItemCode].itemName;
        itemNameLabel.text = nameString + "*" + turnTableInfo.resolveTimes;

        yield return new WaitForSeconds(0.5f);

        resolveEffect.SetActive(false);

        // Set only after the effect is hidden, so clicks during the whole 1.5-second sequence are
        // ignored.
        isResolveDone = true;
    }


    void OnDisable()
    {
        // Paired with the PopupMask.Add call in OnEnable.
        PopupMask.instance.Remove(transform);
    }

    private void MyClickHanle()
    {
        if(isResolveDone == false)
            return;

        transform.gameObject.SetActive(false);
        // Removes the shown record before the callback runs.
        DataShortcut.M_CasinoData.RemoveOneTableInfo();
        ClickWinOneCartoon();
    }


  

}
