/*
 * Builds one in-memory shop catalogue from binary tables. The product table is loaded first
 * through ProductStreamReader, which clears the catalogue and creates a ShopInformation for each
 * product ID with its item code and limits. Each shop-specific setter then parses its own row type
 * and copies price, flags and discount into the matching existing entries, skipping rows whose ID
 * was not loaded. Every public shop setter stores its ShopType in m_ShopType before parsing, and
 * the private parsers read that field to choose which per-shop ID list receives the accepted IDs.
 * Callers then read entries by product ID and ID lists by shop type.
 */
using System.Collections.Generic;

/// <summary>
/// The Singleton base gives one shared manager, reached through ShopInformationManager.instance, so
/// every loader writes into the same dictionaries.
/// </summary>
public class ShopInformationManager : Singleton<ShopInformationManager>
{
    /// <summary>
    /// Row layout for the marry shop table. All fields are ints, and the loader narrows priority,
    /// isNew, currency, discount and sell into byte fields of ShopInformation, so values outside 0
    /// to 255 do not fit. Its product ID field is lower-case productid, unlike the other row types.
    /// </summary>
    public class MarryInformation
    {
        public int productid;

        public int priority;

        public int isNew;

        public int currency;

        public int price;

        public int discount;

        public int sell;

        public int blessing;

        public int limit;
    }
    /// <summary>
    /// Row layout read by the normal, Kitty and MahJong loaders. Its initial values equal those of
    /// ShopInformation, so any field the reader leaves untouched copies over the same default, for
    /// example costMoney 99999 at discount 100.
    /// </summary>
    public class NormalInformation
    {
        public int productID;
        public byte priority = 1;
        public byte criticalFlag = 1;
        public byte newFlag;
        public byte costType = 1;
        public int costMoney = 99999;
        public byte discount = 100;
        public byte isSale;
        public string deductionType = "0";
        public int canDeductionValue;
    }
    public class MahJongShopInformation
    {
        public int productID;
        public byte priority = 1;
        public byte criticalFlag = 1;
        public byte newFlag;
        public byte costType = 1;
        public int costMoney = 99999;
        public byte discount = 100;
        public byte isSale;
        public string deductionType = "0";
        public int canDeductionValue;
    }


    /// <summary>
    /// Row layout for the Disney table: the normal fields plus title. It has no initial values
    /// except deductionType "0", so its bytes and ints start at zero rather than at
    /// ShopInformation's defaults.
    /// </summary>
    public class DisneyInfomation
    {
        public int productID;
        public int title;
        public byte priority;
        public byte criticalFlag;
        public byte newFlag;
        public byte costType;
        public int costMoney;
        public byte discount;
        public byte isSale;
        public string deductionType = "0";
        public int canDeductionValue;
    }

    public class LadderInformation
    {
        public int productID;
        public byte priority;
        public byte newFlag;
        public byte costType;
        public int costMoney;
        public byte discount;
        public byte isSale;
    }

    /// <summary>
    /// Row of the base product table. A timesLimit or dayLimit of -1 is the same default
    /// ShopInformation uses, and M_DaysLimit treats dayLimit -1 as a case of its own.
    /// </summary>
    public class ProductInformation
    {
        public int productID;
        public int itemCode;
        public short timesLimit = -1;
        public short dayLimit = -1;
    }

    public class DressUpInformation
    {
        public int productID;
        public byte priority;
        public byte newFlag;
        public byte costType;
        public int costMoney;
        public byte discount;
        public byte isSale;
        public int credits;
    }

    /// <summary>
    /// Row for the black market table. Its loader copies price, discount, recommend, sell and the
    /// deduction pair, turning the byte de_Type into deductionType text.
    /// </summary>
    public class BlackMarketInformation
    {
        public int productID;
        public byte costType;
        public int costMoney;
        public byte sell;
        public byte system;
        public byte recommend;
        public byte weight;
        public byte discount;
        public byte de_Type;
        public int canDeductionValue;
    }

