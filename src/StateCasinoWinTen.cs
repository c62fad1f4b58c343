/*
 * Shows the ten-spin turntable reward popup as a sequence of cards. Each card in cardArr is
 * introduced by an overlay tween at its position and then revealed, one after another. Card i
 * shows turn record i+1 from the casino data, and cards with a resolve item are swapped to that
 * item by a coroutine once all cards are shown. Clicks work in two stages. The first skips ahead
 * and starts resolving; the second, after a padding delay and once resolving ends, removes the ten
 * records, hides the popup and runs ClickTenCartoonOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateCasinoWinTen : MonoBehaviour
{
    public GameObject lowItemCartoon;
    public ResourceLoad lowItemResourceLoad;
    public UILabel lowItemItemLabel;
    public TweenScale lowItemTweenScale;
    public UILabel[] cardNameArr;
    public ResourceLoad[] iconArr;
    public GameObject[] cardArr;
    public GameObject[] resolveEffect;
    public UILabel wordContent;
    /// <summary>
    /// Index of the card currently being introduced. A value of cardArr.Length means all cards are
    /// shown; OnDisable resets it to 0.
    /// </summary>
    public int animationIndex;
    public delegate void ClickOver();
    public ClickOver ClickTenCartoonOver;

    private int rayCastCount;
    /// <summary>
    /// 0 before any click, 1 after the skip click, and 2 once the popup is closing, after which
    /// clicks do nothing.
    /// </summary>
    private byte clickState;
    private bool isResolveDone;
    /// <summary>
    /// Time of the first click, used to enforce CasinoPaddingTime before the closing click.
    /// </summary>
    private float beginTime;

    void Start()
    {
        
    }

    private CasinoData GetCasinoData()
    {
        return SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData();
    }

    void OnEnable()
    {
        // Starts true and is cleared below if any card has a resolve item.
        isResolveDone = true;
        clickState = 0;
        rayCastCount = 0;
        for (int i = 0; i < cardArr.Length; i++)
        {
            cardArr[i].SetActive(false);
        }


        PopupMask.instance.Add(transform, string.Empty);

        // The extra-item line appears only with more than one entry. For example, entries A with
        // count 1 and B with count 2 build "A*1,B*2,", and the trailing comma is then removed.
        if (GetCasinoData().extraItemNodeDictionary.Count > 1)
        {
            string itemName = string.Empty;
            foreach(var kv in GetCasinoData().extraItemNodeDictionary)
            {
                var iName = Singleton<ItemInformationManager>.instance[kv.Value.itemCode].itemName;
                var countS = kv.Value.itemCount.ToString();
                itemName += iName + "*" + countS + ",";
            }
            itemName = itemName.Remove(itemName.Length - 1);
            wordContent.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_EXTRAITEMTIP],itemName);
        }
        else
        {
            wordContent.text = string.Empty;
        }

        // iconArr, cardNameArr and resolveEffect run parallel to the cards, while turn records are
        // offset by one: card 0 reads entry 1.
        for(int i = 0; i < iconArr.Length; ++i)
        {
            var turnInfo = GetCasinoData().turnInfoList[i + 1];
            if (turnInfo.resolveItemCode != 0)
            {
                isResolveDone = false;
            }

          int icode = GetCasinoData().turnInfoList[i+1].itemCode;
          iconArr[i].resourceName = icode.ToString();
          var nameString = Singleton<ItemInformationManager>.instance[icode].itemName;
          // Same label rules as the single-spin popup. With both limits at -1, the TIP5 text is
          // appended; with only daysLimit at -1, it shows name*count; otherwise it shows count
          // times days, e.g. 1 a day for 30 days shows 30, then the TIP6 text.
          if(turnInfo.daysLimit == -1)
          {
              if (turnInfo.timesLimit == -1)
              {
                  cardNameArr[i].text = nameString + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];
              }
              else
              {
                  cardNameArr[i].text = nameString + "*" + turnInfo.itemCount;
              }
              
             
          }
          else
          {
              var countString = turnInfo.itemCount * turnInfo.daysLimit;
              cardNameArr[i].text = nameString + countString + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP6];
          }

          

          
        }
        
        // Starts the sequence at animationIndex, which OnDisable sets back to 0.
        CardTenCartoon(animationIndex);
    }


    void OnDisable()
    {
        PopupMask.instance.Remove(transform);
        animationIndex = 0;
    }


    public void CardTenCartoon(int index)
    {
        if (lowItemCartoon.activeSelf == false)
            lowItemCartoon.SetActive(true);

        var t = cardArr[index].transform;
        lowItemCartoon.transform.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, -40);

        var turnTableInfo = GetCasinoData().turnInfoList[index + 1];
        lowItemResourceLoad.resourceName = turnTableInfo.itemCode.ToString();
        var itemName = Singleton<ItemInformationManager>.instance[turnTableInfo.itemCode].itemName;
        // The overlay always appends the TIP5 text, unlike the three-way rule used for the card
        // labels.
        lowItemItemLabel.text = itemName + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];

        lowItemTweenScale.Reset();
        lowItemTweenScale.Play(true);
    }


    /// <summary>
    /// Hides the overlay, reveals the current card, and then either introduces the next card or,
    /// after the last one, starts resolving if a card needs it.
    /// </summary>
    public void PlayAnimitionOver()
    {
        lowItemCartoon.SetActive(false);
        cardArr[animationIndex].SetActive(true);
        ++animationIndex;

        if (animationIndex < cardArr.Length)
        {
            CardTenCartoon(animationIndex);
        }
        else
        {
            if (!isResolveDone)
            {
                StartCoroutine(Resolve());
            }
            Singleton<LogManager>.instance.DebugLog("!!over  ");
        }

    }

    /// <summary>
    /// Waits one second, then gives each card with a resolve item that item's icon and resolve
    /// count and shows its effect. Half a second later it hides all effects and marks resolving
    /// done.
    /// </summary>
    IEnumerator Resolve()
    {
        yield return new WaitForSeconds(1);
        var curInfoList = DataShortcut.M_CasinoData.turnInfoList;
        for(int i = 0;i < iconArr.Length;++i)
        {
            if (curInfoList[i + 1].resolveItemCode != 0)
            {
                resolveEffect[i].SetActive(true);
                CommonUtil.ChangeLayer(resolveEffect[i].transform, "Notice");
                iconArr[i].resourceName = curInfoList[i + 1].resolveItemCode.ToString();
                var nameString = Singleton<ItemInformationManager>.instance[curInfoList[i + 1].resolveItemCode].itemName;
                cardNameArr[i].text = nameString + "*" + curInfoList[i + 1].resolveTimes;
            }
        }

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < resolveEffect.Length; ++i)
            resolveEffect[i].SetActive(false);
        isResolveDone = true;
    }


    private void MyClickHanle()
    {
        if (clickState == 0)
        {
            clickState++;
            beginTime = Time.time;
            // If cards are still being introduced, this shows all of them at once. Otherwise the
            // first click only starts the padding timer.
            if (animationIndex < cardArr.Length)
            {
                lowItemCartoon.SetActive(false);
                for (int i = 0; i < cardArr.Length; i++)
                {
                    cardArr[i].SetActive(true);
                }
                animationIndex = cardArr.Length;
                if (isResolveDone == false)
                {
                    StartCoroutine(Resolve());
                }
            }
        }
        else if (clickState == 1 && Time.time - beginTime >= Singleton<GlobalManager>.instance.CasinoPaddingTime)
        {
            // This branch is reached only on clickState 1 after CasinoPaddingTime seconds have
            // passed since the first click. With a padding of 2, a click 1.5 seconds after the
            // first is ignored.
            if (isResolveDone == false)
            {
                // Returns without advancing clickState, so a later click can still close the popup
                // once resolving ends.
                return;
            }
            clickState++;
            // Removes the ten records before the popup hides and the callback runs.
            GetCasinoData().RemoveTenTableInfo();
            this.transform.gameObject.SetActive(false);
            ClickTenCartoonOver();
        }
       
    }

}
