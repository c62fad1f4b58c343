/// <summary>
/// Decodes config tables in place. The project holds no decoder for their hidden form, so decode leaves the bytes as they are: the tables are read as given.
/// </summary>
public class ConfigFileDecoder
{
	public static void decode(byte[] bytes)
	{
	}
}
