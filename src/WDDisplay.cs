/*
 * WDisplayCard keeps display labels for card fields and the ordered list of field categories to
 * show. Callers load labels with AddField, using FieldCount and GetFieldAt to walk every string
 * ID, and can change them later with UpdateField. The name lookups turn their enum value into its
 * text name, map that through MLG_WSBCARDFIELD.GetIDByString, and return the first stored label
 * for the resulting ID, or an empty string. Init builds the category list from display flags in
 * global storage, AddUserDefine appends user-defined categories, and FieldName adds a sequence
 * number whose format depends on IsAsia.
 */
using System;
using System.Collections.Generic;

using WSBUtility;

namespace WSBKernel
{
    /// <summary>
    /// Pairs a field string ID with its display label; m_rList holds these entries.
    /// </summary>
    public class WDFieldName
    {
        public MLG_WSBCARDFIELD.strID ID;
        public string strName;
    }
    
    // For User-define 
    public class WDUserdefineName
    {
        /// <summary>
        /// FieldName compares this against the full field ID, so each user-defined field can carry
        /// its own label.
        /// </summary>
        public WCFieldID fID;
        public string strName;
    }

    public class WDisplayCard
    {
        /// <summary>
        /// Init reads display flags through this, so a flag changed after Init only affects
        /// m_rCateList once Init runs again.
        /// </summary>
        private XGlobalStorage GetGlobalX() { return XGlobalStorage.GetGlobalX(); }

        /// <summary>
        /// Order is enum order from Init, then the order of AddUserDefine calls after it.
        /// </summary>
        List<WCFieldCateID> m_rCateList = new List<WCFieldCateID>();
        /// <summary>
        /// Duplicate IDs are allowed: FindName returns the first match, while UpdateField rewrites
        /// every match.
        /// </summary>
        List<WDFieldName> m_rList = new List<WDFieldName>();
        List<WDUserdefineName> m_rUserDefine = new List<WDUserdefineName>();

        /// <summary>
        /// Returns a new list in the same order as m_rCateList, or an empty list if no category
        /// belongs to the group.
        /// </summary>
        public List<WCFieldCateID> GetCatesByGroup(SHARE_GROUP sg)
        {
            List<WCFieldCateID> rList = new List<WCFieldCateID>();

            foreach (WCFieldCateID ca in m_rCateList)
            {
                if (WSCard.GetShareGroupByCateID(ca) == sg)
                {
                    rList.Add(ca);
                }
            }
            return rList;
        }
        /// <summary>
        /// Only m_rCateList is cleared, so user-defined categories added earlier are dropped here
        /// while their names remain in m_rUserDefine.
        /// </summary>
        public void Init()
        {
            m_rCateList.Clear();

            // Enum.GetValues returns values sorted by their numeric value, so index i walks the
            // enum in that order rather than by name.
            int nCount = Enum.GetValues(typeof(WCFieldCateID)).Length;
            for (int i = 0; i < nCount; i++)
            {
                WCFieldCateID cateID = (WCFieldCateID)Enum.GetValues(typeof(WCFieldCateID)).GetValue(i);
                switch (cateID)
                {
                    case WCFieldCateID.Name:
                    case WCFieldCateID.First_Name:
                    case WCFieldCateID.Last_Name:
                    case WCFieldCateID.Company:
                    case WCFieldCateID.Position:
                    case WCFieldCateID.Department:
                    case WCFieldCateID.Office_Address:
                    case WCFieldCateID.Home_Address:
                    case WCFieldCateID.Other_Address:
                    case WCFieldCateID.Office_TEL:
                    case WCFieldCateID.Home_TEL:
                    case WCFieldCateID.Company_Main_TEL:
                    case WCFieldCateID.Office_FAX:
                    case WCFieldCateID.Home_FAX:
                    case WCFieldCateID.Mobile:
                    case WCFieldCateID.Pager:
                    case WCFieldCateID.Office_Email:
                    case WCFieldCateID.Home_Email:
                    case WCFieldCateID.Other_Email:
                    case WCFieldCateID.Office_Web:
                    case WCFieldCateID.Home_Web:
                    case WCFieldCateID.Other_Web:
                    case WCFieldCateID.Msn:
                    case WCFieldCateID.Nick_Name:
                    case WCFieldCateID.Birthday:
                    case WCFieldCateID.Anniversary:
                    case WCFieldCateID.GoogleVoice:
                    case WCFieldCateID.IPhone:
                    case WCFieldCateID.QQ:
                    case WCFieldCateID.YahooMessage:
                    case WCFieldCateID.ICQ:
                    case WCFieldCateID.Google_Talk:
                    case WCFieldCateID.Jabber:
                    case WCFieldCateID.AIM:
                    case WCFieldCateID.Mdy_Time:
                    case WCFieldCateID.Crt_Time:
                    case WCFieldCateID.Skype:
                    case WCFieldCateID.Status:
                    case WCFieldCateID.CategoryID:
                    case WCFieldCateID.Prefix:
                    case WCFieldCateID.Suffix:
                    case WCFieldCateID.Other_TEL:
                    case WCFieldCateID.HomePage:
                    case WCFieldCateID.Blog:
                    case WCFieldCateID.PersonInfo:
                    case WCFieldCateID.Other_Date:
                        m_rCateList.Add(cateID);
                        break;
                    // These categories are added only when the matching global display flag is set
                    // at the time Init runs.
                    case WCFieldCateID.Middle_Name:
                        if (GetGlobalX().IsDisplayMiddleName)
                        {
                            m_rCateList.Add(cateID);
                        }
                        break;
                    case WCFieldCateID.Corpate_Number:
                        if (GetGlobalX().IsDislpayCorpateNum)
                        {
                            m_rCateList.Add(cateID);
                        }
                        break;
                    case WCFieldCateID.Pronu_First_Name:
                    case WCFieldCateID.Pronu_Last_Name:
                    case WCFieldCateID.Pronu_Company:
                        if (GetGlobalX().IsDisplayPhonetic)
                        {
                            m_rCateList.Add(cateID);
                        }
                        break;
                    // Any value not listed above, such as the User_Define range, is skipped; such
                    // categories enter only through AddUserDefine.
                    default:break;
                }
            }
        }

