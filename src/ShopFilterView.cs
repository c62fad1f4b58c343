/*
 * Base for shop filter views: Unity's OnEnable and OnDisable forward to abstract hooks, and
 * ResetView does nothing by default.
 */
using UnityEngine;

public abstract class ShopFilterView : BaseView {

    void OnEnable()
    {
        OnShopFilterEnable();
    }

    void OnDisable()
    {
        OnShopFilterDisable();
    }

    protected abstract void OnShopFilterEnable();

    protected abstract void OnShopFilterDisable();

    public virtual void ResetView()
    {

    }
    
}
