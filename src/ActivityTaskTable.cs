/*
 * Singleton table of activity task rows, looked up by task ID from ActivityData,
 * ActivityInformation and ActivityControl.
 */
using UnityEngine;

public class ActivityTaskTable : CollectionSingleton<ActivityTaskTable, ActivityTaskInformation, int>
{
    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
