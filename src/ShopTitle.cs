/// <summary>
/// One shop tab (a row of the shop theme table): its id, the name shown (a sprite or text name) and
/// whether it is marked new (1).
/// </summary>
public class ShopTitle
{
    public int id;
    public string name;
    public byte isNew;
}
