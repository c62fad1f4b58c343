/*
 * On contact start, sends the other object SetErrorRange with this transform, true and ErrorRange;
 * on contact end, with false and a fixed 0.005 instead.
 */
using UnityEngine;

public class InterActiveCommunitySpecialCollider : MonoBehaviour 
{
    [SerializeField]
    private float ErrorRange = 0.05f;

	void OnCollisionEnter(Collision collision) 
    {
        collision.gameObject.SendMessage("SetErrorRange", new object[] { transform, true, ErrorRange }, SendMessageOptions.DontRequireReceiver);
	}

    void OnCollisionExit(Collision collision)
    {
        collision.gameObject.SendMessage("SetErrorRange", new object[] { transform, false, 0.005f }, SendMessageOptions.DontRequireReceiver);
    }

}
