/*
 * Collection singleton of RingInfo rows. GetMaxLevel returns the row count minus one, so ten rows
 * give 9.
 */
using UnityEngine;

public class RingModel : CollectionSingleton<RingModel,RingInfo, int>
{
	protected override int indexerFieldID 
	{
        get
        {
            return 1;
        }		 
	}
	
	public int GetMaxLevel()
	{
		return Singleton<RingModel>.instance.count-1;
	}
}
