/*
 * Maps mahjong tile codes to texture UV positions and display names. A code's string form is read
 * in two ways: its first character plus one gives the PaiType value, and the whole number modulo
 * 10 gives the rank 1–9. GetUV looks the rank up in one of three nine-entry tables, one per suit.
 * The name helpers first convert a byte through the shared mahjong data helpers into that string
 * form.
 */
using UnityEngine;

public class MJMode
{
    /// <summary>
    /// Nine UVs per suit table, all on the same v row; rank 1 is index 0.
    /// </summary>
    static Vector2[] Vec_Wang = {
                                new Vector2(0.002f, 0.822046f),
                                new Vector2(0.105418f,0.822046f),
                                new Vector2(0.213233f,0.822046f),
                                new Vector2(0.322f,0.822046f),
                                new Vector2(0.431f,0.822046f),
                                new Vector2(0.542f,0.822046f),
                                new Vector2(0.654295f,0.822046f),
                                new Vector2(0.758159f,0.822046f),
                                new Vector2(0.865353f,0.822046f)
                            };

    static Vector2[] Vec_Tong = {
                                new Vector2(0.002f, 0.655908f),
                                new Vector2(0.105f, 0.655908f),
                                new Vector2(0.213233f,0.655908f),
                                new Vector2(0.322f,0.655908f),
                                new Vector2(0.431f,0.655908f),
                                new Vector2(0.542f,0.655908f),
                                new Vector2(0.654295f, 0.655908f),
                                new Vector2(0.758159f,0.655908f),
                                new Vector2(0.865353f, 0.655908f),
                                
                            };

    static Vector2[] Vec_Tiao= {
                                new Vector2(0.002f, 0.9915f),
                                new Vector2(0.105f, 0.9915f),
                                new Vector2(0.213233f,0.9915f),
                                new Vector2(0.327179f,0.9915f),
                                new Vector2(0.434981f,0.9915f),
                                new Vector2(0.542f, 0.9915f),
                                new Vector2(0.654295f,0.9915f),
                                new Vector2(0.758159f, 0.9915f),
                                new Vector2(0.865353f,0.9915f),
                            };


    /// <summary>
    /// Twenty-seven codes in three blocks of nine, with the tens digit 0, 1 or 2 and the rank in
    /// the units digit.
    /// </summary>
    public static int[] mjServerCard={
                                1,2,3,4,5,6,7,8,9,
                                11,12,13,14,15,16,17,18,19,
                                21,22,23,24,25,26,27,28,29
                             };

    public static Vector2 GetUV(PaiType type, int val)
    {
        // 25 becomes rank 5, which reads index 4. Any PaiType other than the three suits returns
        // Vector2.zero.
        val = val % 10;
        if(type == PaiType.Wang)
        {
            return Vec_Wang[val-1];
        }
        else if(type == PaiType.Tong)
        {
            return Vec_Tong[val-1];
        }
        else if(type == PaiType.Tiao)
        {
            return Vec_Tiao[val-1];
        }
        return Vector2.zero;
    }

    public static void GetServerToClientPaiTypeAndVal(string num, out PaiType type, out int val)
    {

        // For "23", the first character '2' gives PaiType value 3 and val is 23. val keeps the
        // whole code, so callers take % 10 for the rank, as GetUV does.
        int typeIndex = int.Parse(num[0].ToString());
        type = (PaiType)(typeIndex + 1);
        val = int.Parse(num);
        Debug.Log("VAL:" + int.Parse(num));
    }

    public static void MjActionBitOperate(int num, bool[] actions)
    {
        // Reads the first seven decimal digits of num as flags, '1' meaning true; 1010001 gives
        // true,false,true,false,false,false,true. num needs at least seven digits and actions at
        // least seven slots, or indexing throws.
        string tmp = num.ToString();
         for(int i = 0; i < 7; i++)
            actions[i] = tmp[i].ToString() == "1";
    }

    public static string CheckMJName(byte card)
    {
        // The tile text is the rank followed by the suit character; unknown suits give an empty
        // string.
        string temp = DataShortcut.M_MahjongData.FromServerPaiToClient(card);
        int type_tmp = int.Parse(temp[0].ToString());
        var type = (PaiType)(type_tmp + 1 );

        var val = int.Parse(temp);

        string SameName = string.Empty;
        switch(type)
        {
            case PaiType.Wang:
                 SameName = (val%10) + "萬";
                break;
            case PaiType.Tong:
                SameName = (val % 10) + "筒";
                 break;
            case PaiType.Tiao:
                SameName = (val%10) + "条";
                break;
            default:
                SameName = string.Empty;
                break;
        }

        return SameName;
    }

    public static string CheckMJNameX(byte card)
    {
        // Unlike CheckMJName, the byte is first converted from client to server form and then
        // named the same way.
        card = DataShortcut.M_MahjongData.FromClientToServer(card);

        string temp = DataShortcut.M_MahjongData.FromServerPaiToClient(card);
        
        int type_tmp = int.Parse(temp[0].ToString());

        var type = (PaiType)(type_tmp + 1);

        var val = int.Parse(temp);

        string SameName = string.Empty;
        switch (type)
        {
            case PaiType.Wang:
                SameName = (val % 10) + "萬";
                break;
            case PaiType.Tong:
                SameName = (val % 10) + "筒";
                break;
            case PaiType.Tiao:
                SameName = (val % 10) + "条";
                break;
            default:
                SameName = string.Empty;
                break;
        }

        return SameName;
    }
}
