/// <summary>
/// Uses the template's behaviour unchanged, with keys shown as stored.
/// </summary>
class DanceNotesNormal : DanceNotesTemplate
{


    public DanceNotesNormal()
    {

    }
}
