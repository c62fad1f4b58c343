/*
 * SuiInfo keeps raw semicolon-separated strings and the arrays split from them. SuiModel, keyed by
 * byte, fills those arrays in OnInformationHanlder before handing each record to its base.
 */
using System;

public class SuiInfo
{
    
    public byte Suitid;                     // 美味程度
    public string m_Itemcodes;              // 合成物代码集合
    public string m_Effects;                // 合成物美味度集合
    public string m_Motions;                // 合成时的动作对应代码

    public int[] Itemcode;
    public string[] Effects;
    public string[] Motions;
}

public class SuiModel : CollectionSingleton<SuiModel, SuiInfo, byte>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    protected override bool OnInformationHanlder(SuiInfo information)
    {
        information.Effects = information.m_Effects.Split(';');

        // Each piece must parse as an int; an empty piece, such as one after a trailing semicolon,
        // throws FormatException.
        string[] itemtmp = information.m_Itemcodes.Split(';');
        information.Itemcode = new int[itemtmp.Length];
        for (int i = 0; i < itemtmp.Length; i++)
        {
            information.Itemcode[i] = int.Parse(itemtmp[i]);
        }

        information.Motions = information.m_Motions.Split(';');


        return base.OnInformationHanlder(information);
    }
}
