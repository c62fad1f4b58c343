/*
 * Boolean switches over the host GameObject's active flag and its Collider's enabled flag. Each
 * inactive property just negates its active twin, so reads and writes go through the same checks,
 * and setters skip the Unity call when the state already matches.
 */
using UnityEngine;

/// <summary>
/// Active control.利用activeSelf比较neat
/// </summary>
[AddComponentMenu("System/Active Control")]
public class ActiveControl : MonoBehaviour
{
    #region [Active 属性]
    public bool activeSelf
    {
        set
        {
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
        get
        {
            return gameObject.activeSelf;
        }
    }

    /// <summary>
    /// The setter calls SetActive, which changes only the object's own flag. Under an inactive
    /// parent, setting true leaves this value false, and each later write of true calls SetActive
    /// again.
    /// </summary>
    public bool activeInHierarchy
    {
        set
        {
            if (gameObject.activeInHierarchy != value)
            {
                gameObject.SetActive(value);
            }
        }
        get
        {
            return gameObject.activeInHierarchy;
        }
    }

    public bool activeCollider
    {
        set
        {
            // Without a Collider the setter does nothing and the getter reads false, so
            // inactiveCollider then reads true.
            if (null != GetComponent<Collider>() && GetComponent<Collider>().enabled != value)
            {
                GetComponent<Collider>().enabled = value;
            }
        }
        get
        {
            return null != GetComponent<Collider>() && GetComponent<Collider>().enabled;
        }
    }
    #endregion

    #region [Inactive 属性]
    public bool inactiveSelf
    {
        set
        {
            activeSelf = !value;
        }
        get
        {
            return !activeSelf;
        }
    }
    public bool inactiveInHierarchy
    {
        set
        {
            activeInHierarchy = !value;
        }
        get
        {
            return !activeInHierarchy;
        }
    }

    public bool inactiveCollider
    {
        set
        {
            activeCollider = !value;
        }
        get
        {
            return !activeCollider;
        }
    }
    #endregion
}
