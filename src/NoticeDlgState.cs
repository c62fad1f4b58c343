/// <summary>
/// Notice dialog states numbered 0 to 2; STATE_OK_ONLY is 0, and so the default.
/// </summary>
public enum NoticeDlgState
{
	STATE_OK_ONLY,
	STATE_CHOOSE,
	STATE_NO_BTN
}
