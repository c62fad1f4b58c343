/*
 * Drives the beauty shop screen from game events. OnInitView greys or lights the effect-inset and
 * avatar-evolve entries from the GlobalManager switches, and the not-open event shows a fixed
 * prompt.
 */
using UnityEngine;

public class BeautyShopControl : BaseViewControl<BeautyShopView> {

    #region 初始化数据
    protected override void OnInit()
    {
       
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.BEAUTYSHOP_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.BEAUTYSHOP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BEAUTYSHOP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.BEAUTYSHOP_NOT_OPEN, OnGreyClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
        
    }

    protected override void OnInitView(params object[] objs)
    {
        // With acn null, neither entry is toggled and only an error is logged.
        if (acn != null)
        {
            acn.SetEffectInsetOpenOrClose(GlobalManager.instance.M_EffectInstOpen);
            acn.SetAvatarEvolveOpenOrClose(GlobalManager.instance.M_AvatarEvolveOpen);
        }
        else
        {
            LogManager.instance.DebugLogError("BeautyShop View Missing!");
        }
    }
    #endregion

    protected override void OnUpdate()
    {
        
    }

   public override void Reset()
    {
    }

   void OnGreyClick(params object[] objs)
   {
       PromptDlg.getInstance.initSimple(LanguageKey.ACTIVETASK_TASKNOTOPEN, -250.0f);
   }
}
