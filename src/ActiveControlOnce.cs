/*
 * Active switches that take effect only once. Each active setter applies its change on the first
 * write and ignores every later write, while getters always report the live state. Inactive
 * setters negate their value and go through the matching active setter, so they use up that same
 * one-time flag.
 */
using UnityEngine;

[AddComponentMenu("System/Active Control Once")]
public class ActiveControlOnce : MonoBehaviour {
    #region [一次使用的标记]
    bool _activeSelfOnce = false;
    bool _activeInHierarchyOnce = false;
    bool _activeColliderOnce = false;

    bool _inactiveSelfOnce = false;
    bool _inactiveInHierarchyOnce = false;
    bool _inactiveColliderOnce = false;

    #endregion
    #region [Active 属性]
    public bool activeSelf {
        set {
            // The flag is set even when nothing changes: writing true to an already active object
            // locks activeSelf, so a later false is ignored.
            if (gameObject.activeSelf != value && !_activeSelfOnce) {
                gameObject.SetActive(value);
            }
            _activeSelfOnce = true;
        }
        get {
            return gameObject.activeSelf;
        }
    }

    public bool activeInHierarchy {
        set {
            if (gameObject.activeInHierarchy != value && !_activeInHierarchyOnce) {
                gameObject.SetActive(value);
            }
            _activeInHierarchyOnce = true;
        }
        get {
            return gameObject.activeInHierarchy;
        }
    }

    public bool activeCollider {
        set {
            // With no Collider the first write still locks the flag, and the getter keeps
            // returning false.
            if (null != GetComponent<Collider>() && GetComponent<Collider>().enabled != value && !_activeColliderOnce) {
                GetComponent<Collider>().enabled = value;
            }
            _activeColliderOnce = true;
        }
        get {
            return null != GetComponent<Collider>() && GetComponent<Collider>().enabled;
        }
    }
    #endregion

    #region [Inactive 属性]
    public bool inactiveSelf {
        set {
            activeSelf = !value;
        }
        get {
            return !activeSelf;
        }
    }
    public bool inactiveInHierarchy {
        set {
            activeInHierarchy = !value;
        }
        get {
            return !activeInHierarchy;
        }
    }

    public bool inactiveCollider {
        set {
            activeCollider = !value;
        }
        get {
            return !activeCollider;
        }
    }
    #endregion
}
