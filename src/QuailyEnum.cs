/// <summary>
/// Item quality as the quality sprite names number it.
/// </summary>
public enum QuailyEnum
{
	Quality_Common = 1,
}
