using System.Collections.Generic;

/// <summary>
/// The item table (ConfigTableType.Item), keyed by item code. Its rows are read in field
/// declaration order by BytesReader.readFields. It also lists the item codes of each big and
/// small type.
/// </summary>
public class ItemInformationManager : CollectionSingleton<ItemInformationManager, ItemInformationManager.ItemInformation, int>
{
    /// <summary>
    /// Big types that callers compare with ItemInformation.bigType.
    /// </summary>
    public class ItemType
    {
        public const byte Equip = 0;
        public const byte EFFECT = 7;
        public const byte HORSECard = 11;
    }

    public enum BigItemType : byte
    {
        E_Equip = 0,
        E_Scene = 5,
        E_Express = 6,
    }

    public enum SmallType : byte
    {
        ItemInformationManager_SmallType_17 = 17,
        ItemInformationManager_SmallType_18 = 18,
        ItemInformationManagerTool_SmallType_19 = 19,
    }

    public class ItemInformation
    {
        public int itemCode;
        public string itemName;
        public byte bigType;
        public byte smallType;
        /// <summary>
        /// 0 for both, 1 male, 2 female.
        /// </summary>
        public byte gender;
        public byte quality;
        public short minLevel;
        public int star;
        public string icon;
        public string lt;
        public string tips;
        public int permissions;
        public byte useType;
        public int uiId;
        public int hasEffect;
        public int resolveItemCode;
        public string directIds;
        public string strquality;
        public string strQualityZhuangShi;
        public string strpermissions;
        /// <summary>
        /// Per quality (quality 1 first): the part shown, the stars and the effect name, each list
        /// joined by ';'.
        /// </summary>
        public string qualityParts;
        public string qualityStars;
        public string qualityEfts;

        public Gender M_Gender
        {
            get { return gender == 1 ? Gender.Male : gender == 2 ? Gender.Female : Gender._NONE; }
        }

        /// <summary>
        /// The slot, without the hundreds that some small types carry.
        /// </summary>
        public int M_SmallType
        {
            get { return smallType % 100; }
        }

        /// <summary>
        /// The part shown at a quality; the item itself where the quality has none.
        /// </summary>
        public int this[int quality]
        {
            get
            {
                string part = QualityEntry(qualityParts, quality);
                return string.IsNullOrEmpty(part) ? itemCode : int.Parse(part);
            }
        }

        public int starArray(int quality)
        {
            string stars = QualityEntry(qualityStars, quality);
            return string.IsNullOrEmpty(stars) ? star : int.Parse(stars);
        }

        public string QualityEntry(string list, int quality)
        {
            string[] entries = string.IsNullOrEmpty(list) ? new string[0] : list.Split(';');
            return quality >= 1 && quality <= entries.Length ? entries[quality - 1].Trim() : null;
        }
    }

    private Dictionary<int, List<int>> _typeItems = new Dictionary<int, List<int>>();

    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Item codes of one big and small type, in table order; an empty list when there are none.
    /// </summary>
    public List<int> this[byte bigType, byte smallType]
    {
        get
        {
            List<int> items;
            return _typeItems.TryGetValue(bigType << 8 | smallType, out items) ? items : new List<int>();
        }
    }

    protected override bool OnInformationHanlder(ItemInformation information)
    {
        int key = information.bigType << 8 | information.smallType;
        if (!_typeItems.ContainsKey(key))
        {
            _typeItems.Add(key, new List<int>());
        }
        _typeItems[key].Add(information.itemCode);
        return true;
    }

    /// <summary>
    /// The effect name of an item at a quality; empty when it has none.
    /// </summary>
    public string Eft(int itemCode, int quality)
    {
        ItemInformation information = this[itemCode];
        string eft = information == null ? null : information.QualityEntry(information.qualityEfts, quality);
        return eft ?? string.Empty;
    }

    public override void Clear()
    {
        base.Clear();
        _typeItems.Clear();
    }
}
