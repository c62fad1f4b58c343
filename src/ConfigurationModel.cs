/*
 * Holds fragment-compose table rows of integer fields in a singleton collection that the compose
 * code indexes by product ID.
 */
using UnityEngine;


public class FragmentComposeInfo
{
    public int productID;
    public int starID;
    public int startNum;
    public int sell;
    public int weight;
    public int news;
    
}

public class FragmentComposeModle : CollectionSingleton<FragmentComposeModle, FragmentComposeInfo, int>
{

	protected override int indexerFieldID
    {
        get { return 1; }
    } 
}
