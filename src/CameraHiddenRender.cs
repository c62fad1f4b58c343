/*
 * Hides the avatar of an object whose collider's own GameObject carries a RoleActionBase when it
 * enters this trigger, and shows it again when it exits.
 */
using System.Security.Cryptography;
using UnityEngine;

public class CameraHiddenRender : MonoBehaviour
{
    private void OnTriggerEnter(Collider collision)
    {
        RoleActionBase raBase = collision.gameObject.GetComponent<RoleActionBase>();
        if (raBase != null)
        {
            raBase.SetAvatarVisible(false);
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        RoleActionBase raBase = collision.gameObject.GetComponent<RoleActionBase>();
        if (raBase != null)
        {
            raBase.SetAvatarVisible(true);
        }
    }
}
