/// <summary>
/// Emotion state on the person card; the value is the index of the choice in the popup.
/// </summary>
public enum EmotionState
{
    Secret = 0,     //保密
    Single,         //单身
    ToLove,         //求爱
    InLove,         //恋爱中
}