        // For user-define field name
        public void ClearUserDefine()
        {
            m_rUserDefine.Clear();

            // Iterating backwards keeps RemoveAt from shifting entries that have not been visited
            // yet.
            for (int i = m_rCateList.Count - 1; i >= 0; i--)
            {
                if (WSCard.GetShareGroupByCateID(m_rCateList[i]) == SHARE_GROUP.SG_USERDEFINE)
                {
                    m_rCateList.RemoveAt(i);
                }
            }
        }
        public void AddUserDefine(WCFieldID fID, string strName)
        {
            WDUserdefineName stName = new WDUserdefineName();
            stName.fID = fID;
            stName.strName = strName;

            m_rUserDefine.Add(stName);

            // Adds one category per call, so two fields in the same category give duplicate
            // entries.
            m_rCateList.Add(WSField.GetCateID(fID));
        }

        /// <summary>
        /// Any exception during the lookup yields an empty string, the same result as having no
        /// stored label.
        /// </summary>
        public string LabelName(WCLabelID lID)
        {
            try
            {
                string strWCLabelID = lID.ToString();
                MLG_WSBCARDFIELD.strID code = MLG_WSBCARDFIELD.GetIDByString(strWCLabelID);
                return FindName(code);
            }
            catch (Exception)
            { return ""; }
        }

        // special categorys
        public string SpecCateName(WCSpecCate nCate)
        {
            try
            {
                string strWCSpecCate = nCate.ToString();
                MLG_WSBCARDFIELD.strID code = MLG_WSBCARDFIELD.GetIDByString(strWCSpecCate);
                return FindName(code);
            }
            catch (Exception)
            { return ""; }
        }

        /// <summary>
        /// FieldCount and GetFieldAt let a caller walk every string ID by index; an index outside 0
        /// to FieldCount-1 makes GetValue throw.
        /// </summary>
        public int FieldCount
        {
            get
            {
                return Enum.GetValues(typeof(MLG_WSBCARDFIELD.strID)).Length;
            }
        }

        public MLG_WSBCARDFIELD.strID GetFieldAt(int nIdx)
        {
            return (MLG_WSBCARDFIELD.strID)Enum.GetValues(typeof(MLG_WSBCARDFIELD.strID)).GetValue(nIdx);
        }

        public void AddField(MLG_WSBCARDFIELD.strID ID, string strName)
        {
            WDFieldName name = new WDFieldName();
            name.ID = ID;
            name.strName = strName;

            m_rList.Add(name);
        }

        /// <summary>
        /// Changes every entry with this ID; if none exists nothing is added, so AddField must come
        /// first.
        /// </summary>
        public void UpdateField(MLG_WSBCARDFIELD.strID ID, string strName)
        {
            try
            {
                foreach (WDFieldName dName in m_rList)
                {
                    if (ID == dName.ID)
                    {
                        dName.strName = strName;
                    }
                }
            }
            catch (Exception) { }
        }

        public int CountCate
        {
            get { return m_rCateList.Count; }
        }

