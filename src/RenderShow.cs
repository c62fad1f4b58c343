/*
 * Renders an avatar onto a UITexture through a private camera and RenderTexture. The camera's
 * culling mask keeps a single layer and the avatar's hierarchy is moved onto that layer, so the
 * texture shows only the avatar on a clear background. Layers come from a static list shared by
 * all instances. With lockLayer set, every instance uses the base layer; otherwise each takes the
 * lowest free layer above it and gives it back in RemoveAvatar or OnDestroy. Render builds the
 * camera once, MakePixelPerfect sizes the widget once, and LateUpdate keeps the camera on the
 * avatar each frame.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class RenderShow : MonoBehaviour
{

    public bool avatarSizeLock = false;

    private RenderData _renderData = new RenderData();
    private class RenderData
    {
        /// <summary>
        /// Layers in use by unlocked instances, kept sorted so currentLayer can binary-search it
        /// for a gap.
        /// </summary>
        public static System.Collections.Generic.List<int> layers = new System.Collections.Generic.List<int>();
        public const int baseLayer = 22;

        public UITexture uiTexture;
        public Camera renderCamera;
        public RenderTexture renderTexture;
        /// <summary>
        /// -1 means no layer has been taken yet.
        /// </summary>
        public int currentLayer = -1;
        public bool makePixelPerfect = true;
    }
    [SerializeField]
    private GameObject _avatar;

    public GameObject avatar
    {
        set
        {
            // Assigning null disables the texture and camera but keeps them so they can be reused.
            if(_avatar != value) 
            {
                _avatar = value;
                if (value == null)
                {
                    OnDisable();
                }
                else
                {
                    // No camera yet means Render never ran with an avatar, so size and build it
                    // now; otherwise the existing camera and texture are re-enabled on the current layer.
                    if (_renderCamera == null)
                    {
                        MakePixelPerfect();
                        Render();
                    }
                    else
                    {
                        _uiTexture.enabled = true;
                        // The mask is 2 to the power of the layer; for example, layer 22 gives
                        // 4194304, so only that layer is drawn.
                        _renderCamera.cullingMask = (int)Mathf.Pow(2, currentLayer);
                        _renderCamera.enabled = true;
                    }
                }
            }
            // Runs even when the same avatar is assigned again, moving every child transform onto
            // the current layer.
            if (value != null && value.layer != currentLayer)
            {
                Transform[] transforms = value.GetComponentsInChildren<Transform>();
                foreach (Transform t in transforms)
                {
                    t.gameObject.layer = currentLayer;
                }
            }
        }
    }
    public bool lockLayer = true;
    public int currentLayer
    {
        get
        {
            if (lockLayer)
            {
                return RenderData.baseLayer;
            }
            else
            {
                // Finds the first layer above the base that is not in the sorted list. Example
                // with layers [23,24,26]: mid 1 matches 24, so left becomes 2; mid 2 gives
                // candidate 25, which is below 26, so right becomes 1. The loop ends with left 2
                // and the layer is 25.
                if (_renderData.currentLayer == -1)
                {
                    int left = 0;
                    int right = RenderData.layers.Count - 1;
                    int mid = (left + right) / 2;
                    while (left <= right)
                    {
                        int candidate = mid + 1 + RenderData.baseLayer;
                        if (candidate < RenderData.layers[mid])
                        {
                            right = mid - 1;
                        }
                        else if (candidate == RenderData.layers[mid])
                        {
                            left = mid + 1;
                        }
                        mid = (left + right) / 2;
                    }
                    // The new layer is added and the list sorted again, so the search stays valid
                    // for the next instance.
                    _renderData.currentLayer = left + 1 + RenderData.baseLayer;
                    RenderData.layers.Add(_renderData.currentLayer);
                    RenderData.layers.Sort();
                }
                return _renderData.currentLayer;
            }
        }
    }
    /// <summary>
    /// 是否正交
    /// </summary>
    public bool orthographic = true;
    public float zoom = 1.0f;
    /// <summary>
    /// 正交摄影机大小
    /// </summary>
    public float cameraSize = 1.0f;
    /// <summary>
    /// 透视摄影机视角大小
    /// </summary>
    public float cameraFieldOfView = 45f;
    /// <summary>
    /// 当前ui适配后的可视自适应区域占高度屏幕数的多少，如y=0.5即为界面有一半超出可见区域
    /// </summary>
    public float viewHeight = 1.0f;
    /// <summary>
    /// 当前UI的宽高比
    /// </summary>
    public float aspectRatio = 1.0f;
    /// <summary>
    /// 当前UI中心点相对人物的偏移
    /// </summary>
    public Vector3 avatarOffset = new Vector3(0, 0.35f, -1.15f);

    private UITexture _uiTexture
    {
        get
        {
            if(_renderData.uiTexture == null)
            {
                _renderData.uiTexture = GetComponent<UITexture>();
            }
            return _renderData.uiTexture;
        }
    }

    private Camera _renderCamera
    {
        get
        {
            return _renderData.renderCamera;
        }
        set
        {
            _renderData.renderCamera = value;
        }
    }

    private RenderTexture _renderTexture
    {
        get
        {
            return _renderData.renderTexture;
        }
        set
        {
            _renderData.renderTexture = value;
        }
    }
    public bool makePixelPerfect
    {
        get
        {
            return _renderData.makePixelPerfect;
        }
        set
        {
            _renderData.makePixelPerfect = value;
        }
    }

    /// <summary>
    /// The texture starts hidden when no avatar is set; Render does nothing in that case and runs
    /// later through the avatar setter.
    /// </summary>
    void Start()
    {
        _uiTexture.enabled = _avatar != null;
        MakePixelPerfect();
        Render();
    }

    void LateUpdate()
    {
        if (_avatar != null)          // 将摄影机对准人物
        {
            if (orthographic)
            {
                _renderCamera.orthographicSize = cameraSize;
            }
            else
            {
                _renderCamera.fieldOfView = cameraFieldOfView;
            }
            _renderCamera.transform.position = _avatar.transform.position + avatarOffset;
            // Only the root's layer is compared each frame; if it has moved off the render layer,
            // the hierarchy is moved back.
            if (_avatar.layer != currentLayer)
            {
                CommonUtil.ChangeLayer(_avatar.transform, currentLayer);
            }
            // Runs once: dividing local scale by lossy scale brings world scale to about 1 under
            // an unrotated parent. For example, local 1 and lossy 0.5 give local 2. If any axis is
            // zero the change is skipped, but the flag is still cleared.
            if (avatarSizeLock)
            {
                Transform t = _avatar.transform;
                Vector3 localScale = t.localScale;
                Vector3 lossyScale = t.lossyScale;
                if (lossyScale.x != 0 && lossyScale.y != 0 && lossyScale.z != 0)
                {
                    localScale.x /= lossyScale.x;
                    localScale.y /= lossyScale.y;
                    localScale.z /= lossyScale.z;
                    t.localScale = localScale;
                }
                avatarSizeLock = false;
            }
        }
    }
    void OnEnable()
    {
        if (_uiTexture != null)
        {
            _uiTexture.enabled = true;
        }
        if (_renderCamera != null && _avatar != null)
        {
            _renderCamera.enabled = true;
        }
    }

    void OnDisable()
    {
        if (_uiTexture != null)
        {
            _uiTexture.enabled = false;
        }
        if (_renderCamera != null)
        {
            _renderCamera.enabled = false;
        }
    }

    public void RemoveAvatar()
    {
        avatar = null;
        RenderData.layers.Remove(currentLayer);
        _renderData.currentLayer = -1;
    }

    /// <summary>
    /// Gives the layer back and releases the texture, then increments AssetUpdate's counter, which
    /// unloads unused assets once it passes ten.
    /// </summary>
    void OnDestroy()
    {
        RenderData.layers.Remove(currentLayer);
        if (_renderTexture != null)
        {
            _renderTexture.Release();
        }
        ++SingletonBehaviour<AssetUpdate>.instance.UnloadCount;
    }
    void Render()
    {
        if (_renderCamera == null && _avatar != null)
        {
            // Height is viewHeight times the screen height, and width follows from aspectRatio.
            int height = (int)(Screen.height * viewHeight);
            int width = (int)(height * aspectRatio);

            // 新建摄影机，用于将人物图像投影到rendertexture中

            _renderCamera = new GameObject("RenderCamera", typeof(Camera)).GetComponent<Camera>();
            _renderCamera.clearFlags = CameraClearFlags.Color;
            _renderCamera.backgroundColor = Color.clear;
            _renderCamera.cullingMask = (int)Mathf.Pow(2, currentLayer);     // 设置cullingMask，只拍摄人物的layer
            _renderCamera.transform.parent = transform;
            _renderCamera.orthographic = this.orthographic;
            _renderCamera.orthographicSize = cameraSize;                   // 设置正交摄影机高度
            _renderCamera.nearClipPlane = orthographic ? -2f : 0.01f;     // 设置摄影机近点
            _renderCamera.farClipPlane = 20f;                  // 设置摄影机远点
            _renderCamera.fieldOfView = 45f;

            float wfactor = width * 1f / Screen.width;
            float hfactor = height * 1f / Screen.height;
            // The texture matches the screen unless the view is wider or taller than it; in that
            // case it is scaled up by that factor, with width checked first.
            float bigger = wfactor > 1f ? wfactor : hfactor > 1f ? hfactor : 1f;
            // 创建rendertexture,并将其设置为摄影机的输出对象
            _renderTexture = new RenderTexture((int)(Screen.width * bigger), (int)(Screen.height * bigger), 24);
            _renderCamera.targetTexture = _renderTexture;
            _renderTexture.name = "RenderTexture";

            // 激活uitexture，并将uitexture的主贴图设置为摄影机的输出对象

            _uiTexture.enabled = true;
            _uiTexture.mainTexture = _renderTexture;
            Vector2 factor = new Vector2(wfactor / bigger, hfactor / bigger);
            // Shows only the part of the texture that matches the view, centred horizontally and
            // starting at the bottom. Example on 1920x1080 with viewHeight 1 and aspectRatio 0.75:
            // width 810, wfactor 0.421875, hfactor 1 and bigger 1 give a 1920x1080 texture with
            // uvRect x 0.289, width 0.422 and height 1.
            _uiTexture.uvRect = new Rect((1f - factor.x) * 0.5f, 0f, factor.x, factor.y);
        }
    }
    /// <summary>
    /// Sizes the widget only from axes that still read 1. Example with viewHeight 1, aspectRatio
    /// 1.5, zoom 1 and lossy x 0.005: x becomes 1.5*2/0.005 = 600, then y becomes 600/1.5 = 400,
    /// and aspectRatio stays 1.5. If one axis is already set, the other is derived from it through
    /// aspectRatio. The flag is cleared, so later calls return at once.
    /// </summary>
    public void MakePixelPerfect()
    {
        if (!makePixelPerfect)
        {
            return;
        }
        Vector3 scale = transform.localScale;
        if (scale.x == 1f)
        {
            if (scale.y == 1f)
            {
                scale.x *= viewHeight * aspectRatio * zoom * 2f / transform.lossyScale.x;
            }
            else
            {
                scale.x = scale.y * aspectRatio;
            }
        }
        if (scale.y == 1f)
        {
            if (scale.x == 1f)
            {
                scale.y *= viewHeight * zoom * 2f / transform.lossyScale.y;
            }
            else
            {
                scale.y = scale.x / aspectRatio;
            }
        }
        if (scale.x != 1f && scale.y != 1f)
        {
            aspectRatio = scale.x / scale.y;
        }
        transform.localScale = scale;
        makePixelPerfect = false;
    }

    void Adaptation()
    {

    }

}
