using UnityEngine;

/// <summary>
/// Marks an object of the client that SearchClientBehaviour lists.
/// </summary>
public class ClientBehaviour : MonoBehaviour
{
}
