/*
 * A singleton with only a public empty constructor and no other members.
 */
using UnityEngine;

public class AdTrackingManager : Singleton<AdTrackingManager>
{
	public AdTrackingManager(){}
}
