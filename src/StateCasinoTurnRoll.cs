using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The spin of the wheel: StartOnce plays it for turnTime seconds, then tells turnCartoonOver.
/// </summary>
public class StateCasinoTurnRoll : MonoBehaviour
{
    public float turnTime = 3f;

    public event Action turnCartoonOver;

    public void StartOnce()
    {
        StartCoroutine(Turn());
    }

    IEnumerator Turn()
    {
        yield return new WaitForSeconds(turnTime);
        if (turnCartoonOver != null)
        {
            turnCartoonOver();
        }
    }
}
