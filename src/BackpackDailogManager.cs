using UnityEngine;

/// <summary>
/// Empty subclass; it inherits whatever StateManager provides for this type.
/// </summary>
public class BackpackDailogManager : StateManager<BackpackDailogManager>
{
}
