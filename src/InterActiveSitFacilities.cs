/*
 * Facility subtype whose initialisation is exactly the base one.
 */
using UnityEngine;


public class InterActiveSitFacilities : InterActiveFacilitiesInterface
{
    protected override void OnInit()
    {
        base.OnInit();
    }
}
