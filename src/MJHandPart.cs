/*
 * Hand parts numbered 0 to 6, with _Last equal to 7, their count.
 */
using UnityEngine;

public enum MJHandPart
{
	MainHand,
	Finger1,
	Finger2,
	Finger3,
	Finger4,
	Finger5,
	Bracelet,
	_Last
}
