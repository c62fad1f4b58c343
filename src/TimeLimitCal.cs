/*
 * Countdown formatter that renders seconds as spaced minutes and seconds, so 125 becomes "0 2:0
 * 5".
 */
using UnityEngine;

public class TimeLimitCal : Calculagraph
{
	public override string GetSecondString(int second)
    {
		return string.Format("{0:D2}",second/60).Insert(1, " ")+":"+string.Format("{0:D2}",second%60).Insert(1, " ");				
	}
	protected override string GetEndTimeString ()
    {
		return "0 0:0 0";
	}
}
