// Stand-in for the USpeak voice-chat plugin (MoPhoGames.USpeak.Core.BandMode): the sample rate voice is packed at.
namespace MoPhoGames.USpeak.Core
{
    public enum BandMode
    {
        Narrow
    }
}