        /// <summary>
        /// No bounds check: an index outside 0 to CountCate-1 throws from the list indexer.
        /// </summary>
        public WCFieldCateID Cate(int nIdx)
        {

            return m_rCateList[nIdx];
        }

        /// <summary>
        /// Linear scan for the first match; an empty string means no label, which callers cannot
        /// tell apart from an empty stored label.
        /// </summary>
        private string FindName(MLG_WSBCARDFIELD.strID id)
        {
            foreach (WDFieldName dName in m_rList)
            {
                if (dName.ID == id)
                {
                    return dName.strName;
                }
            }
            return "";
        }

        public string AddrName(AddrID addID)
        {
            try
            {
                // Zero serves as "no mapping", so any AddrID other than the five below returns an
                // empty string.
                MLG_WSBCARDFIELD.strID code = 0;
                switch (addID)
                { 
                    case AddrID.ADDR_CITY:
                        code = MLG_WSBCARDFIELD.strID.City;
                        break;
                    case AddrID.ADDR_COUNTRY:
                        code = MLG_WSBCARDFIELD.strID.Country;
                        break;
                    case AddrID.ADDR_STATE:
                        code = MLG_WSBCARDFIELD.strID.State;
                        break;
                    case AddrID.ADDR_ZIP:
                        code = MLG_WSBCARDFIELD.strID.Zip;
                        break;
                    case AddrID.ADDR_STREET:
                        code = MLG_WSBCARDFIELD.strID.Street;
                        break;
                }
                if (code != 0)
                {
                    return FindName(code);
                }

                return "";
            }
            catch (Exception)
            { return ""; }
        }

        public string CateName(WCFieldCateID CFID)
        {
            try
            {
                string strCFID = CFID.ToString();
                MLG_WSBCARDFIELD.strID code = MLG_WSBCARDFIELD.GetIDByString(strCFID);

                // A code of zero or below is treated as having no label.
                if ((int)code > 0)
                {
                    return FindName(code);
                }
                else
                {
                    return "";
                }
            }
            catch (Exception)
            { return ""; }
        }

        /// <summary>
        /// Builds a label for one field: a category label plus a 1-based number when the field is
        /// not the first of its kind.
        /// </summary>
        public string FieldName(WCFieldID fid)
        {
            WCFieldCateID cate = WSField.GetCateID(fid);

            // Depends on User_Define through User_Define15 being a contiguous numeric range.
            if (cate >= WCFieldCateID.User_Define && cate <= WCFieldCateID.User_Define15)
            {
                // First find udef name 
                foreach (WDUserdefineName dName in m_rUserDefine)
                {
                    if (dName.fID == fid)
                        return dName.strName;
                }

                // Fallback uses the base User_Define label with the slot position: with label
                // "Memo", User_Define+2 gives index 2 and returns "Memo3" when IsAsia, otherwise
                // "Memo 3"; the first slot returns "Memo".
                string strName = CateName(WCFieldCateID.User_Define);
                int index = (int)cate - (int)WCFieldCateID.User_Define;
                if (strName != null && strName.Length > 0)
                {
                    if (GetGlobalX().IsAsia)
                    {
                        if (index > 0)
                            return strName + (index+1).ToString();
                        else
                            return strName;
                    }
                    else 
                    {
                        if (index > 0)
                            return strName + " " + (index+1).ToString();
                        else
                            return strName;
                    }
                }
                else
                {
                    return "";
                }
            }
            else
            {
                // With label "Phone", sequence 1 returns "Phone2" when IsAsia, otherwise "Phone
                // 2"; sequence 0 returns "Phone" unchanged.
                int seq = WSField.GetFieldSeq(fid);
                string strName = CateName(cate);
                if (strName != null && strName.Length > 0)
                {
                    if (GetGlobalX().IsAsia)
                    {
                        if (seq > 0)
                            return strName + (seq+1).ToString();
                        else
                            return strName;
                    }
                    else
                    {
                        if (seq > 0)
                            return strName + " " + (seq+1).ToString();
                        else
                            return strName;
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Counts every SHARE_GROUP value, including any group that has no category in m_rCateList.
        /// </summary>
        public int GroupCount
        {
            get
            {
                return Enum.GetValues(typeof(SHARE_GROUP)).Length;
            }
        }

        /// <summary>
        /// Share groups use the same string-name lookup as labels, so each group needs a string ID
        /// whose name matches the enum name.
        /// </summary>
        public string GroupName(SHARE_GROUP sg)
        {
            try
            {
                string strSGID = sg.ToString();
                MLG_WSBCARDFIELD.strID code = MLG_WSBCARDFIELD.GetIDByString(strSGID);
                return FindName(code);
            }
            catch (Exception)
            { return ""; }
        }

    }
}
