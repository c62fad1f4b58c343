/*
 * ObjectCreateSystem creates one ObjectCreateControl per request, starts its asynchronous load and
 * keeps it in a list until UnLoad or UnLoadAll. When the load finishes, the control optionally
 * instantiates a copy under a parent and matches its layer. It then passes the copy, or the raw
 * asset, to the caller's callback. A nonzero duration schedules the control's own unload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPathConfig
{
    public static readonly string EFFECT_MOTION_PATH = "EffectPrefab/Motion/";
    //礼物特效 Ring
    public static readonly string GIFT_PATH = "EffectPrefab/RoomEffect/";

    //好友动态公告板
    public static readonly string EFFECT_FRIENDS_PATH = "EffectPrefab/FriendsBlog/";
    public static readonly string EFFECT_SHEQU_PATH = "EffectPrefab/Shequ/";
}
public class ObjectCreateSystem : Singleton<ObjectCreateSystem>
{
	/// <summary>
	/// Every control created by these Play methods, kept so UnLoadAll can release them.
	/// </summary>
	private List<ObjectCreateControl> esis = new List<ObjectCreateControl>();

	public ObjectCreateControl Play(string effectName, string folderName, float duration, ObjectCreateControl.LoadFinied OnLoadFinished, params object[] args)
	{
		return Play(effectName, folderName, null, duration, OnLoadFinished, args);
	}
	public ObjectCreateControl Play(string effectName, string folderName, Transform parent, float duration, ObjectCreateControl.LoadFinied OnLoadFinished, params object[] args)
	{
		ObjectCreateControl esi = new ObjectCreateControl();
		esi.Play(true, effectName, folderName, parent, duration, OnLoadFinished, args);
		esis.Add(esi);
		return esi;
	}

	/// <summary>
	/// needCreate is false, so the callback receives the loaded asset itself and nothing is
	/// instantiated.
	/// </summary>
	public ObjectCreateControl PlayNoInstance(string effectName, string folderName, float duration, ObjectCreateControl.LoadFinied OnLoadFinished, params object[] args)
	{
		ObjectCreateControl esi = new ObjectCreateControl();
		esi.Play(false, effectName, folderName, null, duration, OnLoadFinished, args);
		esis.Add(esi);
		return esi;
	}

	public void UnLoad(ObjectCreateControl info)
	{
		if (info != null)
		{
			info.UnLoad();
			esis.Remove(info);
		}
	}

	public void UnLoadAll()
	{
		for (int i = 0; i < esis.Count; i++)
		{
			esis[i].UnLoad();
		}
		esis.Clear();
	}
}

public class ObjectCreateControl
{
	//回调委托
	public delegate void LoadFinied(GameObject go, params object[] objs);
	private string m_EffctName;
	private bool m_needCreate;
	private float m_Duration;
	private Transform m_Parent;
	private LoadFinied LoadFinished;
	public GameObject m_Go;
	private object[] m_Args;

	public void Play(bool needCreate, string effectName, string folderName, Transform parent, float duration, LoadFinied OnLoadFinished, params object[] args)
	{
		if (parent == null)
		{
			// A null parent falls back to the object tagged PopupNode, or to no parent if none
			// exists.
			GameObject go = GameObject.FindGameObjectWithTag("PopupNode");
			parent = go != null ? go.transform : null;
		}

		m_Parent = parent;
		m_EffctName = effectName;
		m_needCreate = needCreate;
		m_Duration = duration;
		LoadFinished = OnLoadFinished;
		m_Args = args;
		// The folder is set on the shared asset manager just before LoadAsset, so this load uses
		// it.
		Singleton<AssetManager<GameObject>>.instance.folder = folderName;
		Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, effectName, LoadFinish);
	}

	void LoadFinish(GameObject asset, params object[] objs)
	{
		if (asset != null) 
		{
			if (m_needCreate)
			{
				m_Go = GameObject.Instantiate(asset) as GameObject;
				m_Go.name = m_EffctName;
				// With worldPositionStays false, the prefab's local transform is kept relative to
				// the new parent.
				m_Go.transform.SetParent(m_Parent, false);
				if (m_Parent != null)
				{
					CommonUtil.ChangeLayer(m_Go.transform, m_Parent.gameObject.layer);
				}
			}

			// The finally block schedules the timed unload even if the callback throws; the
			// exception is only logged.
			try
			{
				if (LoadFinished != null)
				{
					LoadFinished(m_Go == null ? asset : m_Go, m_Args);
				}
			}
			catch (System.Exception aEx)
			{
				Singleton<LogManager>.instance.DebugLogError("effect system Down err:" + aEx);
			}
			finally
			{
				// A duration of 0 keeps the object until UnLoad is called.
				if (m_Duration != 0)
				{
					SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(UnLoadEffect());
				}
			}
		}
	}

	IEnumerator UnLoadEffect()
	{
		yield return new WaitForSeconds(m_Duration);
		UnLoad();
	}

	public void UnLoad()
	{
		if (m_Go != null)
		{
			GameObject.DestroyImmediate(m_Go);
		}
		// Releases the asset by name with the same callback it was loaded with.
		Singleton<AssetManager<GameObject>>.instance.Unload(m_EffctName, LoadFinish);
	}
}
