using UnityEngine;

/// <summary>
/// Controller of the popup that uses several of one bag item: the create event carries the item
/// code and loads the popup; it shows the item with a count from one up to the number held. The bag
/// controller sends the use with the count kept in DataShortcut.M_BagBatchUseData.
/// </summary>
public class BagBatchUseControl : BaseViewControl<BagBatchUseView>
{
    private const string ResourceFolder = "Data/Prefabs/Bag";
    private const string ResourceName = "BagBatchUse";

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.BAGBATCHUSE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.BAGBATCHUSE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BAGBATCHUSE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.BAGBATCHUSE_CURCOUNT_CHANGE, OnCurCountChange);
    }

    protected override void OnCreateView(params object[] objs)
    {
        DataShortcut.M_BagBatchUseData.SetCurBatchUseItem((int)objs[0]);
        AssetManager<GameObject>.instance.folder = ResourceFolder;
        AssetManager<GameObject>.instance.LoadAsset(AssetUpdate.instance, ResourceName, OnLoadFinish);
    }

    private void OnLoadFinish(GameObject asset, params object[] objs)
    {
        // The popup announces itself from its Awake.
        Object.Instantiate(asset);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn == null)
        {
            Singleton<LogManager>.instance.DebugLogError("BagBatchUse View Missing!");
            return;
        }
        BagBatchUseData data = DataShortcut.M_BagBatchUseData;
        int itemCode = data.M_CurBatchUseItem;
        acn.RefreshItemNameLabel(Singleton<ItemInformationManager>.instance[itemCode].itemName);
        acn.RefreshItemIcon(itemCode);
        acn.InitMaxCount(DataShortcut.M_BagData.GetItemTimes(itemCode));
        acn.RefreshCountWidget(data.M_UseCount);
    }

    private void OnCurCountChange(params object[] objs)
    {
        DataShortcut.M_BagBatchUseData.SetUseCount((int)objs[0]);
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        acn = null;
    }
}