    public class FriendsDressUpInformation
    {
        public int productID;
        public byte priority;
        public byte newFlag;
        public byte costType;
        public int costMoney;
        public byte discount;
        public byte isSale;
        public int credits;
    }

    /// <summary>
    /// Row for the interaction shop. Its type byte is stored in ShopInformation.criticalFlag,
    /// because ShopInformation has no field of its own for it.
    /// </summary>
    public class InteractionInfomation
    {
        public int productID;
        public int title;
        public byte priority;
        public byte newFlag;
        public byte costType;
        public int costMoney;
        public byte discount;
        public byte isSale;
        public byte type;
    }

    /// <summary>
    /// Row for the NiuDan shop. It has no currency field, so the loader fixes costType at 8 and
    /// stores type in criticalFlag.
    /// </summary>
    public class NiuDanShopInformation
    {
        public int productID;
        public byte priority;
        public byte type;
        public byte newFlag;
        public int price;
        public byte discount;
        public byte isSale;
    }

    /// <summary>
    /// Row for the compose shop, holding up to five ItemId/Amount pairs. The loader keeps whole
    /// rows in m_ComposeShopInformation by product ID, while the ShopInformation entry only gets
    /// isSale set to 1.
    /// </summary>
    public class ComposeShopInformation
    {
        public int productID;

        public int ItemId1;

        public int Amount1;

        public int ItemId2;

        public int Amount2;

        public int ItemId3;

        public int Amount3;

        public int ItemId4;

        public int Amount4;

        public int ItemId5;

        public int Amount5;
    }

    /// <summary>
    /// ItemTip casts newFlag to this enum: 0 is Empty, 1 is New and 2 is hot. Any larger byte gives
    /// an unnamed enum value rather than an error.
    /// </summary>
    public enum NewFlag
    {
        Empty,
        New,
        hot
    }

    /// <summary>
    /// Merged record for each product. It is created from the product table with the defaults
    /// below, then changed in place by whichever shop table lists the product. A product listed by
    /// several shop tables keeps the fields of the last one loaded, plus any field that only an
    /// earlier one set, such as blessing from the marry table.
    /// </summary>
    public class ShopInformation
    {
        public int productID;
        public int itemCode;
        public byte priority = 1;
        public short timesLimit = -1;
        public short dayLimit = -1;
        /// <summary>
        /// Also receives the type byte from the interaction, NiuDan and both dress-up loaders, so
        /// its meaning depends on which table filled it.
        /// </summary>
        public byte criticalFlag = 1;
        public byte newFlag;
        public byte costType = 1;
        public int costMoney = 99999;
        public byte discount = 100;
        public byte isSale;
        /// <summary>
        /// Text, not a number: the black market loader converts its byte to a string to fit here.
        /// </summary>
        public string deductionType = "0";
        public int canDeductionValue;
        /// <summary>
        /// Set to 0 only by the marry, normal, Kitty, Disney and MahJong loaders; the other loaders
        /// leave it as it was.
        /// </summary>
        public byte shopType;
        public bool isSelected;
        public int blessing;
        public int title;
        public byte de_type;
        public byte recommend;

        /// <summary>
        /// Integer price after discount, where discount is a percentage. For example, costMoney 150
        /// at discount 80 gives 12000 / 100 = 120, and 99 at 50 gives 4950 / 100 = 49 because the
        /// division truncates. Multiplying before dividing keeps small prices from rounding to
        /// zero.
        /// </summary>
        public int cost
        {
            get
            {

                var cost = this.costMoney * this.discount / 100;
                return cost;
            }
        }

        public NewFlag ItemTip
        {
            get { return (NewFlag)this.newFlag; }
        }

        /// <summary>
        /// Looked up from ItemInformationManager by itemCode on every read and narrowed to a byte;
        /// nothing is cached here.
        /// </summary>
        public byte permissions
        {
            get
            {
                return (byte)ItemInformationManager.instance[this.itemCode].permissions;
            }
        }

