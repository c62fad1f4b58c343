/// <summary>
/// Holds one address string, set by SetInfo and read through M_Address.
/// </summary>
public class FriendsBlogAddressInfo {
    private string m_Address;

    public void SetInfo(string address) {
        this.m_Address = address;
    }

    public string M_Address { get { return this.m_Address; } }
}
