/*
 * Stretches a sliced sprite around a table each time the table repositions, using either the
 * sprite's own padding or a fixed border.
 */
using UnityEngine;

public class UITableAnchor : MonoBehaviour
{
    [SerializeField]
    private bool autoPadding = true;

    [SerializeField]
    private bool makePixelPerfect = true;

    [SerializeField]
    private UITable table;

    [SerializeField]
    private UISlicedSprite container;

    [SerializeField]
    private Vector4 border;

    private Transform cacheTransform;

    private void Awake()
    {
        // Without a container nothing is subscribed, so the anchor never acts.
        if (container == null) return;
        if (table == null) table = GetComponentInChildren<UITable>();
        if (table != null) table.onReposition += HandleReposition;
        cacheTransform = transform;
    }

    private void HandleReposition()
    {
        // Skips containers that are hidden, fully transparent or scaled to zero.
        if (container == null || !container.enabled || container.alpha == 0 || container.cachedTransform.lossyScale.x == 0 || container.cachedTransform.lossyScale.y == 0)
            return;
        // autoPadding chooses the sprite's padding over the serialized border.
        Vector4 thisBorder = autoPadding ? container.sprite.padding : border;
        UIMath.StretchSprite(container, cacheTransform, thisBorder, makePixelPerfect);
    }
}