        /// <summary>
        /// A dayLimit of -1, the default when the product table sets no limit, returns the TIP1
        /// text alone. Any other value is placed in front of the TIP2 text, so 7 gives "7" followed
        /// by TIP2.
        /// </summary>
        public string M_DaysLimit
        {
            get
            {
                return this.dayLimit == -1 ? UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NEW_INFO_TIP1] : this.dayLimit + UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NEW_INFO_TIP2];
            }
        }




    }

    /// <summary>
    /// Shop currently being loaded. Every public shop setter assigns it before parsing, and the
    /// private parsers read it to pick the ID list. A private parser run without that assignment
    /// files its IDs under the previously loaded shop.
    /// </summary>
    private ShopType m_ShopType;
    /// <summary>
    /// Catalogue keyed by product ID, kept in ascending key order. Only ProductStreamReader adds
    /// entries; the shop loaders update existing ones.
    /// </summary>
    private SortedDictionary<int, ShopInformation> _shopInformations = new SortedDictionary<int, ShopInformation>();
    /// <summary>
    /// Product IDs for each shop, in the order rows were read. A list is created the first time a
    /// shop loads and is only appended to afterwards, so a table loaded twice lists its IDs twice.
    /// </summary>
    private Dictionary<ShopType, List<int>> m_ProductIDs = new Dictionary<ShopType, List<int>>();
    /// <summary>
    /// Full compose rows by product ID. The compose parser fills it, and GetComposeShopInformation
    /// hands it out.
    /// </summary>
    private Dictionary<int, ComposeShopInformation> m_ComposeShopInformation = new Dictionary<int, ComposeShopInformation>();

    /// <summary>
    /// Must be set before any shop table: it empties the catalogue and recreates one entry per
    /// product row, and every shop loader skips IDs not found here. Setting it again later discards
    /// all shop fields already copied in, while m_ProductIDs keeps its lists.
    /// </summary>
    public byte[] ProductStreamReader
    {
        set
        {
            this._shopInformations.Clear();
            var bytes = value;
            var index = 0;
            // Header shared by every table: an int32 row count, an int32 string pool length, then
            // that many pool bytes. The index moves past all of them so readFields starts at the
            // first row.
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            for (var i = 0; i < productLength; i++)
            {
                var information = new ProductInformation();
                // Rows for which readFields returns false are left out. A repeated product ID
                // overwrites the earlier entry, so the last row wins.
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    var ShopInformation = new ShopInformation();
                    ShopInformation.productID = information.productID;
                    ShopInformation.itemCode = information.itemCode;
                    ShopInformation.timesLimit = information.timesLimit;
                    ShopInformation.dayLimit = information.dayLimit;
                    this._shopInformations[ShopInformation.productID] = ShopInformation;
                }
            }
        }
    }
    /// <summary>
    /// Fills marry shop prices into entries created by ProductStreamReader and records their IDs
    /// under ShopType.Marry.
    /// </summary>
    public byte[] MarryStreamReader
    {
        set
        {
            m_ShopType = ShopType.Marry;
            
            // Timing marks: the A, B and C log lines print seconds since startup, so load time can
            // be read from the log.
            Singleton<LogManager>.instance.DebugLog("A - > " + UnityEngine.Time.realtimeSinceStartup);
            
            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            // The list is created only on the first load of this shop type; later loads append to
            // it.
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }


            for (var i = 0; i < productLength; i++)
            {
                var information = new MarryInformation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    // Rows for products absent from the product table are dropped, because there
                    // is no entry to carry their item code and limits.
                    if (_shopInformations.ContainsKey(information.productid) == false)
                    {
                        continue;
                    }

                    // This is the object stored in the dictionary, so the assignments below change
                    // the catalogue entry directly.
                    var ShopInformation = _shopInformations[information.productid];

                    ShopInformation.productID = information.productid;
                    // The int row values are narrowed to byte fields, so a value outside 0 to 255
                    // will not be kept as read.
                    ShopInformation.priority = (byte)information.priority;
                    ShopInformation.newFlag = (byte)information.isNew;
                    ShopInformation.costType = (byte)information.currency;
                    ShopInformation.costMoney = information.price;
                    ShopInformation.discount = (byte)information.discount;
                    ShopInformation.isSale = (byte)information.sell;
                    ShopInformation.blessing = information.blessing;
                    ShopInformation.shopType = 0;//正常
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    // The ID is appended even if an earlier row or an earlier load already added
                    // it.
                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }
        }
    }
    /// <summary>
    /// Same flow as MarryStreamReader but with NormalInformation rows, which also bring
    /// criticalFlag and the deduction type and value. IDs go under ShopType.Normal.
    /// </summary>
    public byte[] NormalStreamReader
    {
        set
        {
            m_ShopType = ShopType.Normal;

            Singleton<LogManager>.instance.DebugLog("A - > " + UnityEngine.Time.realtimeSinceStartup);

            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }
            for (var i = 0; i < productLength; i++)
            {
                var information = new NormalInformation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.productID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.productID];

                    ShopInformation.productID = information.productID;
                    ShopInformation.priority = information.priority;
                    ShopInformation.criticalFlag = information.criticalFlag;
                    ShopInformation.newFlag = information.newFlag;
                    ShopInformation.costType = information.costType;
                    ShopInformation.costMoney = information.costMoney;
                    ShopInformation.discount = information.discount;
                    ShopInformation.isSale = information.isSale;
                    ShopInformation.deductionType = information.deductionType;
                    ShopInformation.canDeductionValue = information.canDeductionValue;
                    ShopInformation.shopType = 0;//正常
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }


            Singleton<LogManager>.instance.DebugLog("B - > " + UnityEngine.Time.realtimeSinceStartup);


            Singleton<LogManager>.instance.DebugLog("C - > " + UnityEngine.Time.realtimeSinceStartup);
        }
    }
    /// <summary>
    /// Parses exactly like NormalStreamReader but files IDs under ShopType.Kitty.
    /// </summary>
    public byte[] KittyStreamReader
    {
        set
        {
            m_ShopType = ShopType.Kitty;
            Singleton<LogManager>.instance.DebugLog("A - > " + UnityEngine.Time.realtimeSinceStartup);

            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }
            for (var i = 0; i < productLength; i++)
            {
                var information = new NormalInformation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.productID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.productID];

                    ShopInformation.productID = information.productID;
                    ShopInformation.priority = information.priority;
                    ShopInformation.criticalFlag = information.criticalFlag;
                    ShopInformation.newFlag = information.newFlag;
                    ShopInformation.costType = information.costType;
                    ShopInformation.costMoney = information.costMoney;
                    ShopInformation.discount = information.discount;
                    ShopInformation.isSale = information.isSale;
                    ShopInformation.deductionType = information.deductionType;
                    ShopInformation.canDeductionValue = information.canDeductionValue;
                    ShopInformation.shopType = 0;//正常
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }


            Singleton<LogManager>.instance.DebugLog("B - > " + UnityEngine.Time.realtimeSinceStartup);


            Singleton<LogManager>.instance.DebugLog("C - > " + UnityEngine.Time.realtimeSinceStartup);
        }
    }
    /// <summary>
    /// Like NormalStreamReader, plus the row title; IDs go under ShopType.Disney.
    /// </summary>
    public byte[] DisneyStreamReader
    {
        set
        {
            m_ShopType = ShopType.Disney;
            Singleton<LogManager>.instance.DebugLog("A - > " + UnityEngine.Time.realtimeSinceStartup);

            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }
            for (var i = 0; i < productLength; i++)
            {
                var information = new DisneyInfomation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.productID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.productID];

                    ShopInformation.productID = information.productID;
                    ShopInformation.priority = information.priority;
                    ShopInformation.criticalFlag = information.criticalFlag;
                    ShopInformation.newFlag = information.newFlag;
                    ShopInformation.costType = information.costType;
                    ShopInformation.costMoney = information.costMoney;
                    ShopInformation.discount = information.discount;
                    ShopInformation.isSale = information.isSale;
                    ShopInformation.deductionType = information.deductionType;
                    ShopInformation.canDeductionValue = information.canDeductionValue;
                    ShopInformation.shopType = 0;//正常
                    ShopInformation.title = information.title; //标题
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }


            Singleton<LogManager>.instance.DebugLog("C - > " + UnityEngine.Time.realtimeSinceStartup);
        }
    }

    /// <summary>
    /// Updates only price, discount, sale flag, recommend and the deduction fields. Priority,
    /// flags, costType and shopType keep whatever the product table or an earlier shop load left,
    /// so costType stays 1 for a product no other table touched.
    /// </summary>
    public byte[] BlackMarketStreamReader
    {
        set
        {
            m_ShopType = ShopType.BlackMarket;
            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }
            for (var i = 0; i < productLength; i++)
            {
                var information = new BlackMarketInformation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.productID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.productID];

                    ShopInformation.productID = information.productID;
                    // The byte becomes text, so 3 gives "3", to match the string deductionType
                    // that other loaders copy.
                    ShopInformation.deductionType = information.de_Type.ToString();
                    ShopInformation.canDeductionValue = information.canDeductionValue;
                    ShopInformation.costMoney = information.costMoney;
                    ShopInformation.discount = information.discount;
                    ShopInformation.recommend = information.recommend;
                    ShopInformation.isSale = information.sell;
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }
        }
    }


    /// <summary>
    /// ShopBianShenStreamReader  变身商城
    /// </summary>
    public byte[] BianShenStreamReader
    {
        set
        {
            // The type must be set before the shared parser runs, because m_infomationStreamReader
            // reads m_ShopType to choose the ID list.
            m_ShopType = ShopType.ChangeModel;

            m_infomationStreamReader = value;
        }
    }


    /// <summary>
    /// ShopGiftStreamReader  礼物商店
    /// </summary>
    public byte[] M_GiftStreamReader
    {
        set
        {
            // Shares m_infomationStreamReader with six other setters; only the ShopType differs.
            m_ShopType = ShopType.Gift;

            m_infomationStreamReader = value;
        }
    }

    /// <summary>
    /// DressUpShopReader  装扮商店
    /// </summary>
    public byte[] DressUpStreamReader
    {
        set
        {
            // The type comes first, then the dress-up parser, which files its IDs under
            // m_ShopType.
            m_ShopType = ShopType.DressUp;
            this.m_DressUpShopStreamReader = value;
        }
    }

    /// <summary>
    /// 牌桌商店
    /// </summary>
    public byte[] MahJongShopStreamReader
    {
        set
        {
            // m_MahJongShopStreamReader also sets ShopType.MahJong itself, so this assignment is
            // repeated there.
            m_ShopType = ShopType.MahJong;
            this.m_MahJongShopStreamReader = value;
        }
    }

    /// <summary>
    /// 好友Blog装扮商店
    /// </summary>
    public byte[] FriendsDressUpStreamReader
    {
        set
        {
            // The friends blog parser reads m_ShopType, so the type is set before it runs.
            m_ShopType = ShopType.FriendsDressUp;
            this.m_FriendsBlogDressUpShopStreamReader = value;
        }
    }

    /// <summary>
    /// LadderStreamReader  勇闯异界斗法礼包
    /// </summary>
    public byte[] LadderStreamReader
    {
        set
        {
            m_ShopType = ShopType.Ladder;

            m_infomationStreamReader = value;
        }
    }

    /// <summary>
    /// The rift shop, whose products cost rift coins.
    /// </summary>
    public byte[] RiftStreamReader
    {
        set
        {
            m_ShopType = ShopType.Rift;

            m_infomationStreamReader = value;
        }
    }

    /// <summary>
    /// 龙血副本礼包
    /// </summary>
    public byte[] SuperTeamStreamReader
    {
        set
        {
            m_ShopType = ShopType.SuperTeam;

            m_infomationStreamReader = value;
        }
    }

    /// <summary>
    /// 龙血副本礼包
    /// </summary>
    public byte[] SuperTeamGiftStreamReader
    {
        set
        {
            // This is a ShopType separate from SuperTeam, so the two tables keep separate ID lists
            // even though they use the same parser.
            m_ShopType = ShopType.SuperTeamGift;

            m_infomationStreamReader = value;
        }
    }

    /// <summary>
    /// 礼包自选
    /// </summary>
    public byte[] FriendsGiftShopStreamReader
    {
        set
        {
            m_ShopType = ShopType.FriendsGift;

            m_infomationStreamReader = value;
        }
    }

    /// <summary>
    /// 交互商店
    /// </summary>
    public byte[] InteractionShopStreamReader
    {
        set
        {
            // Set before the interaction parser, which has no ShopType of its own.
            m_ShopType = ShopType.Interaction;

            m_interactionStreamReader = value;
        }
    }

    /// <summary>
    /// 扭蛋商店
    /// </summary>
    public byte[] NiuDanShopStreamReader
    {
        set
        {
            // Set before the NiuDan parser, which files its IDs under m_ShopType.
            m_ShopType = ShopType.NiuDan;

            m_NiuDanShopStreamReader = value;
        }
    }

    /// <summary>
    /// 炼金商店
    /// </summary>
    public byte[] ComposeShopStreamReader
    {
        set
        {
            // Set before the compose parser, which files its IDs under m_ShopType.
            m_ShopType = ShopType.Compose;

            m_ComposeStreamReader = value;
        }
    }

    /// <summary>
    /// Private parser for the compose table. It relies on ComposeShopStreamReader having set
    /// m_ShopType to Compose.
    /// </summary>
    byte[] m_ComposeStreamReader
    {
        set
        {
            Singleton<LogManager>.instance.DebugLog("A - > " + UnityEngine.Time.realtimeSinceStartup);

            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }
            for (var i = 0; i < productLength; i++)
            {
                var information = new ComposeShopInformation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.productID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.productID];
                    ShopInformation.productID = information.productID;                  
                    // Compose rows have no sale field, so every accepted product is marked for
                    // sale. Price and cost fields stay as the product table or earlier loads left
                    // them.
                    ShopInformation.isSale = 1;
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    // A repeated product ID replaces the earlier row, either within the table or
                    // when the table is loaded a second time.
                    this.m_ComposeShopInformation[information.productID] = information;
                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }
        }
    }
    /// <summary>
    /// Private parser for the NiuDan table. It relies on NiuDanShopStreamReader having set
    /// m_ShopType.
    /// </summary>
    byte[] m_NiuDanShopStreamReader
    {
        set
        {
            Singleton<LogManager>.instance.DebugLog("A - > " + UnityEngine.Time.realtimeSinceStartup);

            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }
            for (var i = 0; i < productLength; i++)
            {
                var information = new NiuDanShopInformation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.productID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.productID];
                    ShopInformation.productID = information.productID;
                    ShopInformation.priority = information.priority;
                    // The row's type byte is kept in criticalFlag.
                    ShopInformation.criticalFlag = information.type;
                    ShopInformation.newFlag = information.newFlag;
                    // The cost type is fixed rather than read, because NiuDan rows carry only a
                    // price.
                    ShopInformation.costType = 8;
                    ShopInformation.costMoney = information.price;
                    ShopInformation.discount = information.discount;
                    ShopInformation.isSale = information.isSale;
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }
        }
    }

    /// <summary>
    /// Interaction parser. It writes no timing logs but otherwise follows the same header, skip and
    /// append steps as the other parsers.
    /// </summary>
    byte[] m_interactionStreamReader
    {
        set
        {


            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }

            for (var i = 0; i < productLength; i++)
            {
                var information = new InteractionInfomation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.productID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.productID];

                    ShopInformation.title = information.title;
                    ShopInformation.productID = information.productID;
                    ShopInformation.priority = information.priority;
                    ShopInformation.newFlag = information.newFlag;
                    ShopInformation.costType = information.costType;
                    ShopInformation.costMoney = information.costMoney;
                    ShopInformation.discount = information.discount;
                    ShopInformation.isSale = information.isSale;
                    ShopInformation.criticalFlag = information.type;
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }
        }
    }

    /// <summary>
    /// Shared parser for the ChangeModel, Gift, Ladder, Rift, SuperTeam, SuperTeamGift and
    /// FriendsGift tables. Rows are ShopModelInformation, and each entry gains title, priority, new
    /// flag, cost, discount and sale flag from them.
    /// </summary>
    byte[] m_infomationStreamReader
    {
        set
        {

            Singleton<LogManager>.instance.DebugLog("A - > " + UnityEngine.Time.realtimeSinceStartup);

            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }

            for (var i = 0; i < productLength; i++)
            {
                var information = new ShopModelInformation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.M_ProductID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.M_ProductID];

                    ShopInformation.title = information.M_Title;
                    ShopInformation.productID = information.M_ProductID;
                    ShopInformation.priority = information.M_Priority;
                    ShopInformation.newFlag = information.M_NewFlag;
                    ShopInformation.costType = information.M_CostType;
                    ShopInformation.costMoney = information.M_CostMoney;
                    ShopInformation.discount = information.M_Discount;
                    ShopInformation.isSale = information.M_IsSale;
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }


            Singleton<LogManager>.instance.DebugLog("C - > " + UnityEngine.Time.realtimeSinceStartup);
        }
    }

    /// <summary>
    /// Dress-up parser reading DressUpShopInformation rows. It maps fields like the shared parser
    /// and adds M_Type into criticalFlag.
    /// </summary>
    byte[] m_DressUpShopStreamReader
    {
        set
        {

            Singleton<LogManager>.instance.DebugLog("A - > " + UnityEngine.Time.realtimeSinceStartup);

            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }

            for (var i = 0; i < productLength; i++)
            {
                var information = new DressUpShopInformation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.M_ProductID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.M_ProductID];

                    ShopInformation.title = information.M_Title;
                    ShopInformation.productID = information.M_ProductID;
                    ShopInformation.priority = information.M_Priority;
                    ShopInformation.newFlag = information.M_NewFlag;
                    ShopInformation.costType = information.M_CostType;
                    ShopInformation.costMoney = information.M_CostMoney;
                    ShopInformation.discount = information.M_Discount;
                    ShopInformation.isSale = information.M_IsSale;
                    ShopInformation.criticalFlag = information.M_Type;
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }

            Singleton<LogManager>.instance.DebugLog("C - > " + UnityEngine.Time.realtimeSinceStartup);
        }
    }
    /// <summary>
    /// Public, unlike the other parsers, and it sets ShopType.MahJong itself, so it works whether
    /// or not MahJongShopStreamReader is used. It reads NormalInformation rows, so the MahJong
    /// table must share the normal table's layout.
    /// </summary>
    public byte[] m_MahJongShopStreamReader
    {
        set
        {
            m_ShopType = ShopType.MahJong;
            Singleton<LogManager>.instance.DebugLog("A - > " + UnityEngine.Time.realtimeSinceStartup);

            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }
            for (var i = 0; i < productLength; i++)
            {
                var information = new NormalInformation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.productID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.productID];

                    ShopInformation.productID = information.productID;
                    ShopInformation.priority = information.priority;
                    ShopInformation.criticalFlag = information.criticalFlag;
                    ShopInformation.newFlag = information.newFlag;
                    ShopInformation.costType = information.costType;
                    ShopInformation.costMoney = information.costMoney;
                    ShopInformation.discount = information.discount;
                    ShopInformation.isSale = information.isSale;
                    ShopInformation.deductionType = information.deductionType;
                    ShopInformation.canDeductionValue = information.canDeductionValue;
                    ShopInformation.shopType = 0;//正常
                    this._shopInformations[ShopInformation.productID] = ShopInformation;

                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }
        }
    }
    /// <summary>
    /// Same mapping as the dress-up parser, with FriendsBlogDressUpShopInformation rows, filed
    /// under the m_ShopType the caller set, which FriendsDressUpStreamReader sets to
    /// FriendsDressUp.
    /// </summary>
    byte[] m_FriendsBlogDressUpShopStreamReader
    {
        set
        {

            Singleton<LogManager>.instance.DebugLog("A - > " + UnityEngine.Time.realtimeSinceStartup);

            var bytes = value;
            var index = 0;
            var productLength = BytesReader.ReadInt32(bytes, ref index);
            var stringLength = BytesReader.ReadInt32(bytes, ref index);
            var stringPool = new byte[stringLength];
            for (var i = 0; i < stringLength; i++)
                stringPool[i] = BytesReader.ReadUInt8(bytes, ref index);
            if (!m_ProductIDs.ContainsKey(m_ShopType))
            {
                m_ProductIDs.Add(m_ShopType, new List<int>());
            }
            for (var i = 0; i < productLength; i++)
            {
                var information = new FriendsBlogDressUpShopInformation();
                if (BytesReader.readFields(information, bytes, ref index, stringPool, stringLength))
                {
                    if (_shopInformations.ContainsKey(information.M_ProductID) == false)
                    {
                        continue;
                    }

                    var ShopInformation = _shopInformations[information.M_ProductID];
                    ShopInformation.title = information.M_Title;
                    ShopInformation.productID = information.M_ProductID;
                    ShopInformation.priority = information.M_Priority;
                    ShopInformation.newFlag = information.M_NewFlag;
                    ShopInformation.costType = information.M_CostType;
                    ShopInformation.costMoney = information.M_CostMoney;
                    ShopInformation.discount = information.M_Discount;
                    ShopInformation.isSale = information.M_IsSale;
                    ShopInformation.criticalFlag = information.M_Type;
                    this._shopInformations[ShopInformation.productID] = ShopInformation;
                    m_ProductIDs[m_ShopType].Add(ShopInformation.productID);
                }
            }

            Singleton<LogManager>.instance.DebugLog("C - > " + UnityEngine.Time.realtimeSinceStartup);
        }
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that adds or removes IDs changes it for
    /// everyone. A shop that was never loaded gets a new empty list, which is not stored.
    /// </summary>
    public List<int> GetProductIDByShop(ShopType shopType)
    {
        if (m_ProductIDs.ContainsKey(shopType))
        {
            return m_ProductIDs[shopType];
        }
        return new List<int>();
    }

    /// <summary>
    /// Returns null for an ID missing from the product table, and for every ID after Clear.
    /// </summary>
    public ShopInformation this[int productID]
    {
        get { return this._shopInformations.ContainsKey(productID) ? this._shopInformations[productID] : null; }
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy; only the compose parser fills it.
    /// </summary>
    public Dictionary<int, ComposeShopInformation> GetComposeShopInformation()
    {
        return this.m_ComposeShopInformation;
    }

    /// <summary>
    /// Empties only the catalogue. m_ProductIDs and the compose rows stay, so IDs from
    /// GetProductIDByShop map to null through the indexer until ProductStreamReader runs again.
    /// </summary>
    public void Clear()
    {
        this._shopInformations.Clear();
    }

    /// <summary>
    /// Number of catalogue entries, which equals the number of distinct accepted product rows since
    /// the last product load or Clear.
    /// </summary>
    public int count
    {
        get { return this._shopInformations.Count; }
    }
}
