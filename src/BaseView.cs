/*
 * Base MonoBehaviour for views, giving subclasses a cached Transform and a helper that shows or
 * hides a GameObject while keeping PopupMask in step.
 */
using UnityEngine;

public class BaseView : MonoBehaviour {
    private Transform m_TransCache;

    /// <summary>
    /// 获取该预设体Transform的缓存
    /// </summary>
    protected Transform TransCache {
        get {
            // Reads transform once, then returns the stored reference.
            if (m_TransCache == null) {
                m_TransCache = transform;
            }
            return m_TransCache;
        }
    }

    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// A null obj does nothing; the layer changes only when activating with a non-empty layer.
    /// Activation adds the transform to PopupMask and deactivation removes it, both before
    /// SetActive.
    /// </summary>
    protected void SetGameObjectActive(GameObject obj, bool isActive, string layer = "") {
        if (obj != null && isActive && !string.IsNullOrEmpty(layer)) {
            CommonUtil.ChangeLayer(obj.transform, layer);
        }
        if (obj != null) {
            if (isActive) {
                PopupMask.instance.Add(obj.transform, string.Empty);
            } else {
                PopupMask.instance.Remove(obj.transform);
            }
            obj.SetActive(isActive);
        }
    }
}
