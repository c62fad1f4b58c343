/*
 * Geometry helpers that stretch a sliced sprite to wrap a child with padding and then align the
 * child inside it. StretchSprite works in world space and can pixel-snap the sprite;
 * StretchLocalSprite works in a given parent's local space. Padding is ordered left, top, right,
 * bottom.
 */
using UnityEngine;

public static class UIMath
{
    /// <summary>
    /// 根据给出的变量拉伸容器使其所有运动效果与子物体保持一致
    /// </summary>
    /// <param name="container"></param>
    /// <param name="child"></param>
    /// <param name="padding">x: 左 y: 上 z: 右 w: 下</param>
    /// <param name="makePixelPerfect">是否进行像素对齐</param>
    public static void StretchSprite(UISlicedSprite container, Transform child, Vector4 padding, bool makePixelPerfect = true)
    {
        Transform containerTransform = container.cachedTransform;
        Bounds childBounds = NGUIMath.CalculateAbsoluteWidgetBounds(child);
        Bounds containerBounds = NGUIMath.CalculateAbsoluteWidgetBounds(containerTransform);
        //1.计算border大小
        Vector3 leftTop = child.TransformPoint(new Vector3(-padding.x / child.localScale.x, padding.y / child.localScale.y));
        Vector3 rightBottom = child.TransformPoint(new Vector3(padding.z / child.localScale.x, -padding.w / child.localScale.y));
        Vector3 zero = child.TransformPoint(Vector3.zero);
        //2.确定大小
        float nodeWidth = childBounds.size.x + rightBottom.x - leftTop.x;
        float nodeHeight = childBounds.size.y + leftTop.y - rightBottom.y;
        //3.缩放
        Vector3 scale = containerTransform.localScale;
        // Dividing by the current world scale and multiplying the local scale sets the container's
        // world scale to the target size.
        scale.x *= nodeWidth / containerTransform.lossyScale.x;
        scale.y *= nodeHeight / containerTransform.lossyScale.y;
        containerTransform.localScale = scale;
        if (makePixelPerfect) {
            container.MakePixelPerfect();
        }

        //4.换算偏移量
        containerBounds = NGUIMath.CalculateAbsoluteWidgetBounds(containerTransform);
        // Moves the child so its left and top edges sit the left and top padding inside the
        // container's left and top edges.
        float deltaX = containerBounds.min.x + zero.x - leftTop.x - childBounds.min.x;
        float deltaY = containerBounds.max.y + zero.y - leftTop.y - childBounds.max.y;
        child.position += new Vector3(deltaX, deltaY);
    }

    public static void StretchLocalSprite(Transform parent, UISlicedSprite container, Transform child, Vector4 padding, Vector2 offectBounds)
    {
        Transform containerTransform = container.cachedTransform;
        // Bounds in the parent's local space, so padding is applied as plain local units without
        // conversion.
        Bounds childBounds = NGUIMath.CalculateRelativeWidgetBounds(parent, child, true);
        //1.计算border大小
        Vector3 leftTop = new Vector3(-padding.x, padding.y);
        Vector3 rightBottom = new Vector3(padding.z, -padding.w);
        //2.确定大小
        float nodeWidth = childBounds.size.x + rightBottom.x - leftTop.x;
        float nodeHeight = childBounds.size.y + leftTop.y - rightBottom.y;
        
        //3.缩放
        Vector3 scale = containerTransform.localScale;
        // Local scale is set outright rather than multiplied: child width 100, left padding 10,
        // right padding 20 and offset 0 give 130.
        scale.x = offectBounds.x + nodeWidth;
        scale.y = offectBounds.y + nodeHeight;

        containerTransform.localScale = scale;
        //4.换算偏移量
        Bounds containerBounds = NGUIMath.CalculateRelativeWidgetBounds(parent, containerTransform, true);
        // Centers the child in the container, shifted by half the difference between right and
        // left padding (and between top and bottom), and additionally down by the vertical offset.
        float deltaX = containerBounds.center.x - (rightBottom.x + leftTop.x) * 0.5f - childBounds.center.x;
        float deltaY = containerBounds.center.y - (leftTop.y + rightBottom.y) * 0.5f - offectBounds.y - childBounds.center.y;

        child.localPosition += new Vector3(deltaX, deltaY, 0);
    }

}
