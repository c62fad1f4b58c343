/*
 * Internal enum whose only member, _Last, has the value 0.
 */
using UnityEngine;

internal enum Lobby
{
	_Last
}
