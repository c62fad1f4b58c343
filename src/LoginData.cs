/*
 * Holds login view data; the constructor and Reset have empty bodies, so it stores nothing.
 */
using UnityEngine;

/// <summary>
/// 登陆界面数据.
/// </summary>
public class LoginData : BaseData
{
    public LoginData()
    {
    }

    #region 重设时重置数据
    #region 外部使用方法
    public void Reset()
    {

    }
    #endregion
    #region 刷新界面

    #endregion
    #endregion
}
