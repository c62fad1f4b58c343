using UnityEngine;

/// <summary>
/// Base of the game's behaviours that register for events (SingletonBehaviour, the scene roots and
/// dialogs).
/// </summary>
public class EventBehaviour : MonoBehaviour
{
}
