/*
 * Garden screen that owns two resource grids, one for garden slots and one for flower recipes,
 * plus labels for the flower and slot totals. It reports selections and its own opening and
 * closing through game events, and it is driven by public refresh calls. A listener for
 * GARDEN_VIEW_OPEN receives this view as the event argument and calls back into it.
 */
using UnityEngine;

public class GardenView : BaseView
{
    [SerializeField]
    private UIResourceGrid  m_GardenResGrid;

    [SerializeField]
    private UILabel m_FlowerCount;

    [SerializeField]
    private UILabel m_SlotCount;
    
    
    [SerializeField]
    private UIResourceGrid  m_FlowerResGrid;
    [SerializeField]
    private GameObject m_FlowerPanel;

    [SerializeField]
    private GameObject m_PanelHelp;

    // Use this for initialization
    void Awake()
    {
        m_GardenResGrid.ItemSelected += OnGardenItemSelected;

        m_FlowerResGrid.ItemSelected += OnFlowerItemSelected;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GARDEN_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        // Removes the handlers added in Awake so the grids keep no reference to this destroyed
        // view.
        m_GardenResGrid.ItemSelected -= OnGardenItemSelected;

        m_FlowerResGrid.ItemSelected -= OnFlowerItemSelected;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GARDEN_VIEW_CLOSE);
         
    }
	
    public  void RefreshGardenContents(int count)
    {
        // A new count goes through refreshCount so the grid rebuilds its cells, while an unchanged
        // count only redraws the existing cells.
        if (count != m_GardenResGrid.resourceCount)
        {
            m_GardenResGrid.refreshCount = count;
        }
        else
        {
             m_GardenResGrid.RefreshCells();
        }
        
    }

    public void RefreshFlowerContents(int count)
    {
        if (count != m_FlowerResGrid.resourceCount)
        {
            // Unlike the garden grid, the flower grid is reset before it takes a new count.
            m_FlowerResGrid.Reset();
            m_FlowerResGrid.refreshCount =  count;
        }
        else
        {
             m_FlowerResGrid.RefreshCells();
        }
        
    }



    public void RefreshTotalCounts( int flowerCount, int slotCount)
    {
        m_FlowerCount.text = flowerCount.ToString();
        m_SlotCount.text = slotCount.ToString();
    }


    private void OnGardenItemSelected(object obj, Transform trans)
    {
        // Garden selection reports selectionIndex, while the flower grid below reports touchIndex.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GARDEN_ITEM_SELECTED, m_GardenResGrid.selectionIndex);
    }

    private void OnFlowerItemSelected(object obj, Transform trans)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GARDEN_FLOWER_ITEM_SELECTED, m_FlowerResGrid.touchIndex);
    }

    public void OpenFlowerView( )
    {
        SetGameObjectActive(m_FlowerPanel, true, string.Empty);

        // Opening the panel only shows it; its content arrives when a listener answers this
        // refresh event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GARDEN_REFRESH_FLOWER_CONTENT);
    }

    public void CloseFlowerView()
    {
        SetGameObjectActive(m_FlowerPanel, false, string.Empty);
    }

    private void OpenHelpView()
    {
        SetGameObjectActive(m_PanelHelp, true, string.Empty);
    }

    private void CloseHelpView()
    {
        SetGameObjectActive(m_PanelHelp, false, string.Empty);
    }
}
