/*
 * Shows or hides the 3D backdrop for the room's map. It listens for SwitchScene events and mirrors
 * the choice into the scene_flag dance data (0 shown, 1 hidden). The scene prefab is loaded on
 * demand through AssetManager and unloaded when hidden. On destroy it unloads and stores the final
 * choice back into the game settings.
 */
using MyJSON;
using UnityEngine;

public class DanceScene : MonoBehaviour
{
    private class SceneData
    {
        public string sceneName;
        public GameObject scene;
        public bool showScene;
    }
    private SceneData _sceneData = new SceneData();

    private string _sceneName
    {
        set
        {
            _sceneData.sceneName = value;
        }
        get
        {
            return _sceneData.sceneName;
        }
    }

    private GameObject _scene
    {
        set
        {
            _sceneData.scene = value;
        }
        get
        {
            return _sceneData.scene;
        }
    }

    private bool _showScene
    {
        set
        {
            _sceneData.showScene = value;
        }
        get
        {
            return _sceneData.showScene;
        }
    }



    public string[] extraFields;

    public GameObject[] extraItems;

    void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SwitchScene, SwitchScene);
        EventControl<DanceControl, int>.instance.SetDanceData("scene_flag", DataShortcut.M_GetGameSettingData.M_HideSceneFlag);
    }

    void Start()
    {
        // Scene creation is not triggered here; a SwitchScene event with show true is what loads
        // it.
        _showScene = DataShortcut.M_GetGameSettingData.M_HideSceneFlag == 0;
    }

    void OnDestroy()
    {
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.SwitchScene, SwitchScene);
        DestroyScene();
        // Persists 0 when the scene was last shown and 1 when it was hidden, matching scene_flag.
        DataShortcut.M_GetGameSettingData.SetHideSceneFlag(_showScene ? 0 : 1);
    }

    private void SwitchScene(object[] args)
    {
        string danceData = (string)args[0];
        JsonData danceJson = JsonMapper.ToObject(danceData);
        bool show = danceJson["show"].ToBoolean();
        SwitchScene(show);
    }

    void SwitchScene(bool show)
    {
        if (show)
        {
            CreateScene();
            EventControl<DanceControl, int>.instance.SetDanceData("scene_flag", 0);
        }
        else
        {
            DestroyScene();
            EventControl<DanceControl, int>.instance.SetDanceData("scene_flag", 1);
        }
        _showScene = show;
    }

    protected void CreateScene()
    {
        // A load is skipped when a scene exists or a name is already set. A name set before the
        // load finishes therefore blocks a second request.
        if (_scene == null && string.IsNullOrEmpty(_sceneName))
        {
            int roomMapId = DataShortcut.M_RoomData.M_RoomMapID;
            // The map id is 0-based and the name is 1-based with three digits: map id 4 gives
            // "Scene005".
            _sceneName = "Scene"+(roomMapId+1).ToString().PadLeft(3,'0');
            Singleton<AssetManager<GameObject>>.instance.folder = "Scene3D";
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, _sceneName, OnSceneLoadFinish);
        }
    }

    private void DestroyScene()
    {
        if (_scene != null)
        {
            GameObject.DestroyImmediate(_scene);
        }
        if (!string.IsNullOrEmpty(_sceneName))
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(_sceneName, OnSceneLoadFinish);
            // Clearing the name allows the next CreateScene to load again.
            _sceneName = null;
        }
    }

    private void OnSceneLoadFinish(GameObject asset, object[] args = null)
    {
        // Instantiates under this object and resets rotation and scale so the scene follows the
        // parent's transform.
        _scene = Resource.LoadGameObject(asset, gameObject, false);
        _scene.transform.localEulerAngles = Vector3.zero;
        _scene.transform.localScale = Vector3.one;
    }
}
