/*
 * Keeps one instantiated 3D room scene and swaps it when the requested room changes. Both
 * RefreshScene overloads compare the request with the cached room type and with the scene name or
 * item ID. On a change they destroy the current instance, unload its asset, point the asset
 * manager at the Scene3D folder and start a load. OnSceneLoadFinish then instantiates the loaded
 * prefab and runs the caller's callback. When nothing changed, the callback runs at once with the
 * existing instance, and OnDestroy unloads the last scene name.
 */
using UnityEngine;

/// <summary>
/// 游戏房间场景管理
/// </summary>
public class RoomScene : MonoBehaviour
{
	public delegate void OnLoadGameObject (Transform sceneTrans);
	private string m_SceneName;
	private GameObject m_SceneObj;
	/// <summary>
	/// Starts as UNKNOW, and UNKNOW requests are ignored, so the first accepted request to either
	/// overload always counts as a change and loads.
	/// </summary>
	private ROOM_TYPE m_CurRoomType = ROOM_TYPE.UNKNOW;
    private int m_ItemID = -1;

	private void OnDestroy ()
	{
		UnloadScene ();
	}

    /// <summary>
    /// 根据房间类型与itemID获取房间场景名字
    /// </summary>
    /// <param name="roomType"></param>
    /// <param name="itemID"></param>
    /// <returns></returns>
    private string GetSceneName(ROOM_TYPE roomType, int itemID = 0)
    {
        string sceneName = string.Empty;
        switch (roomType)
        {
            case ROOM_TYPE.GENERAL:
                sceneName = "lovegirl_waitingroom";
                break;
            case ROOM_TYPE.WEDDING:
                sceneName = "WeddingScene_Night";
                // A nonzero item ID replaces the default wedding scene with a scene named by the
                // ID itself; for example, 1203 gives "1203".
                if (itemID != 0)
                {
                    sceneName = itemID.ToString();
                }
                break;
            case ROOM_TYPE.VIP:
                sceneName = "wscene";
                break;
            case ROOM_TYPE.SUPERGROUP:
                // Item ID 2 gives "SuperGroup2", and the default ID 0 gives "SuperGroup0"; room
                // types not listed here leave the name empty.
                sceneName = "SuperGroup" + itemID;
                break;
        }
        return sceneName;
    }

	/// <summary>
	/// 整体刷新场景
	/// </summary>
	/// <param name="sceneName">场景名字</param>
	/// <param name="loadObj">加载回调函数</param>
	public void RefreshScene (ROOM_TYPE roomType, string sceneName, OnLoadGameObject loadObj = null)
	{
		if (roomType != ROOM_TYPE.UNKNOW) {
			if (m_CurRoomType != roomType || m_SceneName != sceneName) {
				if (m_SceneObj != null) {
					DestroyImmediate (m_SceneObj);
					// The old name is unloaded before m_SceneName is overwritten below, so the
					// asset released is the one just destroyed.
					AssetManager<GameObject>.instance.Unload (m_SceneName, OnSceneLoadFinish);
				}
				m_CurRoomType = roomType;
				m_SceneName = sceneName;
				AssetManager<GameObject>.instance.folder = "Scene3D";
				AssetManager<GameObject>.instance.LoadAsset (this, m_SceneName, OnSceneLoadFinish, loadObj);
			} else {
				// Nothing changed, so no load starts; the callback runs only if an instance
				// already exists.
				if (loadObj != null && m_SceneObj != null) {
					loadObj (m_SceneObj.transform);
				}
			}
		}
	}
	
	/// <summary>
	/// 刷新房间场景
	/// </summary>
	/// <param name="roomType">房间类型</param>
	/// <param name="itemID">房内物品对应的ID</param>
	/// <param name="loadObj">加载后回调</param>
	public void RefreshScene (ROOM_TYPE roomType, int itemID, OnLoadGameObject loadObj = null)
	{
		if (roomType != ROOM_TYPE.UNKNOW) {
			if (m_CurRoomType != roomType || m_ItemID != itemID) {
				m_ItemID = itemID;
				if(m_SceneObj != null){
					DestroyImmediate (m_SceneObj);
					AssetManager<GameObject>.instance.Unload(m_SceneName,OnSceneLoadFinish);
				}
				m_CurRoomType = roomType;
				m_SceneName = GetSceneName(roomType,itemID);
				AssetManager<GameObject>.instance.folder = "Scene3D";
				AssetManager<GameObject>.instance.LoadAsset(this,m_SceneName,OnSceneLoadFinish,loadObj);
			}else{
                if (loadObj != null && m_SceneObj != null) {
				    loadObj (m_SceneObj.transform);
                }
			}
		}
	}
	
	private void OnSceneLoadFinish (GameObject asset,params object[]args)
	{
		// Both overloads pass loadObj as the extra LoadAsset argument, and this callback reads it
		// back as args[0]. A null asset returns early, so neither an instance nor the callback
		// follows.
		OnLoadGameObject loadObj = (OnLoadGameObject)args[0];
		if (asset == null) {
			return;
		}
		m_SceneObj = Instantiate (asset) as GameObject;
		
		if (loadObj != null) {
			loadObj (m_SceneObj.transform);
		}
	}

	/// <summary>
	/// 卸载场景
	/// </summary>
	private void UnloadScene ()
	{
		AssetManager<GameObject>.instance.Unload (m_SceneName, OnSceneLoadFinish);
	}
}
