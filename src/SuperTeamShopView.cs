using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


/// <summary>
/// A single preview RoleGroup is linked to m_RenderShow and replaced on every CreateRole.
/// </summary>
public class SuperTeamShopView : BaseView
{
    [SerializeField]
    private RoleShowRule m_RoleShowRule;
    [SerializeField]
    private RenderShow m_RenderShow;
    [SerializeField]
    private GridIntContents m_GridIntContents;
    [SerializeField]
    private GameObject m_ScenePreviewObj;
    [SerializeField]
    private UISprite m_ScenePreview;
    [SerializeField]
    private UILabel m_LblGold;
    [SerializeField]
    private UILabel m_LblDiamond;
    [SerializeField]
    private UITexture m_RenderShowTexture;
    [SerializeField]
    private GameObject m_Gender;
    [SerializeField]
    private GameObject m_GenderFemale;
    [SerializeField]
    private GameObject m_GenderMale;

    private RoleGroup m_RoleGroup;

    /// <summary>
    /// coroutine holds the wait before the motion list; waitPlay holds the pause before the show
    /// repeats. Each new PlayShowMotion stops both, so only one loop runs at a time.
    /// </summary>
    private Coroutine coroutine;
    private Coroutine waitPlay;

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so a destroyed view stops receiving grid
        // clicks.
        m_GridIntContents.resourceGrid.ItemSelected += ItemSelected;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_VIEW_OPEN, new object[]
        {
            this
        });
    }

    private void OnDestroy()
    {
        m_GridIntContents.resourceGrid.ItemSelected -= ItemSelected;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_VIEW_CLOSE, new object[]
        {
        });
    }

    /// <summary>
    /// Fires only when a toggle turns on, so a tab change sends one event for the new tab.
    /// </summary>
    private void OnActivate0(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_TYPE_SELECT, new object[]
            {
                SuperTeamShopType.Scene
            });
        }
    }

    private void OnActivate1(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_TYPE_SELECT, new object[]
            {
                SuperTeamShopType.Walk
            });
        }
    }

    private void OnActivate2(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_TYPE_SELECT, new object[]
            {
                SuperTeamShopType.Display
            });
        }
    }

    private void OnActivate3(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_TYPE_SELECT, new object[]
            {
                SuperTeamShopType.Show
            });
        }
    }

    private void OnActivate4(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_TYPE_SELECT, new object[]
            {
                SuperTeamShopType.End
            });
        }
    }

    private void ItemSelected(object content, Transform tran)
    {
        // The clicked transform's name picks the action; any name other than the two buttons
        // selects the item.
        if (tran.name == "ButtonBuy")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SHOP_BUYNOW_CLICK, new object[]
                                   {
                                       content
                                   });
        }
        else if (tran.name == "ButtonCart")
        {
            // The cart event also passes the clicked transform along with the content.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SHOP_ADDTOCART_CLICK, new object[]
                                   {
                                       content,
                                       tran
                                   });
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_ITEM_SELECT, new object[]
            {
                content
            });
        }
    }

    public void RefreshItemList(List<int> itemList)
    {
        // The grid is reset and then sized to the list; an empty list gives refreshCount 0.
        m_GridIntContents.intContents = itemList;
        m_GridIntContents.resourceGrid.Reset();
        m_GridIntContents.resourceGrid.refreshCount = itemList.Count;
    }

    public void RefreshCells()
    {
        m_GridIntContents.resourceGrid.RefreshCells();
    }

    public void CreateRole(RoleInfo roleInfo)
    {
        // The current role is deleted first; a null roleInfo leaves only that deletion.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        if (roleInfo != null && m_RoleGroup == null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_RoleShowRule);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShow);
        }
    }

    public void ShowRole(bool value)
    {
        m_RenderShowTexture.enabled = value;
        // The gender buttons appear and disappear together with the role texture.
        m_Gender.SetActive(value);
    }

    public void DeleteRole()
    {
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
    }

    public void PlayShowMotion(int itemCode)
    {
        // Code 0 plays nothing and leaves the running loop untouched.
        if (itemCode == 0) return;

        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        if (waitPlay != null)
        {
            StopCoroutine(waitPlay);
        }

        m_RoleGroup.ClearEffects(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        m_RoleGroup.ResetMotionControl(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);

        if (itemCode != 0)
        {
            float delayPlayTime = 0;
            // Items whose smallType is 5 use curtain-call data: an effect first, then the Walk and
            // Show motions.
            if (Singleton<ItemInformationManager>.instance[itemCode].smallType == 5)
            {
                var curtainMotionInfo = DataShortcut.M_SuperTeamShowData.GetCurtainCallMotion(0, m_RoleGroup.GetMainGender(), SuperTeamShowData.CurtainCallType.Effect, itemCode);
                if (curtainMotionInfo != null)
                {
                    m_RoleGroup.PlayEffect(ObjectPathConfig.EFFECT_MOTION_PATH, curtainMotionInfo.motionName, curtainMotionInfo.playTime, curtainMotionInfo.delayTime);
                    // The effect's delayTime becomes the wait before the motions start.
                    delayPlayTime = curtainMotionInfo.delayTime;
                }

                List<string> motions = new List<string>();
                curtainMotionInfo = DataShortcut.M_SuperTeamShowData.GetCurtainCallMotion(0, m_RoleGroup.GetMainGender(), SuperTeamShowData.CurtainCallType.Walk, itemCode);
                if (curtainMotionInfo != null)
                {
                    motions.Add(curtainMotionInfo.motionName);
                }
                curtainMotionInfo = DataShortcut.M_SuperTeamShowData.GetCurtainCallMotion(0, m_RoleGroup.GetMainGender(), SuperTeamShowData.CurtainCallType.Show, itemCode);
                if (curtainMotionInfo != null)
                {
                    motions.Add(curtainMotionInfo.motionName);
                }

                if(delayPlayTime > 0)
                {
                    m_RoleGroup.SetAvatarInvisible(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
                }

                // The 3 s is the pause after the motions before the show repeats. With a delay of
                // 1.2 the order is: wait 1.2 s, play Walk then Show, wait 3 s, start again.
                coroutine = StartCoroutine(PlayMotion(delayPlayTime, itemCode, motions.ToArray(), 3f));
            }
            else
            {
                var directInfoList = Singleton<DirectModel>.instance.GetDirectListByType(itemCode, DirectModel.DirectType.RoomEffect);
                for (int i = 0; i < directInfoList.Count; i++)
                {
                    // The "time;speed" parse works as in SuperTeamRoles; the longest time becomes
                    // the delay, so "0.8;1" and "2;1" give 2.
                    string[] param2s = directInfoList[i].param2.Split(new char[] { ';' });
                    float speed = 0;
                    float time = 0;
                    if (param2s.Length > 0)
                    {
                        time = float.Parse(param2s[0]);
                    }
                    if (param2s.Length > 1)
                    {
                        speed = float.Parse(param2s[1]);
                    }
                    if (delayPlayTime < time)
                    {
                        delayPlayTime = time;
                    }
                    m_RoleGroup.PlayEffect(ObjectPathConfig.EFFECT_MOTION_PATH, directInfoList[i].param, speed, time);
                }

                // The avatar is hidden only while there is a delay before the motions.
                if (delayPlayTime > 0)
                {
                    m_RoleGroup.SetAvatarInvisible(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
                }

                string[] motions = DataShortcut.M_SuperTeamShowData.GetMotionListByItemCode(itemCode).ToArray();
                // No pause argument is passed, so the show repeats as soon as the motions end.
                coroutine = StartCoroutine(PlayMotion(delayPlayTime, itemCode, motions));
            }
        }
    }

    private IEnumerator PlayMotion(float waitTime, int itemcode, string[] motions, float delayPlayTime = 0)
    {
        yield return new WaitForSeconds(waitTime);
        // The completion callback stores its coroutine in waitPlay, so the next PlayShowMotion can
        // stop it.
        m_RoleGroup.PlayMotionList(motions, () => { waitPlay = StartCoroutine(waitTimePlay(delayPlayTime, itemcode)); }, "Motion/Item");
    }

    /// <summary>
    /// 等待时间
    /// </summary>
    private IEnumerator waitTimePlay(float time, int itemcode)
    {
        // After the pause the whole show restarts, which clears effects and resets motion first.
        yield return new WaitForSeconds(time);
        PlayShowMotion(itemcode);
    }

    public void ShowScenePreview(bool active)
    {
        m_ScenePreviewObj.SetActive(active);
    }

    public void RefreshSceneItem(int itemCode)
    {
        // The sprite name is the item code as decimal text: 42 becomes "42".
        m_ScenePreview.spriteName = itemCode.ToString();
    }

    public void RefreshMoney(userProperty property, int value)
    {
        // Any other property leaves both labels unchanged.
        switch (property)
        {
            case userProperty.GCash:
                m_LblGold.text = value.ToString();
                break;
            case userProperty.MCash:
                m_LblDiamond.text = value.ToString();
                break;
        }
    }

    void OnHelpClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_HELP_CLICK);
    }

    void OnGenderMaleClick()
    {
        // Sends the Gender enum boxed; the controller reads it back through an int cast.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_GENDER_CLICK, new object [] {Gender.Male});        
    }

    void OnGenderFemaleClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMSHOP_GENDER_CLICK, new object[] { Gender.Female });
    }

    public void RefreshGender(Gender gender)
    {
        // The current gender's button is hidden and the other one shown: for Female, the female
        // button is off and the male button is on.
        m_GenderFemale.SetActive(gender != Gender.Female);
        m_GenderMale.SetActive(gender != Gender.Male);
    }
}
