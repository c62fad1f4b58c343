/*
 * Declares an empty state manager whose behaviour comes entirely from StateManager.
 */
using UnityEngine;

public class NormalStateManager : StateManager<NormalStateManager>
{

}
