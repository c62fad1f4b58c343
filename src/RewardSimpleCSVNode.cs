/// <summary>
/// Plain data row with an id, a reward key, and number_m/number_f and item_m/item_f values.
/// </summary>
public class RewardSimpleCSVNode
{
    public int id;
    public int rewardkey;
    public int number_m;
    public int number_f;
    public string item_m = string.Empty;
    public string item_f = string.Empty;
}
