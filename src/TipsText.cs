using System.Collections.Generic;

/// <summary>
/// The loading tips table (Loading_tips), read like the other config tables: record count, column
/// count, one type byte per column, then the rows, each an id and a tip.
/// </summary>
public class TipsText
{
    public class Tip
    {
        public int id;
        public string text;
    }

    public List<Tip> tips = new List<Tip>();

    public void importCSVStreamReader(byte[] stream)
    {
        tips.Clear();
        int position = 0;
        int recordCount = BytesReader.ReadInt32(stream, ref position);
        int titleCount = BytesReader.ReadInt32(stream, ref position);
        byte[] titles = new byte[titleCount];
        for (int i = 0; i < titleCount; i++)
        {
            titles[i] = BytesReader.ReadUInt8(stream, ref position);
        }
        for (int i = 0; i < recordCount; i++)
        {
            Tip tip = new Tip();
            BytesReader.readFields(tip, stream, ref position, titles, titleCount);
            tips.Add(tip);
        }
    }
}
