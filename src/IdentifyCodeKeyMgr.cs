/*
 * Defines the IdentifyCodeKey record (a short smallType and a desc) and a CollectionSingleton
 * manager with short as its key type argument, overriding indexerFieldID to return 1.
 */
using UnityEngine;

/// <summary>
/// 二次验证键位配置
/// </summary>
public class IdentifyCodeKey {

    public short smallType;
    public string desc;
}


public class IdentifyCodeKeyMgr : CollectionSingleton<IdentifyCodeKeyMgr, IdentifyCodeKey, short>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}
