/*
 * Shows the avatar evolution screen: a rotatable preview of the role, the selected item with its
 * evolve cost, a row of level checkboxes, and a reward display after evolving. Awake announces the
 * view, and from then on state is pushed in through RefreshRole, SetSelectItem, RefreshCostItem,
 * ShowLevel and InitView. UI callbacks go the other way as events: the level checkboxes, the
 * evolve handler and the unequip handler each raise an event for the controller. The role group is
 * created once and deleted on destroy. The help tip hooks a mask handler that is removed when the
 * tip closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarEvolutionView : BaseView
{
    [SerializeField]
    RoleShowRule m_ShowRule = null;

    [SerializeField]
    RenderShow m_RenderShow = null;

    [SerializeField]
    UIEventListener m_BtnPlayerAvatarRotate;
    [SerializeField]
    float m_Offset = 1f;

    [SerializeField]
    GameObject m_SelectItem;
    [SerializeField]
    UISlider m_SliderCost;
    [SerializeField]
    UILabel m_LblCost;
    [SerializeField]
    GameObject m_CostObj;
    [SerializeField]
    UILabel m_CostName;
    [SerializeField]
    UISprite m_SpriteMax;
    [SerializeField]
    UISprite m_SpriteBtn;

    [SerializeField]
    GameObject m_SelectItemLevel;
    [SerializeField]
    UILabel m_InitText;
    [SerializeField]
    GameObject[] m_Level;
    [SerializeField]
    UICheckbox[] m_LevelCheckBox;
    [SerializeField]
    UISprite[] m_LevelUnlock;

    [SerializeField]
    ResourceLoad m_ResourceLoad;
    [SerializeField]
    UILabel m_ItemName;
    [SerializeField]
    GameObject m_RewardObj;
    [SerializeField]
    ResourceLoad m_RewardItemRes;
    [SerializeField]
    UILabel m_RewardItemName;
    [SerializeField]
    UISprite m_RewardItemLv;
    [SerializeField]
    UILabel m_RewardStatNum;
    [SerializeField]
    GridIntContents m_ItemIntContents;
    [SerializeField]
    UIGrid m_Grid;


    [SerializeField]
    private GameObject m_ObjTips;

    [SerializeField]
    private ParticleSystem m_ParticleSys;
    [SerializeField]
    private GameObject m_EvolveEffect;
    /// <summary>
    /// Seconds the evolve effect stays active before the reward appears.
    /// </summary>
    [SerializeField]
    private float m_EffectTime;

    [SerializeField]
    private TweenAlpha[] m_AlphaTweens;
    [SerializeField]
    private TweenPosition[] m_PosTweens;
    [SerializeField]
    private TweenScale m_ScaleTween;

    [SerializeField]
    private BoxCollider m_AvatarBoxCollider;

    /// <summary>
    /// Created by the factory on the first RefreshRole call; later calls only change the avatar.
    /// </summary>
    private RoleGroup m_RoleGroup = null;

    private void Awake()
    {
        // Opens the effect bag in evolve mode, then announces this view.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.EFFECTBAG_VIEW_CREATE, EffectExtract.Evolve);
        m_BtnPlayerAvatarRotate.onDrag += OnPlayerAvatarDrag;

        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AVATAREVOLUTION_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        m_BtnPlayerAvatarRotate.onDrag -= OnPlayerAvatarDrag;
        // Also removes the mask handler, in case the tip is still open when the view closes.
        PopupMask.MaskSelected -= MaskSelected;
        if (m_RoleGroup != null)
        {
            // The role came from RoleFactory, so it is handed back to the factory for deletion.
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        }

        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AVATAREVOLUTION_VIEW_CLOSE);
    }

    public void RefreshRole(RoleInfo roleInfo)
    {
        if (m_RoleGroup == null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo,
                                                                                true,
                                                                                m_ShowRule);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShow, null);
        }
        else
        {
            m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, roleInfo.M_MainAvatar);
        }
    }

    private void OnPlayerAvatarDrag(GameObject obj, Vector2 delta)
    {
        if (m_RenderShow.enabled == true)
        {
            // Dragging right turns the avatar the other way: with m_Offset at 1, a delta.x of 10
            // rotates by -10. Drags are ignored while m_RenderShow is disabled.
            m_RoleGroup.RotatePlayer(-delta.x * m_Offset);
        }
    }

    public void ShowLevel(int maxLevel, List<int> levels, int curLevel)
    {
        m_SelectItemLevel.SetActive(true);

        // m_Level and m_LevelUnlock are indexed together, so m_LevelUnlock must be at least as
        // long as m_Level. For maxLevel 3 and levels [0, 2], slots 0 to 2 show and slot 1 stays
        // opaque.
        for (int i = 0; i < m_Level.Length; i++)
        {
            m_Level[i].SetActive((i < maxLevel));
            m_LevelUnlock[i].opaque = !levels.Contains(i);
        }

        // This guard means a curLevel beyond the checkbox array checks no box.
        if (m_LevelCheckBox.Length > curLevel)
        {
            m_LevelCheckBox[curLevel].SetState(false);      // 解决选择隔层Level切换出错的问题 
            m_LevelCheckBox[curLevel].isChecked = true;     // 该方法是手动复制Unity内部的SetState()，不能使用SetState()方法（内部调用了DelayChecked）
        }
    }

    public void RefreshCostItem(string itemName, bool isMax, int bagCount, int totalCount)
    {
        m_SelectItem.SetActive(true);
        m_CostObj.SetActive(!isMax);
        m_SpriteMax.opaque = isMax;

        if (!isMax)
        {
            // With 3 owned of 5 needed, the label reads "3/5" in red, the slider sits at 0.6 and
            // the button sprite turns opaque.
            bool isEnough = bagCount >= totalCount;
            m_CostName.text = itemName;
            m_LblCost.text = bagCount + "/" + totalCount;
            m_LblCost.color = isEnough ? Color.green : Color.red;
            m_SliderCost.sliderValue = (float)bagCount / (float)totalCount;
            m_SpriteBtn.opaque = !isEnough;
        }
        else
        {
            // A max item cannot evolve further, so the button always looks disabled.
            m_SpriteBtn.opaque = true;
        }
    }

    public void InitView()
    {
        // Returns to the nothing-selected state: no item or name, the hint text visible, the
        // levels hidden and every checkbox cleared.
        m_SelectItem.SetActive(false);
        m_SpriteBtn.opaque = true;

        m_Grid.repositionNow = false;
        m_ItemName.text = string.Empty;
        m_ResourceLoad.resourceName = string.Empty;
        m_InitText.alpha = 1;

        m_SelectItemLevel.SetActive(false);
        for (int i = 0; i < m_LevelCheckBox.Length; i++)
        {
            m_LevelCheckBox[i].SetState(false);
        }
    }

    public IEnumerator RefreshRewardItem(int itemCode, 
                                        string itemName, 
                                        int itemLv,
                                        int itemStarNum)
    {
        m_EvolveEffect.SetActive(true);
        // The tweens and the reward wait until the evolve effect has run for m_EffectTime seconds.
        yield return new WaitForSeconds(m_EffectTime);
        m_EvolveEffect.SetActive(false);

        for (int i = 0; i < m_AlphaTweens.Length; i++)
        {
            // Each tween is reset before Play so it restarts from its beginning on every evolve.
            m_AlphaTweens[i].Reset();
            m_AlphaTweens[i].Play(true);
        }
        for (int i=0; i<m_PosTweens.Length; i++)
        {
            m_PosTweens[i].Reset();
            m_PosTweens[i].Play(true);
        }
        m_ScaleTween.Reset();
        m_ScaleTween.Play(true);

        SetGameObjectActive(m_RewardObj, true);

        // Re-selects the evolved item so the controller reloads its cost and levels.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.EFFECTEXTRACT_SELECT_ITEM, itemCode);
        m_RewardItemRes.resourceName = itemCode.ToString();
        m_RewardItemName.text = itemName;
        m_RewardItemLv.spriteName = "Lv" + itemLv;
        m_RewardStatNum.text = itemStarNum.ToString();
    }

    private void OnRewardItemClose()
    {
        SetGameObjectActive(m_RewardObj, false);
    }

    public void SetSelectItem(int itemCode, string itemName)
    {
        // Asks the grid to lay out again now that an item fills it. This also turns back on the
        // collider that OnUnEquipClick turned off.
        m_Grid.repositionNow = true;
        m_ItemName.text = itemName;
        m_ResourceLoad.resourceName = itemCode.ToString();
        m_InitText.alpha = 0;
        m_AvatarBoxCollider.enabled = true;
    }

    private void OnEvolutionClick()
    {
        // Ignores clicks while the evolve effect or the particles are still running, so repeated
        // clicks raise no further confirm events.
        if (m_EvolveEffect.activeSelf != true && m_ParticleSys.isPlaying != true)
        {
            m_ParticleSys.Play();
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AVATAREVOLUTION_CONFIRM_CLICK);
        }
    }

    public void SetEffectLayout()
    {
        // Moves the effect onto the "Eft" layer when the controller receives SET_EFFECT_LAYER.
        CommonUtil.ChangeLayer(m_EvolveEffect.transform, "Eft");
    }

    #region level click
    private void OnLevelClick1(bool check)
    {
        // Only the checked state raises the event, and the five handlers pass the 0-based indexes
        // 0 to 4.
        if (check == true)
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AVATAREVOLUTION_CUR_LEVEL_CLICK, 0);
        }
    }

    private void OnLevelClick2(bool check)
    {
        if (check == true)
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AVATAREVOLUTION_CUR_LEVEL_CLICK, 1);
        }
    }

    private void OnLevelClick3(bool check)
    {
        if (check == true)
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AVATAREVOLUTION_CUR_LEVEL_CLICK, 2);
        }
    }

    private void OnLevelClick4(bool check)
    {
        if (check == true)
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AVATAREVOLUTION_CUR_LEVEL_CLICK, 3);
        }
    }

    private void OnLevelClick5(bool check)
    {
        if (check == true)
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AVATAREVOLUTION_CUR_LEVEL_CLICK, 4);
        }
    }
    #endregion

    //帮助按钮
    private void OnHelpClick()
    {
        SetGameObjectActive(m_ObjTips, true); 
        // Removed first so repeated help clicks keep one handler; it goes on close or destroy.
        PopupMask.MaskSelected -= MaskSelected;
        PopupMask.MaskSelected += MaskSelected;
    }

    private void MaskSelected()
    {
        // Acts only while the tip is showing, and unsubscribes so a closed tip stops reacting to
        // the mask.
        if(m_ObjTips.activeSelf)
        {
            SetGameObjectActive(m_ObjTips, false);
            PopupMask.MaskSelected -= MaskSelected;
        }
    }

    private void OnUnEquipClick()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AVATAREVOLUTION_UNEQUIP_CLICK);
        // Keeps the avatar collider off until an item is selected again.
        m_AvatarBoxCollider.enabled = false;
    }
}
