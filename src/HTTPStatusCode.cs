/// <summary>
/// HTTP status codes that the blog requests compare with.
/// </summary>
public enum HTTPStatusCode
{
    OK = 200,
}
