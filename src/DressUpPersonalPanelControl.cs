/*
 * Routes the personal panel's lifecycle events and a refresh event to the view, and unloads the
 * panel's atlas on Reset.
 */
using UnityEngine;
using System;

public class DressUpPersonalPanelControl : BaseViewControl<DressUpPersonalPanelView>
{
    public DressUpPersonalPanelControl()
    { }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.DRESSUPPERSONALPANEL_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.DRESSUPPERSONALPANEL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.DRESSUPPERSONALPANEL_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.DRESSUPPERSONALPANEL_REFRESH_VIEW, RefreshPersonPanel);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("DressUpPersonalPanel View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        acn.UnLoad();
    }

    //显示
    public void RefreshPersonPanel(params object[] objs) {
        // objs carries the background item code and then the head frame code, which becomes the
        // frame sprite name. Code 0 uses the default panel. Otherwise the item icon is split on
        // '_' into a picture prefix and an atlas name, so "12_infoA" gives prefix "12" and atlas
        // "infoA".
        int itemcode = (int)objs[0];
        int iframe = (int)objs[1];
        acn.UpdateHeadFrame(iframe.ToString());
        if (itemcode == 0) {
            acn.ShowDefaultPersonPanel();
        } else {
            string[] names = Singleton<ItemInformationManager>.instance[itemcode].icon.Split('_');
            acn.UpdatePersonPanel(itemcode,names[0], names[1]);
        }
    }
}
