/*
 * Runs a loading screen between game states. Awake picks a background, and Start shows a random
 * tip, clears pending asset unloads and starts loadScene on the AssetUpdate singleton, so the load
 * keeps running on that object. loadScene waits for pending downloads and replaces the static
 * scene AssetBundle with the one for the current state. It can hold and fade the background before
 * loading the scene asynchronously, while OnGUI feeds the progress slider. Update replays the
 * letter and bubble tweens on fixed timers, and the static LoadSceneYield and UnloadPreload load
 * and free a separate bundle for the preload scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

public class Preload : MonoBehaviour
{
    /// <summary>
    /// Static hook invoked at the end of Start, after loading has begun; null means nothing is
    /// called.
    /// </summary>
    public static Action IntoLoadingScene = null;
    /// <summary>
    /// Scene load from LoadLevelAsync; non-null only while the scene load runs, and read by OnGUI
    /// for the slider.
    /// </summary>
    private AsyncOperation async;

    public GameObject PanelNotice;
    public UILabel NoticeText;

    public UISprite Picture;

    int progress;
    public UISlider _Progress;
    public UILabel tips;

	public UISprite LoadSprite;
	public GameObject LoadL;
	public GameObject LoadO;
	public GameObject LoadA;
	public GameObject LoadD;
	public GameObject LoadI;
	public GameObject LoadN;
	public GameObject LoadG;
	public GameObject LoadDian;
	public GameObject Bubble1;
	public GameObject Bubble2;
	public GameObject Bubble3;
	public GameObject Bubble4;
	public GameObject BubbleS1;
	public GameObject BubbleS2;
	public GameObject BubbleS3;
	public GameObject BubbleS4;
	/// <summary>
	/// Timestamps for the two animation timers checked in Update; both are set in Start.
	/// </summary>
	public DateTime lastTime;
	public DateTime lastBubbleTime;

    /// <summary>
    /// Bundle download used only when isEditor is true. It stays null otherwise and is reset to
    /// null on error, which makes OnGUI show scene progress alone.
    /// </summary>
    private WWW www;
    private static State state;
    /// <summary>
    /// Scene bundle kept across loading screens because it is static; the next loadScene unloads it
    /// before loading the next one.
    /// </summary>
    private static AssetBundle bundle;
    public static Vector3 logoPosition;
    public static Vector3 logoScale;

    private static bool isEditor;
    private static WWW wwwPreload;
    private static AssetBundle bundlePreload;
    private static State currentState;

	/// <summary>
	/// Number of backgrounds; 0 when the array is unassigned.
	/// </summary>
	private int bgShowCount
	{
		get{
			return BgShowArray == null ? 0 : BgShowArray.Length;
		}
	}

	public GameObject[] BgShowArray = null;
    void Start()
    {
		UnloadAssetWaiting ();
        // Random.Range with int bounds excludes the upper bound, so a is 1 to 4; the login state
        // overrides it with 6.
        int a = UnityEngine.Random.Range(1, 5);
        ModelLocator.getInstance._nPreload = a;
        if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateLogin)
        {
            a = ModelLocator.getInstance._nPreload = 6;
        }
        {
            // Picks a tip key from 1 to Count-1; a missing key falls back to the entry with key 1,
            // so that key must exist.
            int index = UnityEngine.Random.Range(1, SingletonBehaviour<GameMainControl>.instance.M_DiscreteTips.Count);
            if (SingletonBehaviour<GameMainControl>.instance.M_DiscreteTips.ContainsKey(index))
                tips.text = SingletonBehaviour<GameMainControl>.instance.M_DiscreteTips[index];
            else
                tips.text = SingletonBehaviour<GameMainControl>.instance.M_DiscreteTips[1];
        }
        SingletonBehaviour<GameMainControl>.instance.HideWaiting();

        SingletonBehaviour<AssetUpdate>.instance.LoadMask();
        SingletonBehaviour<AssetUpdate>.instance.LoadDependencies();

        // The scene manager is told loading has begun before the coroutine that reads its current
        // state is started.
        Singleton<SwitchSceneManager>.instance.BeginLoadCurSceneAsset();
        SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(loadScene());
		lastTime = System.DateTime.Now;
		lastBubbleTime = System.DateTime.Now;
        NoticeDlg.instance = PanelNotice.GetComponent<NoticeDlg>();
        if (IntoLoadingScene != null)
        {
            IntoLoadingScene();
        }
    }
	/// <summary>
	/// Releases pending unloads in each typed AssetManager before the new scene's assets are
	/// requested.
	/// </summary>
	void UnloadAssetWaiting()
	{
		Singleton<AssetManager<GameObject>>.instance.UnLoadWaiting();
		Singleton<AssetManager<AudioClip>>.instance.UnLoadWaiting();
		Singleton<AssetManager<UIFont>>.instance.UnLoadWaiting();
		Singleton<AssetManager<UIAtlas>>.instance.UnLoadWaiting();
		Singleton<AssetManager<AnimationClip>>.instance.UnLoadWaiting();
		Singleton<AssetManager<Texture>>.instance.UnLoadWaiting();
	}
    void Update()
    {
        // NoticeDlg.instance is refreshed every frame so notices and prompts use this screen's
        // panel.
        NoticeDlg.instance = PanelNotice.GetComponent<NoticeDlg>();
        if (Application.platform == RuntimePlatform.Android && Singleton<Platform>.instance.isEscapeDown())
        {
            PanelNotice.SetActive(true);
            // The notice panel is given the name of ExitGame, the method below that quits the
            // application.
            PanelNotice.SendMessage("SetFunctionName", "ExitGame");
            NoticeText.text = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_309];
        }
		// Letter tweens replay about every 2.87 seconds and bubble tweens every 3.1 seconds; each
		// timer restarts when it fires.
		if ((System.DateTime.Now - lastTime).TotalSeconds > 2.866667)
		{
			LoadResetFinish();
			lastTime = System.DateTime.Now;
		}
		if ((System.DateTime.Now - lastBubbleTime).TotalSeconds > 3.1)
		{
			LoadBubbleReset();
			lastBubbleTime = System.DateTime.Now;
		}
    }

	/// <summary>
	/// Index of the shown background; -1 means the CameraOneYear view is used instead, which also
	/// skips the minimum time and fade in loadScene.
	/// </summary>
	[SerializeField]
	private int randomIndex = 0;
	/// <summary>
	/// Uses the GlobalManager's index, or when that is -1 a random one from 0 to bgShowCount-1, and
	/// activates that background.
	/// </summary>
	void BgTextureShow()
	{
		randomIndex = Singleton<GlobalManager>.instance.M_ShieldLoadingIndex;
		if(randomIndex == -1)
			randomIndex = UnityEngine.Random.Range(0, bgShowCount);
		BgShowArray[randomIndex].SetActive(true);
	}

    void Awake()
    {
		randomIndex = 0;
		// Only when the previous state is StateInvalid and a CameraOneYear child with a Camera
		// exists is that camera enabled instead of a background.
		if(Singleton<SwitchSceneManager>.instance.GetLastState() == State.StateInvalid)
		{
			Transform camera = this.transform.FindChild("CameraOneYear");
			if(camera != null && camera.GetComponent<Camera>() != null)
			{
                camera.GetComponent<Camera>().enabled = true;
				randomIndex = -1;
			}
		}
		if(randomIndex != -1)
			BgTextureShow();
		
        NoticeDlg.instance = PanelNotice.GetComponent<NoticeDlg>();
		// Multi-touch is turned off, created objects are unloaded and queued prompts are cleared
		// before the new scene loads.
		ModelLocator.getInstance.cameraAllowMultiTouch = false;
		Singleton<ObjectCreateSystem>.instance.UnLoadAll();
        PromptDlg.getInstance.RemoveAll();
    }

    void OnGUI()
    {
        // Blends both stages with weights 0.8 for the download and 0.2 for the scene: a download
        // at 0.5 gives 0.4, and a finished download with the scene at 0.5 gives 0.9. Without a
        // download the scene progress is shown alone.
        float progressBar1 = www == null ? 0 : www.progress;
        float progressBar2 = async == null ? 0 : async.progress;
        if (www == null && async != null)
        {
            _Progress.sliderValue = progressBar2;
        }
        else
        {
            _Progress.sliderValue = progressBar1 * 0.8f + progressBar2 * 0.2f;
        }
    }

    void OnDestroy()
    {
        // The unload runs on AssetUpdate because this object is being destroyed and its own
        // coroutines would stop with it.
        SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(UnloadPreload());
        if (www != null)
        {
            www.Dispose();
        }
    }

	/// <summary>
	/// Tweens faded out before the scene switch; the one on LoadSprite is skipped so the logo stays
	/// visible.
	/// </summary>
	public TweenAlpha[] bgAlpha;
    private IEnumerator loadScene()
    {
		float startTime = Time.realtimeSinceStartup;
        // Waits until AssetUpdate has no pending loads; a missing AssetUpdate ends the wait.
        while (SingletonBehaviour<AssetUpdate>.instance != null && SingletonBehaviour<AssetUpdate>.instance.waitingLoad > 0)
        {
            yield return 1;
        }

        State curState = Singleton<SwitchSceneManager>.instance.GetCurState();
        string curStateName = Singleton<SwitchSceneManager>.instance.GetCurStateName();

        if (curState == State.StateRoom)
        {
            // The room state gets an extra fixed three-second wait.
            yield return new WaitForSeconds(3);
        }

        Resources.UnloadUnusedAssets();
        // Unload(false) keeps objects already loaded from the old bundle; UnloadUnusedAssets and
        // GC.Collect then free what is unreferenced.
        if (bundle != null)
        {
            bundle.Unload(false);
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        // State folder plus state name plus .unity3d; a state named X gives stateFolder +
        // "X.unity3d".
        string relativePath = VersionConfig.stateFolder + curStateName + ".unity3d";
        if (!isEditor)
        {
            Singleton<LogManager>.instance.DebugLog(" 2 AssetUpdate.instance.M_BigDataReader.GetBuffer:" + relativePath);
            // When isEditor is false the bytes come from AssetUpdate's big-data reader and are
            // made into a bundle in memory. A failure is only logged, and loading goes on.
            Byte[] buf = SingletonBehaviour<AssetUpdate>.instance.M_BigDataReader.GetBuffer(relativePath);

            AssetBundleCreateRequest ar = AssetBundle.LoadFromMemoryAsync(buf);
            yield return ar;

            if (ar == null || ar.assetBundle == null || !ar.isDone)
                Singleton<LogManager>.instance.DebugLog("scene bundle error");
            else
            {
                bundle = ar.assetBundle;
                yield return 1;
            }
        }
        else
        {
            // Otherwise the bundle is fetched with WWW from the URL chosen by CreateAssetURL.
            string url = CreateAssetURL(relativePath);
            www = new WWW(url);
            yield return www;

            if (www.isDone && string.IsNullOrEmpty(www.error) && www.assetBundle != null)
            {
                bundle = www.assetBundle;
            }
            else
            {
                Singleton<LogManager>.instance.DebugLog(www.error);
                www = null;
            }
        }

        state = curState;

		// The logo's world position and its parent's lossy scale are stored in static fields
		// before the scene changes.
		logoPosition = LoadSprite.transform.position;
		logoScale = LoadSprite.transform.parent.lossyScale;
		if(randomIndex != -1)
		{
			float endTime = Time.realtimeSinceStartup;
			float duration = endTime - startTime;

			// Pads the screen to a minimum time: with preLoadDurationTimes 2 and a load that took
			// 0.5 seconds, it waits 1.5 more seconds.
			if(duration < Singleton<GlobalManager>.instance.preLoadDurationTimes)
			{
				yield return new WaitForSeconds(Singleton<GlobalManager>.instance.preLoadDurationTimes - duration);
			}
			for (int i = 0; i < bgAlpha.Length; ++i)
			{

				if (bgAlpha[i].gameObject == LoadSprite.gameObject)
					continue;
				bgAlpha[i].duration = Singleton<GlobalManager>.instance.preLoadForwaitTimes;
				// Each fade plays forward over the shared wait time, and the coroutine waits that
				// same time so the fade ends before the scene loads.
				bgAlpha[i].Play(true);
			}
			TweenAlpha alpha = BgShowArray[randomIndex].GetComponent<TweenAlpha>();
			alpha.duration = Singleton<GlobalManager>.instance.preLoadForwaitTimes;
			alpha.Play(true);
			yield return new WaitForSeconds(Singleton<GlobalManager>.instance.preLoadForwaitTimes);
		}
		
        Singleton<SwitchSceneManager>.instance.BeginLoadCurScene();
        // Loading by name relies on the scene bundle loaded above; popupCount is reset as the old
        // scene's popups go away.
        async = Application.LoadLevelAsync(curStateName);
        PopupMask.popupCount = 0;
        yield return async;
        // async is cleared so OnGUI stops reading it, and then the scene manager is told the load
        // has ended.
        async = null;
        Singleton<SwitchSceneManager>.instance.EndLoadScene();
    }

    void ExitGame()
    {
        Application.Quit();
    }
	/// <summary>
	/// Restarts the position tween and both alpha tweens of each of the eight bubbles; each bubble
	/// needs at least two TweenAlpha components, since index 1 is used.
	/// </summary>
	public void LoadBubbleReset()
	{
		TweenPosition isplay = Bubble1.GetComponent<TweenPosition>();
		isplay.Reset();
		isplay.Play(true);
		TweenAlpha[] isplayalpha = Bubble1.GetComponents<TweenAlpha>();
		isplayalpha[1].Reset();
		isplayalpha[1].Play(true);
		isplayalpha[0].Reset();
		isplayalpha[0].Play(true);
		
		TweenPosition isplay2 = Bubble2.GetComponent<TweenPosition>();
		isplay2.Reset();
		isplay2.Play(true);
		TweenAlpha[] isplayalpha2 = Bubble2.GetComponents<TweenAlpha>();
		isplayalpha2[1].Reset();
		isplayalpha2[1].Play(true);
		isplayalpha2[0].Reset();
		isplayalpha2[0].Play(true);
		
		TweenPosition isplay3 = Bubble3.GetComponent<TweenPosition>();
		isplay3.Reset();
		isplay3.Play(true);
		TweenAlpha[] isplayalpha3 = Bubble3.GetComponents<TweenAlpha>();
		isplayalpha3[1].Reset();
		isplayalpha3[1].Play(true);
		isplayalpha3[0].Reset();
		isplayalpha3[0].Play(true);
		
		TweenPosition isplay4 = Bubble4.GetComponent<TweenPosition>();
		isplay4.Reset();
		isplay4.Play(true);
		TweenAlpha[] isplayalpha4 = Bubble4.GetComponents<TweenAlpha>();
		isplayalpha4[1].Reset();
		isplayalpha4[1].Play(true);
		isplayalpha4[0].Reset();
		isplayalpha4[0].Play(true);
		
		
		TweenPosition s1 = BubbleS1.GetComponent<TweenPosition>();
		s1.Reset();
		s1.Play(true);
		TweenAlpha[] s1p = BubbleS1.GetComponents<TweenAlpha>();
		s1p[1].Reset();
		s1p[1].Play(true);
		s1p[0].Reset();
		s1p[0].Play(true);
		
		TweenPosition s2 = BubbleS2.GetComponent<TweenPosition>();
		s2.Reset();
		s2.Play(true);
		TweenAlpha[] s2p = BubbleS2.GetComponents<TweenAlpha>();
		s2p[1].Reset();
		s2p[1].Play(true);
		s2p[0].Reset();
		s2p[0].Play(true);
		
		TweenPosition s3 = BubbleS3.GetComponent<TweenPosition>();
		s3.Reset();
		s3.Play(true);
		TweenAlpha[] s3p = BubbleS3.GetComponents<TweenAlpha>();
		s3p[1].Reset();
		s3p[1].Play(true);
		s3p[0].Reset();
		s3p[0].Play(true);
		
		TweenPosition s4 = BubbleS4.GetComponent<TweenPosition>();
		s4.Reset();
		s4.Play(true);
		TweenAlpha[] s4p = BubbleS4.GetComponents<TweenAlpha>();
		s4p[1].Reset();
		s4p[1].Play(true);
		s4p[0].Reset();
		s4p[0].Play(true);
		
	}


	/// <summary>
	/// Restarts both position tweens on each letter and on the trailing dot; each needs two
	/// TweenPosition components.
	/// </summary>
	public void LoadResetFinish()
	{
		TweenPosition[] isplay = LoadL.GetComponents<TweenPosition>();
		isplay[1].Reset();
		isplay[1].Play(true);
		isplay[0].Reset();
		isplay[0].Play(true);
		
		TweenPosition[] isplay2 = LoadO.GetComponents<TweenPosition>();
		isplay2[1].Reset();
		isplay2[1].Play(true);
		isplay2[0].Reset();
		isplay2[0].Play(true);
		
		TweenPosition[] isplay3 = LoadA.GetComponents<TweenPosition>();
		isplay3[1].Reset();
		isplay3[1].Play(true);
		isplay3[0].Reset();
		isplay3[0].Play(true);
		
		TweenPosition[] isplay4 = LoadD.GetComponents<TweenPosition>();
		isplay4[1].Reset();
		isplay4[1].Play(true);
		isplay4[0].Reset();
		isplay4[0].Play(true);
		
		TweenPosition[] isplay5 = LoadI.GetComponents<TweenPosition>();
		isplay5[1].Reset();
		isplay5[1].Play(true);
		isplay5[0].Reset();
		isplay5[0].Play(true);
		
		TweenPosition[] isplay6 = LoadN.GetComponents<TweenPosition>();
		isplay6[1].Reset();
		isplay6[0].Reset();
		isplay6[0].Play(true);
		isplay6[1].Play(true);
		
		TweenPosition[] isplay7 = LoadG.GetComponents<TweenPosition>();
		isplay7[1].Reset();
		isplay7[1].Play(true);
		isplay7[0].Reset();
		isplay7[0].Play(true);
		
		TweenPosition[] isplay8 = LoadDian.GetComponents<TweenPosition>();
		isplay8[1].Reset();
		isplay8[0].Reset();
		isplay8[1].Play(true);
		isplay8[0].Play(true);
		
	}

    /// <summary>
    /// Frees the preload bundle once the scene manager is idle; the static field is checked again
    /// after the wait, since LoadSceneYield can assign it meanwhile.
    /// </summary>
    public static IEnumerator UnloadPreload()
    {
        if (bundlePreload != null)
        {
            while (!Singleton<SwitchSceneManager>.instance.IsIdle())
            {
                yield return 1;
            }
            if (bundlePreload == null)
            {
                yield break;
            }
            bundlePreload.Unload(false);
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
    static private string CreateAssetURL(string relativePath)
    {
        bool exist = File.Exists(VersionConfig.GetAssetRoot() + relativePath);
        string url = (exist ? "file:///" + VersionConfig.GetAssetRoot() : VersionConfig.GetAssetRootStreaming()) + relativePath;
        return url;
    }

    /// <summary>
    /// Loads the preload scene's bundle, then switches to that scene synchronously, unlike
    /// loadScene.
    /// </summary>
    public static IEnumerator LoadSceneYield()
    {
        Singleton<LogManager>.instance.DebugLog("LoadSceneYield begin 1");
        // Returns at once if a preload download is running or the scene manager is busy.
        if (wwwPreload != null || !Singleton<SwitchSceneManager>.instance.IsIdle())
        {
            yield break;
        }
        Singleton<LogManager>.instance.DebugLog("LoadSceneYield begin 2");

        // The manager is told a load begins before the first yield.
        Singleton<SwitchSceneManager>.instance.BeginLoadScene();
        string relativePath = VersionConfig.stateFolder + Singleton<Config>.instance.statePreload + Singleton<Config>.instance.suffixUnity;

        if (!isEditor)
        {
            Singleton<LogManager>.instance.DebugLog(" 1 AssetUpdate.instance.M_BigDataReader.GetBuffer:" + relativePath);
            Byte[] buf = SingletonBehaviour<AssetUpdate>.instance.M_BigDataReader.GetBuffer(relativePath);
            Singleton<LogManager>.instance.DebugLog("bundlePreload buf:" + buf);
            if (buf != null)
                Singleton<LogManager>.instance.DebugLog("bundlePreload buf:" + buf.Length);

            // A failed bundle load is only logged; the scene switch below still runs.
            AssetBundleCreateRequest ar = AssetBundle.LoadFromMemoryAsync(buf);
            yield return ar;

            if (ar == null || ar.assetBundle == null || !ar.isDone)
                Singleton<LogManager>.instance.DebugLog("bundlePreload Error");
            else
            {
                bundlePreload = ar.assetBundle;
                Singleton<LogManager>.instance.DebugLog("bundlePreload Sucess");
            }
        }
        else
        {
            string url = CreateAssetURL(relativePath);

            wwwPreload = new WWW(url);
            yield return wwwPreload;

            if (wwwPreload.isDone && string.IsNullOrEmpty(wwwPreload.error) && wwwPreload.assetBundle != null)
            {
                bundlePreload = wwwPreload.assetBundle;
            }
            else
            {
                Singleton<LogManager>.instance.DebugLog(wwwPreload.error);
            }
            // wwwPreload is cleared in both outcomes so the guard above does not block a later
            // call.
            wwwPreload = null;
        }
        Singleton<SwitchSceneManager>.instance.BeginLoadPreloadScene();
        Application.LoadLevel(Singleton<Config>.instance.statePreload);
    }
}
