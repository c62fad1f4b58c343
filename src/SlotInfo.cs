/*
 * A singleton type with no members of its own.
 */
using UnityEngine;

public class SlotInfo : Singleton<SlotInfo>
{
}
