/*
 * Animates a label by repeating a suffix. Once per second it sets the label to the fixed head text
 * plus one to RepeatCount copies of the suffix, cycling through those counts.
 */
using UnityEngine;

/// <summary>
/// 扩展UILabel组件. 用于解决的问题:
/// 1. 循环滚动文本（滚动效果为图片滚动）
/// </summary>
public class UILabelExtend : MonoBehaviour
{
    public UILabel DisplayLabel; // Label框

    public string HeadStr; // 静态不动态的文本；

    public string DynamicStr; // 动态重复的文本；

    public int RepeatCount = 3; // 重复次数

    private float interval = 1f; // 间隔效果

    /// <summary>
    /// -1 means stopped; Start sets it to 0 and OnDisable sets it back to -1.
    /// </summary>
    private int curRepeatCount = -1; //当前的循环次数

    private bool isRun = true;

    private float timeSinceLastCalled;

    void Start()
    {
        curRepeatCount = 0;
    }

    void OnDisable()
    {
        curRepeatCount = -1;
    }

    void Update()
    {
        // 延时interval秒后开始下一轮动态显示
        timeSinceLastCalled += Time.deltaTime;
        if (timeSinceLastCalled < interval)
        {
            return;
        }

        timeSinceLastCalled = 0f;

        // Needs a label, a positive repeat count and a non-empty suffix.
        if (curRepeatCount >= 0 && DisplayLabel != null && RepeatCount > 0 && DynamicStr != string.Empty)
        {
            string newStr = HeadStr;
            // Example: head "Wait", suffix "." and RepeatCount 3 give "Wait.", "Wait..", "Wait..."
            // and then "Wait." again, because the counter wraps to 0 after reaching 3.
            curRepeatCount = curRepeatCount % RepeatCount; //完成循环重置
            for (int i = 0; i < curRepeatCount + 1; i++)
            {
                newStr += DynamicStr;
            }

            curRepeatCount++;
            DisplayLabel.text = newStr;
        }
    }
}
