/*
 * Drives the channel-selection screen by turning game events into calls on the channel view and
 * the shared channel data. Opening the view selects the first planet page, refreshes the list and
 * the channel name, and asks the server for planets. The planet-list reply leads to a channel-list
 * request, and that reply commits the data. Clicks and page switches from the view come back here
 * as events.
 */
using UnityEngine;

public class ChannelControl : BaseViewControl<ChannelView> {

    #region RegistEvent

    protected override void OnInit() {
        AddCreateViewEvent(GameEvent.CHANNEL_VIEW_CREATE);
    }

    protected override void AddEvent() {
        AddOpenViewEvent(GameEvent.CHANNEL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.CHANNEL_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.CHANNEL_VIEW_CHANNEL_CLICK, OnChannelSelect);
        AddSingleViewEvent(GameEvent.MSG_PLANETLIST_ACK, OnPlanetListAck);
        AddSingleViewEvent(GameEvent.CHANNEL_LIST_ACK, OnChannelListAck);
        AddSingleViewEvent(GameEvent.CHANNEL_VIEW_PLANET_SWITCH, OnPlanetSwitched);
    }

    #endregion RegistEvent

    protected override void OnCreateView(params object[] objs) { }

    protected override void OnInitView(params object[] objs) {
        // acn is used as the ChannelView here. When it is null, only an error is logged and no
        // request goes out.
        if (acn != null) {
            // SetPage(1) maps page 1 to the first planet ID stored in the collection. At least one
            // channel must already be stored, or the list index throws.
            DataShortcut.M_ChannelData.SetPage(1);
            DataShortcut.M_ChannelData.AcceptChanges();
            acn.OnRefreshDataView(DataShortcut.M_ChannelData.GetChannelDataCollection());
            acn.OnRefreshChannelName();
            acn.GetPageNum();
            ChannelMessage.OnGWPlanetListReq();
            // Calling the switch handler directly with page 1 keeps the page label and the data
            // page in step, the same path a page-button click takes.
            OnPlanetSwitched(1);
        } else {
            Singleton<LogManager>.instance.DebugLogError("Channel View Missing!");
        }
    }

    protected override void OnUpdate() { }

    public override void Reset() { }

    #region Handle

    private void OnPlanetListAck(params object[] objs) {
        ChannelMessage.OnGWChannelListReq();
    }

    private void OnChannelListAck(params object[] objs) {
        DataShortcut.M_ChannelData.AcceptChanges();
    }

    private void OnChannelSelect(params object[] objs) {
        // The index is a data index within the current planet's channel list, as chosen by the
        // last SetPage.
        int index = (int)objs[0];
        ChannelInfo tmpCI = DataShortcut.M_ChannelData.GetChannelInfoByIndex(index);
        // Passes the chosen planet and channel IDs on. The actual selection is left to whatever
        // handles SCENEENTER_SELECT_CHANNEL.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENEENTER_SELECT_CHANNEL, tmpCI.M_PlanetID, tmpCI.M_ChannelID);
    }

    private void OnPlanetSwitched(params object[] objs) {
        // objs[0] is the one-based page number. The label is updated before the data collection
        // switches planet.
        acn.ChangePageLabel((int)objs[0]);
        DataShortcut.M_ChannelData.SetPage((int)objs[0]);
    }

    #endregion Handle
}
