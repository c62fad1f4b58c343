/*
 * Collection singleton of EnergyModel records (times, price, energy), with an indexer field ID of
 * 1.
 */
using UnityEngine;
using LitJson;

public class EnergyInfoManager : CollectionSingleton<EnergyInfoManager, EnergyInfoManager.EnergyModel, int>
{
	public class EnergyModel
	{
		public int times, price, energy;
	}
	protected override int indexerFieldID
	{
		get { return 1; }
	}
}
