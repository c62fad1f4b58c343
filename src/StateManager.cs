using UnityEngine;

/// <summary>
/// A singleton that belongs to a scene: state is the scene's root object, which StateLobby sets.
/// </summary>
public class StateManager<T> : Singleton<T>, IStateManager where T : new()
{
    public GameObject state { get; set; }
}
