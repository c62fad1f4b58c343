/// <summary>
/// A ResourceCell subtype with no members of its own.
/// </summary>
public class TransfigurationTypeCell : ResourceCell 
{

	
}
