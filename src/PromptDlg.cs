/*
 * Shows short prompt panels one after another. Each init overload ends in the full init, which
 * drops text already on screen unless isrepeat is set, and otherwise queues a PromptInfo.
 * PlayPrompt runs on the AssetUpdate singleton, takes one entry every 0.8 seconds and requests the
 * PanelReward prefab and a sound. OnPanelLoadFinish creates and places each panel, and
 * UnloadWaitForDestory watches it until it is destroyed, unloading the prefab when the live count
 * reaches zero. The queue, isOpen, count and gameObjects are shared by these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the arguments of one queued prompt until PlayPrompt passes them on; they are only read
/// after construction.
/// </summary>
public class PromptInfo
{
    private string m_Text = string.Empty;
    private Vector3 m_Position = Vector3.zero;
    private GameObject m_Parent;
    private int m_TweenZ;
    private int m_TweenX;
    private string m_LayerName = string.Empty;
    private string m_BgName = string.Empty;
    private int m_OffsetY;
    public PromptInfo(string text, Vector3 position, GameObject parent, int tweenz, int tweenx, string layerName, string bgName, int offsetY)
    {
        m_Text = text;
        m_Position = position;
        m_Parent = parent;
        m_TweenZ = tweenz;
        m_TweenX = tweenx;
        m_LayerName = layerName;
        m_BgName = bgName;
        m_OffsetY = offsetY;
    }

    public string M_Text
    {
        get
        {
            return m_Text;
        }
    }

    public Vector3 M_Position
    {
        get
        {
            return m_Position;
        }
    }

    public GameObject M_Parent
    {
        get
        {
            return m_Parent;
        }
    }

    public int M_TweenZ
    {
        get
        {
            return m_TweenZ;
        }
    }

    public int M_TweenX
    {
        get
        {
            return m_TweenX;
        }
    }

    public string M_LayerName
    {
        get
        {
            return m_LayerName;
        }
    }

    public string M_BgName
    {
        get
        {
            return m_BgName;
        }
    }
    public int M_OffsetY
    {
        get
        {
            return m_OffsetY;
        }
    }
}

public class PromptDlg
{
    /// <summary>
    /// Created on first access to getInstance. The class is not a MonoBehaviour, so its coroutines
    /// run on AssetUpdate.
    /// </summary>
    private static PromptDlg instance;
    /// <summary>
    /// Spawned panels, searched for duplicate text; destroyed entries are pruned.
    /// </summary>
    public List<GameObject> gameObjects = new List<GameObject>();
    private Queue<PromptInfo> m_QueueInfos = new Queue<PromptInfo>();
    /// <summary>
    /// Panels requested and not yet destroyed; the prefab is unloaded when this drops to zero.
    /// </summary>
    private int count;
    /// <summary>
    /// True while PlayPrompt drains the queue, so init starts only one run at a time.
    /// </summary>
    private bool isOpen;
    public static PromptDlg getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new PromptDlg();
            }
            return instance;
        }
    }

    public void initSimpleWithParams(LanguageKey key, params object[] args)
    {
        initWithParams(key, -250f, args);
    }

    /// <summary>
    /// Formats the localized string with args, for example "{0} x{1}" with "Gold" and 3 gives "Gold
    /// x3".
    /// </summary>
    public void initWithParams(LanguageKey key, float depth, params object[] args)
    {
        string str = UserMgr.getInstance.languageReader[key];
        string text = string.Format(str, args);
        initSimple(text, depth);
    }

    public void initSimple(LanguageKey key, float depth = -250)
    {
        initSimple(UserMgr.getInstance.languageReader[key], depth);
    }

    /// <summary>
    /// Parents the prompt to the object tagged Prompt, or else to the notice dialog's parent; with
    /// neither, the prompt is silently dropped.
    /// </summary>
    public void initSimple(string text, float depth = -250)
    {
        GameObject go = GameObject.FindGameObjectWithTag("Prompt");
        if (go == null)
        {
            if (NoticeDlg.instance == null)
            {
                return;
            }
            else
            {
                go = NoticeDlg.instance.transform.parent.gameObject;
            }
        }
        // Placed 90 above the parent's origin at the given depth, which is -250 unless passed.
        init(text, new Vector3(0, 90, depth), go, 0, 0, null);
    }

    public void initSimple(string text, string layerName)
    {
        GameObject go = GameObject.FindGameObjectWithTag("Prompt");
        if (go == null)
        {
            if (NoticeDlg.instance == null)
            {
                return;
            }
            else
            {
                go = NoticeDlg.instance.transform.parent.gameObject;
            }
        }
        init(text, new Vector3(0, 90, -250), go, 0, 0, layerName);
    }

    public void initSimpleByTag(LanguageKey key, float depth = -250)
    {
        initSimpleByTag(UserMgr.getInstance.languageReader[key], depth);
    }

    /// <summary>
    /// Unlike initSimple there is no fallback parent; the tag search result is passed as it is.
    /// </summary>
    public void initSimpleByTag(string text, float depth = -250)
    {
        init(text, new Vector3(0, 90, depth), GameObject.FindGameObjectWithTag("Prompt"), 0, 0, null, null);
    }

    public void init(LanguageKey key, GameObject node, float depth = -250)
    {
        init(UserMgr.getInstance.languageReader[key], node, depth);
    }

    public void init(string text, GameObject node, float depth = -250)
    {
        init(text, new Vector3(0, 90, depth), node, 0, 0, null);
    }

    /// <summary>
    /// offsetY of int.MaxValue keeps the tween's Y, and tweenz or tweenx of 0 keeps that axis.
    /// </summary>
    public void init(string text, Vector3 position, GameObject Parent, int tweenz = 0, int tweenx = 0, string layerName = null, string bgname = null, int offsetY = int.MaxValue, bool isrepeat = false)
    {
        if (!isrepeat)
        {
            foreach (GameObject o in gameObjects)
            {
                if (o == null)
                {
                    continue;
                }
                // Only spawned panels are compared, by their Label text; texts still waiting in
                // the queue are not checked.
                if (o.transform.Find("Label").GetComponent<UILabel>().text == text)
                {
                    return;
                }
            }
        }

        m_QueueInfos.Enqueue(new PromptInfo(text, position, Parent, tweenz, tweenx, layerName, bgname, offsetY));
        if (!isOpen)
        {
            SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(PlayPrompt());
        }
    }

    private IEnumerator PlayPrompt()
    {
        isOpen = true;
        // One prompt every 0.8 seconds; an init during the run adds to this same loop.
        while (m_QueueInfos.Count > 0)
        {
            PromptInfo info = m_QueueInfos.Dequeue();
            LoadAsset(info.M_Text, info.M_Position, info.M_Parent, info.M_TweenZ, info.M_TweenX, info.M_LayerName, info.M_BgName, info.M_OffsetY);
            yield return new WaitForSeconds(0.8f);
        }
        isOpen = false;
    }

    private void LoadAsset(string text, Vector3 position, GameObject Parent, int tweenz = 0, int tweenx = 0, string layerName = null, string bgname = null, int offsetY = int.MaxValue)
    {
        // count rises per request and falls in UnloadWaitForDestory.
        count++;
        Singleton<AssetManager<GameObject>>.instance.folder = "Data";
        // The trailing arguments reach OnPanelLoadFinish as args in this order, which its casts
        // depend on.
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "Prefabs/PanelReward", "PanelReward", OnPanelLoadFinish, text, position, Parent, tweenz, tweenx, layerName, bgname, offsetY);
        Singleton<AssetManager<AudioClip>>.instance.folder = "SoundEffect";
        Singleton<AssetManager<AudioClip>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "arenagot", OnClipFinish);
        // Play is called at request time; the clip is set by OnClipFinish when its load completes.
        GameObject.FindGameObjectWithTag("PromptAudioSource").GetComponent<AudioSource>().Play();
        
    }
    void OnClipFinish(AudioClip asset, object[] args)
    {
        GameObject.FindGameObjectWithTag("PromptAudioSource").GetComponent<AudioSource>().clip = asset;
    }
    public void OnPanelLoadFinish(GameObject asset, object[] args)
    {
        string text = (string)args[0];
        Vector3 position = (Vector3)args[1];
        GameObject Parent = (GameObject)args[2];
        int tweenz = (int)args[3];
        int tweenx = (int)args[4];
        string layerName = (string)args[5];
        string bgname = (string)args[6];
        int offsetY = (int)args[7];

        GameObject go = GameObject.Instantiate(asset) as GameObject;
        go.transform.parent = Parent.transform;
        Vector3 pos = position;
        // While a popup mask is open, z is pulled to at most -350. A depth of -250 becomes -350,
        // and a tweenz of 0 becomes -350, which turns on the z override below.
        if (PopupMask.popupCount > 0)
        {
            pos.z = Mathf.Min(pos.z, -350);
            tweenz = Mathf.Min(tweenz, -350);
        }
        go.transform.localPosition = pos;
        go.transform.localScale = new Vector3(1, 1, 1);
        UILabel label = go.transform.Find("Label").GetComponent<UILabel>();
        label.text = text;
        if (bgname != null)
        {
            UISprite background = go.transform.Find("Back").GetComponent<UISprite>();

            background.spriteName = bgname;
        }
        if (offsetY != int.MaxValue)
        {
            // The tween rises by offsetY from the placed height, for example from 90 to 150 with
            // offsetY 60.
            TweenPosition tween = go.GetComponent<TweenPosition>();
            tween.@from.y = pos.y;
            tween.to.y = pos.y + offsetY;
        }
        if (tweenz != 0)
        {
            TweenPosition tween = go.GetComponent<TweenPosition>();
            tween.@from.z = tweenz;
            tween.to.z = tweenz;
        }
        if (tweenx != 0)
        {
            TweenPosition tween = go.GetComponent<TweenPosition>();
            tween.@from.x = tweenx;
            tween.to.x = tweenx;
        }

        // An empty layer name takes the parent's layer; the layer is set on the panel and every
        // child.
        var layer = string.IsNullOrEmpty(layerName) ? Parent.layer : LayerMask.NameToLayer(layerName);
        foreach (Transform t in  go.GetComponentsInChildren<Transform>())
        {
            t.gameObject.layer = layer;
        }

        gameObjects.Add(go);
        SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(UnloadWaitForDestory(go));
    }

    IEnumerator UnloadWaitForDestory(GameObject go)
    {
        // Unity's overloaded equality makes a destroyed object equal null, so the loop ends once
        // the panel is destroyed.
        while (go != null)
        {
            yield return 1;
        }

        gameObjects.RemoveAll((obj) => obj == null);
        if (--count == 0)
        {
            Unload();
        }
    }

    /// <summary>
    /// Drops the pending prompts and unloads the prefab; isOpen is cleared so the next init starts
    /// a new run.
    /// </summary>
    public void RemoveAll()
    {
        SingletonBehaviour<AssetUpdate>.instance.StopCoroutine(PlayPrompt());
        m_QueueInfos.Clear(); //直接清空队列

        gameObjects.RemoveAll((obj) => obj == null);
        Unload();
        isOpen = false;
    }

    private void Unload()
    {
        // Uses the same path, name and callback as the request in LoadAsset.
        Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/PanelReward", "PanelReward", OnPanelLoadFinish);
    }
}
