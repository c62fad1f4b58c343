/*
 * CommunityMenuData builds two lists of CommunityMenuInfo from the rows of the CommunityMenuModel
 * singleton table. Slot 0 receives every row, and slot 1 receives every row except the Tips and
 * Popup types. Each slot stays null until AddCommunityMenuInfo first writes to it. For that reason
 * InitCommunityMenuDataCollection must run before anything that dereferences a slot: Clear, the
 * two info getters and Reset. Each CommunityMenuInfo parses its coordinate text into a Vector3 and
 * picks a sign icon from its type when it is constructed.
 */
using UnityEngine;
using System;
using System.Globalization;

    public class CommunityMenuData : BaseData
    {

        /// <summary>
        /// Two slots, both null until the first add for that index. The index is a byte, but only 0
        /// and 1 are in range; any other value throws IndexOutOfRangeException.
        /// </summary>
        CommunityMenuDataCollection[] m_CommunityMenuDataCollection = new CommunityMenuDataCollection[2];

        public CommunityMenuData()
        {
        }

        public CommunityMenuDataCollection GetCommunityMenuDataCollection(byte index)
        {
            // Returns null when nothing has been added to this slot yet.
            return m_CommunityMenuDataCollection[index];
        }

        public void ClearCommunityMenuDataCollection(byte index)
        {
            m_CommunityMenuDataCollection[index].Clear();
        }

        public void AddCommunityMenuInfo(byte index, CommunityMenuInfo info)
        {
            // Creates the slot lazily on its first add.
            if (m_CommunityMenuDataCollection[index] == null)
            {
                m_CommunityMenuDataCollection[index] = new CommunityMenuDataCollection();
            }
            m_CommunityMenuDataCollection[index].AddInformation(info);
        }

        public void InitCommunityMenuDataCollection()
        {
            // Only appends and clears nothing first, so stale entries remain unless Reset runs
            // before it.
            foreach (int key in CommunityMenuModel.instance.keys)
            {
                CommunityMenu model = CommunityMenuModel.instance[key];
                AddCommunityMenuInfo(0, new CommunityMenuInfo(model.m_Type, model.m_Id, model.m_Name, model.m_Tips, model.m_Coordiate, model.m_Parameter));

                // Each slot gets its own CommunityMenuInfo, so the two lists never share an
                // instance.
                if (model.m_Type != (uint)CommunityMenuType.Tips && model.m_Type != (uint)CommunityMenuType.Popup)
                {
                    AddCommunityMenuInfo(1, new CommunityMenuInfo(model.m_Type, model.m_Id, model.m_Name, model.m_Tips, model.m_Coordiate, model.m_Parameter));
                }
            }
        }

        public CommunityMenuInfo GetCommunityMenuInfoByIndex(byte index, int selectIndex)
        {
            return m_CommunityMenuDataCollection[index].GetDataValueAt(selectIndex);
        }

        public CommunityMenuInfo GetCommunityMenuInfoByKey(int key)
        {
            // Searches slot 0 only, because that slot holds every row. The first matching id wins,
            // and null is returned when nothing matches. The int key and the uint id are compared
            // as long, so a negative key never matches.
            for (int selectIndex = 0; selectIndex < m_CommunityMenuDataCollection[0].count; selectIndex++)
            {
                CommunityMenuInfo info = m_CommunityMenuDataCollection[0].GetDataValueAt(selectIndex);
                if (info.M_Id == key)
                {
                    return info;
                }
            }
            return null;
        }

        public void Reset()
        {
            // Expects both slots to exist, meaning Init has added at least one row to each.
            for (int i = 0; i < m_CommunityMenuDataCollection.Length; i++)
            {
                m_CommunityMenuDataCollection[i].Clear();
            }
        }
    }

    /// <summary>
    /// Singleton table of CommunityMenu rows keyed by int. It is bound to the COMMUNITY_MENU model
    /// field.
    /// </summary>
    public class CommunityMenuModel : CollectionSingleton<CommunityMenuModel, CommunityMenu, int>
    {
        protected override int indexerFieldID
        {
            get
            {
                return (int)MODEL_FIELD.COMMUNITY_MENU;
            }
        }
    }

    /// <summary>
    /// Raw table row. m_Coordiate stays text here and is parsed only when copied into
    /// CommunityMenuInfo.
    /// </summary>
    public class CommunityMenu
    {
        public byte m_Type;
        public uint m_Id;
        public string m_Name;
        public string m_Tips;
        public string m_Coordiate;
        public string m_Parameter;
    }

    public class CommunityMenuDataCollection : DataCollectionL<CommunityMenuInfo>
    {
        /// <summary>
        /// -1 means no entry is selected.
        /// </summary>
        int m_SelectIndex = -1;
        public override int selectIndex
        {
            get
            {
                return m_SelectIndex;
            }
            set
            {
                m_SelectIndex = value;
            }
        }



    }

    public class CommunityMenuInfo
    {
        private byte m_Type;
        private uint m_Id;
        private string m_Name;
        private string m_Tips;
        private Vector3 m_Coordiate;
        private string m_SignIcon;
        private string m_BgIcon;
        private string m_Parameter;

        /// <summary>
        /// The coordinate is parsed here, so malformed text throws from the constructor.
        /// </summary>
        public CommunityMenuInfo(byte type, uint id, string name, string tips, string coordiate, string parameter)
        {
            this.m_Type = type;
            this.m_Id = id;
            this.m_Name = name;
            this.m_Tips = tips;
            this.m_Coordiate = ConvertStringToVector3(coordiate);
            this.m_Parameter = parameter;

            SetSignIcon(type);
        }

        public byte M_Type { get { return m_Type; } }

        public string M_Name { get { return m_Name; } }

        public string M_Tips { get { return m_Tips; } }

        public string M_SignIcon { get { return m_SignIcon; } }

        public string M_BgIcon { get { return m_BgIcon; } }

        public Vector3 M_Coordiate { get { return m_Coordiate; } }

        public uint M_Id { get { return m_Id; } }

        public string M_Parameter { get { return m_Parameter; } }

        private void SetSignIcon(byte m_Type)
        {
            // The parameter shadows the field of the same name, so the cast uses the argument.
            // Types without a case leave m_SignIcon null.
            CommunityMenuType type = (CommunityMenuType)m_Type;
            switch (type)
            {
                case CommunityMenuType.BuidSetting:
                case CommunityMenuType.Tips:
                case CommunityMenuType.Popup:
                    m_SignIcon = CommunityMenuConfig.jianzhuSign;
                    break;
                case CommunityMenuType.Npc:
                    m_SignIcon = CommunityMenuConfig.npcSign;
                    break;
            }
        }

        /// <summary>
        /// Accepts "(x,y,z)" or "x,y,z", e.g. "(1.5,0,-2)" gives (1.5, 0, -2). Null, empty or "0"
        /// gives Vector3.zero. Fewer than three parts or non-numeric text throws. float.Parse
        /// uses the invariant culture, so the decimal separator is always a point.
        /// </summary>
        private Vector3 ConvertStringToVector3(string pos)
        {
            if (string.IsNullOrEmpty(pos) || pos == "0") { return Vector3.zero; }

            string[] arrPos; ;
            // Parts beyond the third are ignored. float.Parse accepts surrounding whitespace, so
            // "(1, 2, 3)" also parses.
            arrPos = pos.Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
            Vector3 ret = new Vector3(float.Parse(arrPos[0], CultureInfo.InvariantCulture), float.Parse(arrPos[1], CultureInfo.InvariantCulture), float.Parse(arrPos[2], CultureInfo.InvariantCulture));
            return ret;
        }
    }

    public class CommunityMenuConfig
    {
        /// <summary>
        /// Icon names read by SetSignIcon. Tips and Popup entries get jianzhuSign, not tipsSign.
        /// </summary>
        public const string jianzhuSign = "icon_hudongjianzhu";
        public const string npcSign = "icon_npc";
        public const string tipsSign = "icon_tishi";
    }
