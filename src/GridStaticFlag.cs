/*
 * Declares no members, so it acts only through its presence on an object.
 */
using UnityEngine;

[AddComponentMenu("UI/Resource Grid/Static Grid")]
public class GridStaticFlag : MonoBehaviour
{
}
