/*
 * Resizes a sliced-sprite container so it wraps this object plus padding, and moves this object
 * into place inside it. Reposition defers the work to a late-update callback registered with
 * UpdateManager; RepositionNow and ReLocalPositionNow run it at once, the latter in a parent's
 * local space through UIMath.StretchLocalSprite. Every successful stretch raises
 * RepositionFinished.
 */
using UnityEngine;
using System;

/// <summary>
/// 扩展UIExAnchor组件. 用于解决的问题:
/// 1. 解决UIExAnchor组件缺少设置自己当前锚的偏移量; 即超出锚位置的范围的时候
/// </summary>
public class UIExAnchor : MonoBehaviour
{
    /// <summary>
    /// Raised after each stretch that passes the guards; skipped calls do not raise it.
    /// </summary>
    public Action RepositionFinished;
    [SerializeField]
    private UISlicedSprite container;
    /// <summary>
    /// 优先使用外部border, 若autoPadding为true则会取UISliceSprite本身带有的padding
    /// </summary>
    [SerializeField]
    private Vector4 border;
    /// <summary>
    /// True takes padding from the container's sprite; false uses the serialized border.
    /// </summary>
    [SerializeField]
    private bool autoPadding = true;
    [SerializeField]
    private bool makePixelPerfect = true;
    /// <summary>
    /// When true, a container with alpha 0 is left untouched.
    /// </summary>
    [SerializeField]
    private bool hideReposition = false;
    private Transform cacheTransform;
    /// <summary>
    /// Cleared after one late-update run, so later late-update calls do nothing until Reposition is
    /// called again.
    /// </summary>
    private bool repositionNow = false;

    #region 系统方法

    void Awake()
    {
        if (container == null)
        {
            return;
        }
        // If no container is assigned the transform is not cached, but every reposition path
        // returns early on a null container.
        this.cacheTransform = transform;
    }

    #endregion

    #region 帮助方法

    private void HandleReposition()
    {
        if (container == null || !container.enabled)
        {
            return;
        }
        if (hideReposition && container.alpha == 0)
        {
            return;
        }
        // A zero world scale is rejected because StretchSprite divides by the container's lossy
        // scale.
        if (container.cachedTransform.lossyScale.x == 0 ||
            container.cachedTransform.lossyScale.y == 0)
        {
            return;
        }
        Vector4 padding = autoPadding ? container.sprite.padding : border;
        UIMath.StretchSprite(container, this.cacheTransform, padding, makePixelPerfect);
        OnRepositionFinish();
    }

    /// <summary>
    /// The bounds offset is added to the container size and also shifts the child vertically in
    /// StretchLocalSprite.
    /// </summary>
    private void HandleLocalReposition(Transform parent, Vector2 offectBounds)
    {
        if (container == null || parent == null || !container.enabled)
        {
            return;
        }
        if (hideReposition && container.alpha == 0)
        {
            return;
        }
        if (container.cachedTransform.lossyScale.x == 0 ||
            container.cachedTransform.lossyScale.y == 0)
        {
            return;
        }
        Vector4 padding = autoPadding ? container.sprite.padding : border;
        UIMath.StretchLocalSprite(parent, container, this.cacheTransform, padding, offectBounds);
        OnRepositionFinish();
    }

    public void Reposition()
    {
        repositionNow = true;
        UpdateManager.AddLateUpdate(this, 0, RepositionLateUpdate);
    }

    public void ReLocalPositionNow(Transform parent, Vector2 offectBounds)
    {
        HandleLocalReposition(parent, offectBounds);
    }

    public void RepositionNow()
    {
        HandleReposition();
    }
    #endregion

    #region 事件方法
    private void RepositionLateUpdate(float delta)
    {
        if (repositionNow)
        {
            HandleReposition();
            repositionNow = false;
        }
    }

    private void OnRepositionFinish()
    {
        if (RepositionFinished != null)
        {
            RepositionFinished();
        }
    }
    #endregion
}
