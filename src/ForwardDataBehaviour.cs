using UnityEngine;

/// <summary>
/// 转发数据接口
/// </summary>
public abstract class ForwardDataBehaviour : EventBehaviour
{
    /// <summary>
    /// 转发数据
    /// </summary>
    /// <param name="what">需要转发的数据（数据类型未定）</param>
    public abstract void ForwardData(string what);
}
