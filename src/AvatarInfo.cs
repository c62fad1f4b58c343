/*
 * Tracks one avatar's look: a dictionary of equipped items with their quality and effect codes,
 * five default parts, and per-slot arrays of what is currently drawn. Changes to the equipped set
 * go through Equip, UnEquipItem or ClearItemList and then Refresh, which rebuilds the slot arrays
 * from nothing: defaults first, then each equipped item clears the slots it covers and writes its
 * own. Slot indexes come from an item's smallType % 100, with item data, part lists and suits read
 * from ItemInformationManager, AvatarUtil and SuiModel. Hide flags set through RestPart survive
 * every Refresh and stop a type from being drawn. Refresh ends by looking for a suit whose items
 * are all equipped.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds one equipped item's code, quality and effect item code; the copy constructor lets
/// AvatarInfo clone entries and hand out copies without sharing instances.
/// </summary>
public class ItemProperty
{
    public int m_Itemcode;
    public int m_Quality;
    public int m_EffectItemcode;

    public ItemProperty(int itemcode, int quality, int effectItemcode)
    {
        m_Itemcode = itemcode;
        m_Quality = quality;
        m_EffectItemcode = effectItemcode;
    }

    public ItemProperty( ItemProperty itemProperty )
    {
        m_Itemcode = itemProperty.m_Itemcode;
        m_Quality = itemProperty.m_Quality;
        m_EffectItemcode = itemProperty.m_EffectItemcode;
    }
}

public class AvatarInfo
{
    private int m_UserIndex = 0;
    private int m_GSCode = 0;
    private string m_Name;
    private string m_ExtraName;

    private byte m_CurSuitId = 0;

    private Gender m_Gender = Gender.Male;

    /// <summary>
    /// Item codes for hair, face, coat, pants and shoes in that order; EquipDefaultParts draws them
    /// before any equipped item, so they show wherever no item covers the slot.
    /// </summary>
    private int[] m_DefaultParts = new int[5];

    //!0 hair, 1 face, 2 coat, 3 pants, 4 shoes, 5 waist
    //!6 wing, 7 bracelet, 8 amulet, 9 NockLace
    //!10 Chaplet, 11 WristGuard, 12 Medallion, 13 Gemstone
    //!14 Mount, 15 armor, 16 Epaulet 17 header
    //!18 full dress, 19 pendent,[20 host,21 back,(22 changeAll)  new]
    //!23 left hand, 24 right hand, 25 left foot, 26 right foot
    //!27 attachment, 28 bagde,  29 pet
    private int[] m_CurParts = new int[30];
    /// <summary>
    /// Per slot, the effect item code passed with the item drawn there; ResetParts sets it back to
    /// 0.
    /// </summary>
    private int[] m_EffectParts = new int[30];
    /// <summary>
    /// Per slot, the effect name from ItemInformationManager.Eft, kept only when the item has no
    /// effect item code and no built-in effect; empty otherwise.
    /// </summary>
    private string[] m_EftPartsName = new string[30];

    /// <summary>
    /// Equipped items keyed by item code. Refresh rebuilds the slot arrays from this set, not from
    /// their earlier contents.
    /// </summary>
    private Dictionary<int, ItemProperty> m_ItemcodeList = new Dictionary<int, ItemProperty>();

    /// <summary>
    /// Hide flag per slot type, set by RestPart and cleared by ShowPart. ResetParts leaves it
    /// alone, so a hidden type stays hidden across every Refresh.
    /// </summary>
    private bool[] m_HideState = new bool[30];

    public AvatarInfo()
    {

    }

    /// <summary>
    /// Copies every array and clones each ItemProperty, so edits to the copy don't reach the
    /// source's item set. Hide state must be copied before the final Refresh because SetItem
    /// consults it; that Refresh also recomputes the suit id, which is not copied.
    /// </summary>
    public AvatarInfo( AvatarInfo aInfo )
    {
        m_UserIndex = aInfo.m_UserIndex;
        m_GSCode = aInfo.m_GSCode;
        m_Name = aInfo.m_Name;
        m_ExtraName = aInfo.m_ExtraName;
        m_Gender = aInfo.m_Gender;
        Array.Copy( aInfo.m_DefaultParts, m_DefaultParts, aInfo.m_DefaultParts.Length );
        Array.Copy( aInfo.m_CurParts, m_CurParts, aInfo.m_CurParts.Length );
        Array.Copy( aInfo.m_EffectParts, m_EffectParts, aInfo.m_EffectParts.Length );
        Array.Copy( aInfo.m_HideState, m_HideState, aInfo.m_HideState.Length );
        Array.Copy( aInfo.m_EftPartsName, m_EftPartsName, aInfo.m_EftPartsName.Length );

        this.m_ItemcodeList.Clear();
        foreach (KeyValuePair<int, ItemProperty> pair in aInfo.m_ItemcodeList)
        {
            m_ItemcodeList.Add( pair.Key, new ItemProperty( pair.Value ) );
        }
        this.VIPLevel = aInfo.VIPLevel;
        this.Membership = aInfo.Membership;
        this.Refresh();
    }

    /// <summary>
    /// Returns the first equipped item, in dictionary order, whose smallType % 100 equals type; for
    /// type 6 and an equipped item of smallType 106 it returns that item's code. Returns 0 when
    /// none matches.
    /// </summary>
    public int GetOldItemcode( int type )
    {
        foreach (int itemcode in m_ItemcodeList.Keys)
        {
            int currentItemcode = itemcode;
            int smallType = ItemInformationManager.instance[currentItemcode].smallType % 100;
            if (type == smallType)
            {
                return currentItemcode;
            }
        }
        return 0;
    }

    public List<int> GetDefaultParts()
    {
        return new List<int>( m_DefaultParts );
    }

    public List<int> GetEquipItems()
    {
        return new List<int>( this.m_ItemcodeList.Keys );
    }

    /// <summary>
    /// Clones each entry, so a caller may change the returned properties without touching this
    /// avatar.
    /// </summary>
    public Dictionary<int, ItemProperty> GetEquipItemsDic()
    {
        Dictionary<int, ItemProperty> dic = new Dictionary<int, ItemProperty>();
        foreach (KeyValuePair<int, ItemProperty> pair in m_ItemcodeList)
        {
            dic.Add( pair.Key, new ItemProperty( pair.Value ) );
        }
        return dic;
    }

    /// <summary>
    /// Returns the stored instance, not a copy, or null when the code isn't equipped.
    /// </summary>
    public ItemProperty GetEuipItemProperty( int itemCode )
    {
        return IsEquip( itemCode ) ? m_ItemcodeList[itemCode] : null;
    }

    public bool IsEquip( int itemcode )
    {
        return m_ItemcodeList.ContainsKey( itemcode );
    }

    /// <summary>
    /// Besides answering, this clears slot 20 when the value there belongs to an item whose
    /// smallType % 100 isn't 20, so such a value is dropped until the next Refresh writes the slot
    /// again.
    /// </summary>
    public bool HasHost()
    {
        int itemCode = m_CurParts[20];
        if (itemCode != 0)
        {
            int curType = ItemInformationManager.instance[itemCode].smallType % 100;
            if (curType != 20)
            {
                m_CurParts[20] = 0;
            }
        }
        return m_CurParts[20] != 0;
    }

    /// <summary>
    /// Same check as HasHost, for slot 6: a value whose item type isn't 6 is cleared before the
    /// test.
    /// </summary>
    public bool HasWing()
    {
        int itemCode = m_CurParts[6];
        if (itemCode != 0)
        {
            int curType = ItemInformationManager.instance[itemCode].smallType % 100;
            if (curType != 6)
            {
                m_CurParts[6] = 0;
            }
        }
        return m_CurParts[6] != 0;
    }

    public bool HasItem()
    {
        return m_CurParts[19] != 0;
    }

    public bool HasBack()
    {
        return m_CurParts[21] != 0;
    }

    public bool HasChangeAll()
    {
        return m_CurParts[22] != 0;
    }

    /// <summary>
    /// Returns -1 rather than 0 when slot 20 is empty.
    /// </summary>
    public int GetHostItemCode()
    {
        int temp = m_CurParts[20];
        return temp == 0 ? -1 : temp;
    }

    /// <summary>
    /// Reads the same slot 20 as GetHostItemCode and likewise yields -1 when it is empty.
    /// </summary>
    public int GetCuColorisCode()
    {
        int temp = m_CurParts[20];
        return temp == 0 ? -1 : temp;
    }

    public int GetWingItemCode()
    {
        int temp = m_CurParts[6];
        return temp == 0 ? -1 : temp;
    }

    /// <summary>
    /// Unlike the other slot getters this returns 0, not -1, when slot 22 is empty.
    /// </summary>
    public int GetChangeAllItemCode()
    {
        return m_CurParts[22];
    }

    public string M_Name { get { return m_Name; } }
    /// <summary>
    /// Joins the server name for m_GSCode and the avatar name with a hyphen.
    /// </summary>
    public string M_WorldName { get { return ServerManager.instance.GetServerNameByGSCode( this.m_GSCode ) + "-" + m_Name; } }
    public string M_ExtraName { get { return m_ExtraName; } }
    public int M_UserIndex { get { return m_UserIndex; } }
    public Gender M_Gender { get { return m_Gender; } }
    public int  VIPLevel { get; set; }
    public int  Membership { get; set; }
    public int M_GSCode { get { return m_GSCode; } }

    /// <summary>
    /// Clears the three per-slot arrays but not hide flags, defaults or the equipped set.
    /// </summary>
    public void ResetParts()
    {
        for (int i = 0; i < m_CurParts.Length; i++)
        {
            m_CurParts[i] = 0;
            m_EffectParts[i] = 0;
            m_EftPartsName[i] = string.Empty;
        }
    }

    /// <summary>
    /// Casts sex straight to Gender, so the int must match the enum's values.
    /// </summary>
    public void Init( int sex, string cname = "Default" )
    {
        this.m_Gender = (Gender)sex;
        this.m_Name = cname;
    }

    public void Init( Gender sex, string cname = "Default" )
    {
        this.m_Gender = sex;
        this.m_Name = cname;
    }

    public void SetUserIndex( int value )
    {
        m_UserIndex = value;
    }

    public void ChangeName( string value )
    {
        m_Name = value;
    }

    public void SetGSCode( int value )
    {
        m_GSCode = value;
    }

    public void AddExtraName( string extraName )
    {
        m_ExtraName = extraName;
    }

    public void RemoveExtraName()
    {
        m_ExtraName = string.Empty;
    }

    /// <summary>
    /// Drops every equipped item and rebuilds, leaving only the default parts, plus the default
    /// hand when enabled, on show.
    /// </summary>
    public void EquipDefaultAvatar()
    {
        ClearItemList();

        Refresh();
    }

    /// <summary>
    /// Ignores a null list or one with fewer than five entries; entries past the fifth are not
    /// read.
    /// </summary>
    public void SetDefaultParts( List<int> parts )
    {
        if (parts == null || parts.Count < 5)
        {
            return;
        }
        m_DefaultParts[0] = parts[0];
        m_DefaultParts[1] = parts[1];
        m_DefaultParts[2] = parts[2];
        m_DefaultParts[3] = parts[3];
        m_DefaultParts[4] = parts[4];
    }

    public void SetDefaultParts( int hair, int face, int coat, int pants, int shoes )
    {
        m_DefaultParts[0] = hair;
        m_DefaultParts[1] = face;
        m_DefaultParts[2] = coat;
        m_DefaultParts[3] = pants;
        m_DefaultParts[4] = shoes;
    }
    public void ClearItemList()
    {
        m_ItemcodeList.Clear();
    }

    /// <summary>
    /// Draws the five defaults with quality 0, which SetItem turns into each item's own quality,
    /// then the gender's default hand part when GlobalManager enables it.
    /// </summary>
    private void EquipDefaultParts()
    {
        for (int i = 0; i <= 4; i++)
        {
            SetItem( m_DefaultParts[i], 0, 0 );
        }
        if (GlobalManager.instance.haveDefaultHand)
        {
            int defaultHand = M_Gender == Gender.Male ? GlobalManager.instance.defaultMaleHandPart : GlobalManager.instance.defaultFemaleHandPart;
            SetItem(defaultHand, 0, 0);
        }
    }

    /// <summary>
    /// Copies exactly five entries, so Array.Copy throws if parts is shorter.
    /// </summary>
    public void SetDefaultParts( int[] parts )
    {
        Array.Copy( parts, m_DefaultParts, m_DefaultParts.Length );
    }

    /// <summary>
    /// Returns the live array, so later Refresh calls change what the caller holds.
    /// </summary>
    public int[] GetCurParts()
    {
        return m_CurParts;
    }

    public int[] GetCurEffectParts()
    {
        return m_EffectParts;
    }

    public string[] GetEftNames()
    {
        return m_EftPartsName;
    }

    /// <summary>
    /// Any item of this type, default or equipped, is then skipped by SetItem and its slot stays 0
    /// until ShowPart.
    /// </summary>
    public void RestPart( int type )
    {
        m_HideState[type] = true;
        Refresh();
    }

    public void ShowPart( int type )
    {
        m_HideState[type] = false;
        Refresh();
    }

    private void RemoveItem( int itemCode )
    {
        m_ItemcodeList.Remove( itemCode );
    }

    /// <summary>
    /// Code 0 means an empty slot and is never stored. Dictionary.Add throws if the code is already
    /// present.
    /// </summary>
    private void AddItem( int itemCode, int quality, int effectItemcode )
    {
        if (itemCode == 0)
        {
            return;
        }
        m_ItemcodeList.Add( itemCode, new ItemProperty( itemCode, quality, effectItemcode ) );
    }

    /// <summary>
    /// Removes the item; when backItemcodes is given, puts back each of those items that shares at
    /// least one part with the removed item, then rebuilds.
    /// </summary>
    public void UnEquipItem( int itemCode, Dictionary<int, ItemProperty> backItemcodes = null )
    {
        RemoveItem( itemCode );
        if (backItemcodes != null)
        {
            //new Items Type
            int[] newParts = AvatarUtil.GetParts( itemCode );
            //backItemcodes is all Items besides itemCode
            //if related just readd them
            //if new item is 2 close and back is 3 so check 2
            //if new item is 3 close and back is 2 so check 3
            foreach (KeyValuePair<int, ItemProperty> pair in backItemcodes)
            {
                int backItemcode = pair.Key;
                int[] backParts = AvatarUtil.GetParts( backItemcode );
                for (int i = 0; i < backParts.Length; i++)
                {
                    if (IsRelatedType( backParts[i], newParts ))
                    {
                        // Exception for an item whose lt is "2;3": when the removed item covered
                        // only slot 2 or only slot 3 and the other of the two slots holds a value
                        // other than m_DefaultParts for it, the item isn't put back. E.g. removing
                        // an item with parts {2} while slot 3 differs from its default keeps that
                        // item out.
                        if(IsLtCloses(backItemcode) && newParts.Length == 1)
                        {
                            if(newParts[0] == 2 || newParts[0] == 3)
                            {
                                if(m_CurParts[newParts[0] == 2 ? 3 : 2] != m_DefaultParts[newParts[0] == 2 ? 3 : 2])
                                {
                                    break;
                                }
                            }
                        }
                        AddItem( backItemcode, pair.Value.m_Quality, pair.Value.m_EffectItemcode );
                        // Stops at the first shared part, so each backup item is added at most
                        // once.
                        break;
                    }
                }
            }
        }
        Refresh();
    }

    /// <summary>
    /// True only when the item's lt string is exactly "2;3".
    /// </summary>
    private bool IsLtCloses(int itemCode)
    {
        return ItemInformationManager.instance[itemCode].lt.Equals("2;3");
    }

    /// <summary>
    /// Each EquipItem call runs its own Refresh; zero codes are skipped.
    /// </summary>
    public void EquipItems( int[] itemcodes )
    {
        for (int i = 0; i < itemcodes.Length; i++)
        {
            if (itemcodes[i] != 0)
            {
                EquipItem( itemcodes[i], 0, 0 );
            }
        }
    }

    public void EquipItems( List<int> itemcodes )
    {
        for (int i = 0; i < itemcodes.Count; i++)
        {
            if (itemcodes[i] != 0)
            {
                EquipItem( itemcodes[i], 0, 0 );
            }
        }
    }

    /// <summary>
    /// Equips every item before a single Refresh, so the slots are rebuilt once for the whole list.
    /// </summary>
    public void EquipItems( List<ItemProperty> items )
    {
        foreach (ItemProperty item in items)
        {
            Equip( item.m_Itemcode, item.m_Quality, item.m_EffectItemcode );
        }
        Refresh();
    }

    public void EquipItem( int itemCode, int quality, int effectItemcode = 0 )
    {
        Equip( itemCode, quality, effectItemcode );
        Refresh();
    }

    /// <summary>
    /// Removes every equipped item that shares any part with the new one, then adds the new item;
    /// Refresh is left to the caller. E.g. for a new item with parts {2,3}, an item with {2} and
    /// one with {3} are both removed.
    /// </summary>
    private void Equip( int itemCode, int quality, int effectItemcode )
    {
        int[] newItemTypes = AvatarUtil.GetParts( itemCode );
        List<int> removeList = new List<int>();
        foreach (KeyValuePair<int, ItemProperty> pair in m_ItemcodeList)
        {
            int[] curType = AvatarUtil.GetParts( pair.Key );
            foreach (int type in curType)
            {
                if (IsRelatedType( type, newItemTypes ))
                {
                    removeList.Add( pair.Key );
                    break;
                }
            }
        }

        // Removal waits until after the loop because changing a Dictionary while enumerating it
        // throws InvalidOperationException.
        for (int i = 0; i < removeList.Count; i++)
        {
            RemoveItem( removeList[i] );
        }
        removeList.Clear();
        removeList = null;
        AddItem( itemCode, quality, effectItemcode );
    }

    private bool IsRelatedType( int type, int[] newtypes )
    {
        for (int i = 0; i < newtypes.Length; i++)
        {
            if (type == newtypes[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The result depends only on defaults, hide flags and the equipped set, never on what the slot
    /// arrays held before.
    /// </summary>
    public void Refresh()
    {
        ResetParts();

        EquipDefaultParts();

        foreach (KeyValuePair<int, ItemProperty> pair in m_ItemcodeList)
        {
            int[] parts = AvatarUtil.GetParts( pair.Key );

            // Clears every slot the item covers, defaults included, before SetItem writes the
            // item's own slot; an item with parts {2,3} and smallType % 100 of 2 thus also blanks
            // the default in slot 3.
            for (int i = 0; i < parts.Length; i++)
            {
                if (m_CurParts[parts[i]] != 0)
                {
                    m_CurParts[parts[i]] = 0;
                    m_EffectParts[parts[i]] = 0;
                    m_EftPartsName[parts[i]] = string.Empty;
                }
            }
            SetItem( pair.Key, pair.Value.m_Quality, pair.Value.m_EffectItemcode );
        }
        CheckSuitEft();
    }
    /// <summary>
    /// Null when no suit matched on the last Refresh.
    /// </summary>
    public string[] GetSuitEft(){
        return m_CurSuitId == 0 ? null : SuiModel.instance[m_CurSuitId].Effects;
    }

    public string[] GetSuitMotion()
    {
        return m_CurSuitId == 0 ? null : SuiModel.instance[m_CurSuitId].Motions;
    }

    public byte GetSuitId()
    {
        return m_CurSuitId;
    }

    /// <summary>
    /// Picks the first suit, in SuiModel key order, whose item codes are all equipped; extra
    /// equipped items don't matter. Suit {A,B} matches equipped {A,B,C} but not {A,C}. A suit with
    /// no items matches at once; m_CurSuitId stays 0 when none matches.
    /// </summary>
    private void CheckSuitEft(){
        m_CurSuitId = 0;
        List<int> itemCodes = new List<int>( this.m_ItemcodeList.Keys );
        bool isIntersect = true;

        List<byte> keys = SuiModel.instance.keys;

        for (int i = 0; i < keys.Count; i++)
        {
            int[] suitItems = SuiModel.instance[keys[i]].Itemcode;
            isIntersect = true;
            for (int j = 0; j < suitItems.Length; j++)
            {
                if (!itemCodes.Contains( suitItems[j] ))
                {
                    isIntersect = false;
                    break;
                }
            }
            if (isIntersect)
            {
                m_CurSuitId = keys[i];
                break;
            }
        }
    }
    /// <summary>
    /// Draws one item into slot smallType % 100, so smallType 106 lands in slot 6. Unknown items
    /// and hidden types are skipped.
    /// </summary>
    private void SetItem( int itemID, int quality, int effectItemcode )
    {
        if (ItemInformationManager.instance[itemID] == null)
        {
            return;
        }
        int curType = ItemInformationManager.instance[itemID].smallType % 100;
        if (m_HideState[curType])
        {
            return;
        }
        // Quality 0 means use the item's own quality from its item data.
        if (quality == 0)
        {
            quality = ItemInformationManager.instance[itemID].quality;
        }
        m_EffectParts[curType] = effectItemcode;
        m_EftPartsName[curType] = string.Empty;
        ItemInformationManager.ItemInformation itemInfo = ItemInformationManager.instance[itemID];

        string eftName = ItemInformationManager.instance.Eft( itemID, quality );
        // The name is stored only when no effect item code was passed, the item's hasEffect is 0,
        // and the name is neither empty nor "0".
        if (effectItemcode == 0 && itemInfo.hasEffect == 0 && !string.IsNullOrEmpty( eftName ) && eftName != "0")
        {
            m_EftPartsName[curType] = eftName;
        }

        if (itemInfo != null)
        {
            // The slot receives the item data's value for this quality, which need not be the item
            // code itself.
            m_CurParts[curType] = itemInfo[quality];
        }
    }

    /// <summary>
    /// Puts on the gender's wedding set, then re-equips every current item that DirectModel maps to
    /// a wedding-dress id, so those items win over conflicting wedding pieces.
    /// </summary>
    public void MotifyRoleInfoWhenWedding()
    {
        // A male avatar reads Bridegroom and others read Bride.
        string weddingCodes = this.M_Gender == Gender.Male ? GlobalManager.instance.Bridegroom : GlobalManager.instance.Bride;

        int[] defaultParts = CommonUtil.GetArrayByString( weddingCodes );

        List<int> dirctItemcodes = new List<int>();
        // Collected before equipping, because equipping the wedding set removes items that share
        // parts with it.
        List<int> current = this.GetEquipItems();
        for (int i = 0; i < current.Count; i++)
        {
            int itemcode = current[i];
            int directID = DirectModel.instance.GetDirectIdByType( itemcode, DirectModel.DirectType.WeddingDress );
            if (directID != 0)
            {
                dirctItemcodes.Add( itemcode );
            }
        }

        this.EquipItems( defaultParts );
        this.EquipItems( dirctItemcodes );
        dirctItemcodes.Clear();
        dirctItemcodes = null;
    }
}
