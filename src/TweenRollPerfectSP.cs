using UnityEngine;

/// <summary>
/// The perfect/bingo counter of a grade effect: shows the grade's sprite and rolls its number from
/// "from" to "to" over duration seconds.
/// </summary>
public class TweenRollPerfectSP : MonoBehaviour
{
    public int grade;
    public int from;
    public int to;
    public float duration = 1f;
}
