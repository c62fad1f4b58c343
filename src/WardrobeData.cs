/// <summary>
/// Owns the player's single WardrobeCollection and forwards calls to it. Reset empties the rows but
/// keeps the same collection object, so views bound to it stay valid. Unlock costs come from a
/// semicolon-separated global string.
/// </summary>
public class WardrobeData : BaseData 
{
    /// <summary>
    /// 衣柜
    /// </summary>
	private WardrobeCollection myWardrobeCollection = new WardrobeCollection();

    public WardrobeData ()
    {
    }

	public string GetUnlockCost(int index)
	{
		// Indexed by slot: "100;200;300" gives "200" for index 1. An index past the list throws.
		string[] costs = Singleton<GlobalManager>.instance.M_WardrobeUnlockCost.Split(';');
		return costs[index];
	}

    public WardrobeCollection GetMyWardrobeCollection ()
    {
        return myWardrobeCollection;
    }

    public void AddMyWardrobeInfo (string name,bool isused, bool isunlock, bool enableunlock)
    {
        myWardrobeCollection.AddInformation(name, isused, isunlock, enableunlock);
    }

    public void AcceptMyWardrobeChange ()
    {
        myWardrobeCollection.AcceptChanges ();
    }

    public void Reset ()
    {
		myWardrobeCollection.Clear ();
    }

	public string GetUsingWardrobeName()
	{
		return myWardrobeCollection.GetUsingWardrobeName();
	}
}
