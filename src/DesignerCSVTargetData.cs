/// <summary>
/// Designer step table values: the arrow of a note (the table writes 8, 2, 4, 6 as on a keypad).
/// A note equals the index of its key in DanceKeyboard.keys (up, left, down, right).
/// </summary>
public class DesignerCSVTargetData
{
    public enum Note
    {
        UP = 0,
        LEFT = 1,
        DOWN = 2,
        RIGHT = 3,
    }
}
