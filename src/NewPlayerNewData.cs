/*
 * Holds the tables used while a new character is made: random-name patterns, per-gender part lists
 * for hair, coat, pants and shoes, and the avatar items picked for each item small type. InitData
 * must run before the name or suit getters, because it builds the pattern arrays and part
 * dictionaries from GlobalManager strings and then invokes its callback. A random name takes one
 * of twelve four-field patterns and fills each field from a random RandomNameModel row. Suits are
 * read column-wise: index i of every part array together forms suit i.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
public class NewPlayerNewData : BaseData
{
    int[][] randomMaleNameIndex;
    int[][] randomFemaleNameIndex;


    /// <summary>
    /// For each part, the item codes of every suit. The same position across the four arrays forms
    /// one suit.
    /// </summary>
    Dictionary<PlayerPart, int[]> m_DicCreateMaleParts;
    Dictionary<PlayerPart, int[]> m_DicCreateFemaleParts;

    /// <summary>
    /// Keyed by item small type, so only one item per type is kept.
    /// </summary>
    Dictionary<byte, ItemInformationManager.ItemInformation> m_AvatarsSelected = new Dictionary<byte, ItemInformationManager.ItemInformation>();


    /// <summary>
    /// Cursor for GetRandomSuit, shared by both genders.
    /// </summary>
    int suitIndex;

    /// <summary>
    /// Set from the first argument of OnCreateView.
    /// </summary>
    public bool M_RoleCreated;

    public NewPlayerNewData()
    {

    }

    public void InitData(Action onInitFinish = null)
    {
        // Each row lists four field codes read by GetNameByIndex: 1 is prefix, 2 is symbol, 3 is
        // male name and 4 is female name. The male rows are the twelve orderings of 1, 2, 2, 3,
        // and the female rows use 4 in place of 3.
        randomMaleNameIndex = new int[12][];
        randomFemaleNameIndex = new int[12][];
        randomMaleNameIndex[0] = new int[] { 1, 2, 3, 2 };
        randomMaleNameIndex[1] = new int[] { 1, 2, 2, 3 };
        randomMaleNameIndex[2] = new int[] { 1, 3, 2, 2 };
        randomMaleNameIndex[3] = new int[] { 2, 1, 2, 3 };
        randomMaleNameIndex[4] = new int[] { 2, 1, 3, 2 };
        randomMaleNameIndex[5] = new int[] { 2, 3, 1, 2 };
        randomMaleNameIndex[6] = new int[] { 2, 3, 2, 1 };
        randomMaleNameIndex[7] = new int[] { 2, 2, 1, 3 };
        randomMaleNameIndex[8] = new int[] { 2, 2, 3, 1 };
        randomMaleNameIndex[9] = new int[] { 3, 1, 2, 2 };
        randomMaleNameIndex[10] = new int[] { 3, 2, 1, 2 };
        randomMaleNameIndex[11] = new int[] { 3, 2, 2, 1 };


        randomFemaleNameIndex[0] = new int[] { 1, 2, 4, 2 };
        randomFemaleNameIndex[1] = new int[] { 1, 2, 2, 4 };
        randomFemaleNameIndex[2] = new int[] { 1, 4, 2, 2 };
        randomFemaleNameIndex[3] = new int[] { 2, 1, 2, 4 };
        randomFemaleNameIndex[4] = new int[] { 2, 1, 4, 2 };
        randomFemaleNameIndex[5] = new int[] { 2, 4, 1, 2 };
        randomFemaleNameIndex[6] = new int[] { 2, 4, 2, 1 };
        randomFemaleNameIndex[7] = new int[] { 2, 2, 1, 4 };
        randomFemaleNameIndex[8] = new int[] { 2, 2, 4, 1 };
        randomFemaleNameIndex[9] = new int[] { 4, 1, 2, 2 };
        randomFemaleNameIndex[10] = new int[] { 4, 2, 1, 2 };
        randomFemaleNameIndex[11] = new int[] { 4, 2, 2, 1 };

        // New dictionaries are made on each call, so running InitData again replaces the earlier
        // tables instead of failing on duplicate keys.
        m_DicCreateMaleParts = new Dictionary<PlayerPart, int[]>();
        m_DicCreateMaleParts.Add(PlayerPart.Hair, ConvertCreatPlayerPartInfo(Singleton<GlobalManager>.instance.CreatePlayerMaleHair));
        m_DicCreateMaleParts.Add(PlayerPart.Coat, ConvertCreatPlayerPartInfo(Singleton<GlobalManager>.instance.CreatePlayerMaleCoat));
        m_DicCreateMaleParts.Add(PlayerPart.Pants, ConvertCreatPlayerPartInfo(Singleton<GlobalManager>.instance.CreatePlayerMalePant));
        m_DicCreateMaleParts.Add(PlayerPart.Shoes, ConvertCreatPlayerPartInfo(Singleton<GlobalManager>.instance.CreatePlayerMaleShoes));

        m_DicCreateFemaleParts = new Dictionary<PlayerPart, int[]>();
        m_DicCreateFemaleParts.Add(PlayerPart.Hair, ConvertCreatPlayerPartInfo(Singleton<GlobalManager>.instance.CreatePlayerFemaleHair));
        m_DicCreateFemaleParts.Add(PlayerPart.Coat, ConvertCreatPlayerPartInfo(Singleton<GlobalManager>.instance.CreatePlayerFemaleCoat));
        m_DicCreateFemaleParts.Add(PlayerPart.Pants, ConvertCreatPlayerPartInfo(Singleton<GlobalManager>.instance.CreatePlayerFemalePant));
        m_DicCreateFemaleParts.Add(PlayerPart.Shoes, ConvertCreatPlayerPartInfo(Singleton<GlobalManager>.instance.CreatePlayerFemaleShoes));

        // The callback runs synchronously, before InitData returns.
        if (onInitFinish != null)
            onInitFinish();
    }

    public void Reset()
    {
    }

    public string GetRandomName(Gender gender)
    {
        int[][] arr = gender == Gender.Male ? randomMaleNameIndex : randomFemaleNameIndex;

        int count = Singleton<RandomNameModel>.instance.count;

        // Range on ints excludes its upper bound, so patternIndex is 0 to 11 and each row below is
        // 1 to count.
        int patternIndex = UnityEngine.Random.Range(0, arr.Length);
        // Each field draws its own row from RandomNameModel (keyed 1 to count, in table order), so
        // one name mixes up to four rows.
        int firstRow = UnityEngine.Random.Range(1, count + 1);
        int secondRow = UnityEngine.Random.Range(1, count + 1);
        int thirdRow = UnityEngine.Random.Range(1, count + 1);
        int fourthRow = UnityEngine.Random.Range(1, count + 1);
        string firstField = GetNameByIndex(firstRow, arr[patternIndex][0]);
        string secondField = GetNameByIndex(secondRow, arr[patternIndex][1]);
        string thirdField = GetNameByIndex(thirdRow, arr[patternIndex][2]);
        string fourthField = GetNameByIndex(fourthRow, arr[patternIndex][3]);
        // For example, pattern {1, 2, 3, 2} gives prefix + symbol + male name + symbol, with each
        // part taken from its own random row.
        string name = firstField + secondField + thirdField + fourthField;
        // Every '0' character is removed, from any field.
        return name.Replace("0", string.Empty);
    }

    /// <summary>
    /// Any gender other than Female reads the male table. A part other than the four loaded throws
    /// KeyNotFoundException.
    /// </summary>
    public int[] GetCreatPlayerAvatars(Gender gender, PlayerPart playerPart)
    {
        if (gender == Gender.Female)
            return m_DicCreateFemaleParts[playerPart];
        else
            return m_DicCreateMaleParts[playerPart];
    }

    public List<int> GetRandomSuit(Gender gender)
    {
        Dictionary<PlayerPart, int[]> suits = gender == Gender.Female ? m_DicCreateFemaleParts : m_DicCreateMaleParts;

        // Wraps on the length of the hair array, so the other three arrays must be at least as
        // long.
        if (suitIndex >= suits[PlayerPart.Hair].Length)
        {
            suitIndex = 0;
        }

        // The order is hair, coat, shoes, pants. Unlike GetSuit, zero codes are kept here.
        List<int> suit = new List<int>();
        suit.Add(suits[PlayerPart.Hair][suitIndex]);
        suit.Add(suits[PlayerPart.Coat][suitIndex]);
        suit.Add(suits[PlayerPart.Shoes][suitIndex]);
        suit.Add(suits[PlayerPart.Pants][suitIndex]);

        suitIndex++;

        return suit;
    }

    public List<int> GetSuit(Gender gender, int index)
    {
        Dictionary<PlayerPart, int[]> suits = gender == Gender.Female ? m_DicCreateFemaleParts : m_DicCreateMaleParts;

        List<int> suit = new List<int>();

        // An index past the end of the hair array gives an empty list instead of throwing.
        if (index >= suits[PlayerPart.Hair].Length)
        {
            return suit;
        }

        // A zero code means no item for that part and is left out, so a suit can hold fewer than
        // four codes.
        if (suits[PlayerPart.Hair][index] != 0)
            suit.Add(suits[PlayerPart.Hair][index]);
        if(suits[PlayerPart.Coat][index] != 0)
            suit.Add(suits[PlayerPart.Coat][index]);
        if(suits[PlayerPart.Shoes][index]!=0)
            suit.Add(suits[PlayerPart.Shoes][index]);
        if(suits[PlayerPart.Pants][index]!=0)
            suit.Add(suits[PlayerPart.Pants][index]);

        return suit;
    }

    public void AddAvatarSelected(int itemCode)
    {
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];

        // A later item with the same small type replaces the earlier one.
        m_AvatarsSelected[item.smallType] = item;
    }

    public List<int> GetItemsSelected()
    {
        List<int> itemsSelected = new List<int>();

        // The keys are copied before the loop. The result follows the dictionary's enumeration
        // order, which lines up with GetItemNamesSelected as long as nothing is added in between.
        List<byte> types = new List<byte>(m_AvatarsSelected.Keys);

        foreach (byte p in types)
        {
            itemsSelected.Add(m_AvatarsSelected[p].itemCode);
        }

        return itemsSelected;
    }

    public List<string> GetItemNamesSelected()
    {
        List<string> itemNamesSelected = new List<string>();
        List<byte> types = new List<byte>(m_AvatarsSelected.Keys);

        foreach (byte p in types)
        {
            itemNamesSelected.Add(m_AvatarsSelected[p].itemName);
        }

        return itemNamesSelected;
    }

    /// <summary>
    /// Each ';'-separated entry keeps only the text before its first '|' and parses it: "5|a;7"
    /// gives [5, 7]. An empty string yields one empty entry, and int.Parse then throws.
    /// </summary>
    int[] ConvertCreatPlayerPartInfo(string info)
    {
        string[] infos = info.Split(';');
        int[] result = new int[infos.Length];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = int.Parse(infos[i].Split('|')[0]);
        }
        return result;
    }

    string GetNameByIndex(int infoIndex, int dataIndex)
    {
        // A missing row, or a code outside 1 to 4, returns an empty string, so that field is
        // simply left out of the name.
        if (Singleton<RandomNameModel>.instance.ContainsKey(infoIndex))
        {
            switch (dataIndex)
            {
                case 1:
                    return Singleton<RandomNameModel>.instance[infoIndex].preFix;
                case 2:
                    return Singleton<RandomNameModel>.instance[infoIndex].symbol;
                case 3:
                    return Singleton<RandomNameModel>.instance[infoIndex].maleName;
                case 4:
                    return Singleton<RandomNameModel>.instance[infoIndex].femaleName;
                default:
                    break;
            }
        }
        return string.Empty;
    }
}
