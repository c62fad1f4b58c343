/*
 * Marker attribute with no data, placed on fields such as the facility settings that OnInit loads.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{
    public ReadOnlyAttribute()
    {
    }
}
