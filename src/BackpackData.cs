/// <summary>
/// Declares no members, so an instance carries no state.
/// </summary>
public class BackpackData {
}
