/*
 * Keeps capped collections of WSField objects and lists of category entries, each serialized
 * through ISerializable under named keys. WSGroupShare holds its fields in one list with a maximum
 * count, where a negative maximum means no cap. Fields come in through Add, SetField,
 * SetFieldString, Update or MergeGroup. Finial re-sorts the list and renumbers each field within
 * its category. MergeGroup and Update call Finial themselves, while Add, SetField and
 * SetFieldString leave sequence numbers as they were until Finial runs. WSFieldSortByIDSeq orders
 * fields by sequence when MergeGroup trims overflow, and WSCateField keeps CateItem ID/name pairs
 * and stores only the IDs as an "@#"-terminated string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using WSBUtility;


namespace WSBKernel
{

    //
    // WSField排列类 - 根据ID得顺序排列WSField
    //
    class WSFieldSortByIDSeq : IComparer<WSField>
    {
        #region IComparer Members

        /// <summary>
        /// Orders fields by ascending GetSeq value and reports equal values as 0, so MergeGroup can
        /// sort by sequence before dropping entries from the end.
        /// </summary>
        public int Compare(WSField x, WSField y)
        {
            if ( x.GetSeq() < y.GetSeq() )
            {
                return -1;
            }
            else
            {
                if (x.GetSeq() > y.GetSeq())
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// 共享群类
    /// </summary>
    [Serializable]
    public class WSGroupShare : ISerializable
    {
        /// <summary>
        /// Group identifier set by the constructor and round-tripped through serialization; no
        /// other member here reads it.
        /// </summary>
        private SHARE_GROUP m_sg;
        /// <summary>
        /// Cap on the number of fields; IsFull and the trim in MergeGroup both treat a negative
        /// value as unlimited.
        /// </summary>
        private int m_nMaxCount = 0;
        /// <summary>
        /// Fields in list order; Finial sorts this list, and the indexer and RemoveAt address
        /// positions in it.
        /// </summary>
        private List<WSField> m_rField;
        //[debug]
        public string ToText()
        {
            // Debug text: each field's ToText on its own line ending with CRLF; an empty group
            // gives an empty string.
            string str = "";
            foreach (WSField wf in m_rField)
            {
                str += wf.ToText() + "\r\n";
            }
            return str;
        }

        public WCFieldID GetNewID(WCFieldCateID nCate)
        {
            // The new ID's index is the number of fields already in the category, so with two
            // fields of that category present the next one gets index 2.
            int nMaxCount = 0;
            //按照顺序排列
            foreach (WSField field in m_rField)
            {
                if (field.GetCateID() == nCate)
                {
                    ++nMaxCount;
                }
            }
            return WSField.GetFieldID(nCate, nMaxCount);
        }
        /// <summary>
        /// 合并两个群
        /// 一次添加新加入群中的项导自己的群中，并初始化
        /// </summary>
        /// <param name="wsgs"></param>
        public void MergeGroup(WSGroupShare otherWsgs)
        {
            // Each field of the other group that has no equal here gets a sequence from the next
            // ID in its category and is added even if the group is already full. The object itself
            // is added by reference, so SetSeq also changes what the other group holds.
            foreach (WSField otherField in otherWsgs.m_rField)
            {
                bool bExist = false;
                foreach (WSField myField in m_rField)
                {
                    // WSField's == compares values, so a field with the same text counts as a
                    // duplicate.
                    if (myField == otherField)
                    {
                        bExist = true;
                        break;//已经存在
                    }
                }
                if (!bExist)
                {//如果不存在
                    // GetNewID counts against the list as it grows, so two new fields of one
                    // category added in this loop get successive indexes.
                    otherField.SetSeq(WSField.GetFieldSeq(GetNewID(otherField.GetCateID())));
                    m_rField.Add(otherField);
                }
            }

            //启动定位
            Finial();

            /////如果过量，从后面进行提取
            if (MaxCount >= 0 && m_rField.Count > MaxCount)
            {
                // Over the cap: sort by sequence, remove from the end down to MaxCount, then
                // restore the default order. With MaxCount 3 and 5 fields, positions 4 and 3 are
                // removed; a cap of 0 empties the list.
                WSFieldSortByIDSeq wsfsorth = new WSFieldSortByIDSeq();
                m_rField.Sort(wsfsorth);
                for (int nIdx = m_rField.Count - 1; nIdx >= m_nMaxCount; --nIdx)
                {
                    m_rField.RemoveAt(nIdx);
                }
                m_rField.Sort();
            }
        }


        /// <summary>
        /// 完成加入或从里面寄出反追踪
        /// </summary>
        public void Finial()
        {
            // Sorts with WSField's default comparison, then numbers fields from 0 and restarts at
            // 0 whenever a field's category differs from the previous field's; categories A, A, B
            // get 0, 1, 0. The first field always gets 0.
            m_rField.Sort();	// Field Sort
            WCFieldCateID cate = WCFieldCateID.NULL;
            int seq = 0;
            foreach (WSField prField in m_rField)
            {
                if (prField.GetCateID() != cate)
                {
                    cate = prField.GetCateID();
                    seq = 0;
                }
                prField.Finial(seq);
                seq++;	//Field Seq
            }
        }

        /// <summary>
        /// 加入，带无入中的反追踪处理
        /// </summary>
        /// <param name="pField"></param>
        public void Add(WSField aField)
        {
            // When the group is full the field is dropped and the caller gets no signal; nothing
            // is renumbered here.
            if (!IsFull)
                m_rField.Add(aField);
        }
        /// <summary>
        /// 去处指定AMenu,就收目前的结果通常用在替换Add操作前
        /// 主要用于AMenu
        /// </summary>
        /// <param name="cs"></param>
        public void RemoveSideData(CARDSIDE cs)
        {
            // Walks backwards so RemoveAt does not shift items not yet visited; fields without bin
            // info are always kept.
            for (int nIdx = m_rField.Count - 1; nIdx >= 0; --nIdx)
            {
                if (m_rField[nIdx].GetBinInfo() != null)
                {
                    if (m_rField[nIdx].GetBinInfo().Side == cs)
                    {
                        m_rField.RemoveAt(nIdx);
                    }
                }
            }
        }
        #region ISerializable Member

        /// <summary>
        /// The key names written here must match the ones the deserialization constructor below
        /// reads, or restoring fails.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext sc)
        {
            info.AddValue("WSGroupShare.m_sg", m_sg);
            info.AddValue("WSGroupShare.m_nMaxCount", m_nMaxCount);
            info.AddValue("WSGroupShare.m_rField", m_rField);
        }

        public WSGroupShare(SerializationInfo info, StreamingContext ctxt)
        {
            m_sg = (SHARE_GROUP)info.GetValue("WSGroupShare.m_sg", typeof(SHARE_GROUP));
            m_nMaxCount = (int)info.GetValue("WSGroupShare.m_nMaxCount", typeof(int));
            m_rField = (List<WSField>)info.GetValue("WSGroupShare.m_rField", typeof(List<WSField>));
        }


        #endregion
        /// <summary>
        /// The cap is the integer value of the SHARE_GROUP_MAX_COUNT member; the field list starts
        /// empty.
        /// </summary>
        public WSGroupShare(SHARE_GROUP sg, SHARE_GROUP_MAX_COUNT nMaxCount)
        {
            m_nMaxCount = (int)nMaxCount;
            m_sg = sg;
            m_rField = new List<WSField>();
        }
        /// <summary>
        /// 按ID属性得到Field,如果不存在返回NULL
        /// </summary>
        /// <param name="fID"></param>
        /// <returns></returns>
        public WSField GetField(WCFieldID fID)
        {
            // Linear search that returns the first field with the ID.
            foreach (WSField wf in m_rField)
            {
                if (wf.GetID() == fID)
                    return wf;
            }
            return null;
        }
        /// <summary>
        /// 利用从MG中传出来的Field信息修改当前的信息
        /// 但是本身Field中的SEQ的数据并不会修改，因为这里的SEQ根据Array的序号来获得顺序
        /// </summary>
        /// <param name="aField"></param>
        public void Update(WSGroupShare otherws)
        {
            // Fields whose ID already exists are updated in place through WSField.Update. New IDs
            // are appended while there is room and dropped once the group is full. Finial then
            // renumbers the whole list.
            foreach (WSField field in otherws.m_rField)
            {
                WSField myField = GetField(field.GetID());
                if (myField != null)
                {
                    myField.Update(field);
                }
                else
                {
                    if (!IsFull)
                        m_rField.Add(field);
                }
            }
            Finial();
        }
        /// <summary>
        /// 根据提供的ID属性，移除指定ID！Number2的信息
        /// </summary>
        /// <param name="fID"></param>
        /// <returns></returns>
        public bool RemoveField(WCFieldID fID)
        {
            // Searches from the end, so it removes only the last field with the ID and returns
            // true; false when nothing matches.
            for (int nIdx = m_rField.Count - 1; nIdx >= 0; --nIdx)
            {
                if (m_rField[nIdx].GetID() == fID)
                {
                    m_rField.RemoveAt(nIdx);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 按序号去处
        /// </summary>
        /// <param name="nIdx"></param>
        /// <returns></returns>
        public bool RemoveAt(int nIdx)
        {
            // Returns false for an index at or past Count; otherwise it removes that position and
            // returns true.
            if (nIdx >= Count)
                return false;
            m_rField.RemoveAt(nIdx);
            return true;
        }
        /// <summary>
        /// 得道所有的FID
        /// </summary>
        public void GetAllFieldID(ref List<WCFieldID> lFieldID)
        {
            // Appends to the caller's list without clearing it first.
            foreach (WSField wsf in m_rField)
            {
                lFieldID.Add(wsf.GetID());
            }
        }
        /// <summary>
        /// 将所有的Field清除
        /// </summary>
        public void ClearField()
        {
            m_rField.Clear();
        }
        /// <summary>
        /// 得到最大量
        /// </summary>
        public int MaxCount
        {
            get
            {
                return m_nMaxCount;
            }
        }
        /// <summary>
        /// 判断是否填满
        /// 填满为True
        /// 未填满为FALSE
        /// </summary>
        public bool IsFull
        {
            get
            {
                // With a negative cap the group never fills; otherwise it is full once Count
                // reaches the cap, so a cap of 0 is always full.
                if (MaxCount < 0) return false;
                if (Count >= MaxCount)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// 返回当前field的总量
        /// </summary>
        public int Count
        {
            get
            {
                return m_rField.Count;
            }
        }
        /// <summary>
        /// 按序号取的Field，如果不存在返回NULL
        /// </summary>
        public WSField this[int nIdx]
        {
            get
            {
                // Reads outside the list return null and writes outside it are ignored, so neither
                // throws.
                if (nIdx >= m_rField.Count || nIdx < 0)
                    return null;
                return m_rField[nIdx];
            }
            set
            {
                if (nIdx < m_rField.Count && nIdx >= 0)
                {
                    m_rField[nIdx] = value;
                }
            }
        }
        public bool SetFieldString(WCFieldID fid, string strValue)
        {
            // Sets the value of the first field with the ID. If there is none, a new field is
            // created, but only when the group is not full. Returns false only in that full case.
            foreach (WSField field in m_rField)
            {
                if (field.GetID() == fid)
                {
                    field.SetValue(strValue);    //值类型为衙门修改
                    return true;
                }
            }
            if (!IsFull)
            {
                WSField fieldnew = new WSField(fid);
                fieldnew.SetValue(strValue);
                m_rField.Add(fieldnew);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 按照已知的类指针设置group
        /// </summary>
        /// <param name="rField"></param>
        /// <returns></returns>
        public bool SetField(ref WSField rField)
        {
            WCFieldID fieldID = rField.GetID();
            // Replaces the field with the same ID by the given object, which then moves to the end
            // of the list. Removing inside the foreach works only because the method returns
            // before the enumerator advances.
            foreach (WSField field in m_rField)
            {
                if (field.GetID() == fieldID)
                {
                    m_rField.Remove(field);
                    m_rField.Add(rField); 
                    return true;
                }
            }
            if (!IsFull)
            {
                m_rField.Add(rField);
                return true;
            }
            else
                return false;
        }
    };
    /// <summary>
    /// 单项目录集合- 表示 XML 中一项目录（Category）的 ID 和名字（EN & ZH word-type）
    /// </summary>
    [Serializable]
    public class CateItem : ISerializable
    {
        private string m_Name;
        private string m_ID;

        #region ISerializable Member

        public void GetObjectData(SerializationInfo info, StreamingContext sc)
        {
            info.AddValue("CateItem.m_Name", m_Name);
            info.AddValue("CateItem.m_ID", m_ID);
        }

        public CateItem(SerializationInfo info, StreamingContext ctxt)
        {
            m_Name = (string)info.GetValue("CateItem.m_Name", typeof(string));
            m_ID = (string)info.GetValue("CateItem.m_ID", typeof(string));
        }
        #endregion

        public CateItem()
        { }
        /// <summary>
        /// 名字
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        /// <summary>
        /// ID
        /// </summary>
        public string ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }
        /// <summary>
        /// Returns the name for display; items loaded by WSCateField.FromDBString carry only an ID,
        /// so this returns null for them.
        /// </summary>
        public override string ToString()
        {
            return m_Name;
        }
    };
    /// <summary>
    /// 目录类 
    /// </summary>
    [Serializable]
    public class WSCateField : ISerializable
    {
        private List<CateItem> m_rList;
        /// <summary>
        /// 这里指出这个category是否需要改正
        ///     如果食正常的Select即该方法始终返回FLASE
        ///     如果该选项中的数值ID大于Combobox中现有Item的数量，因可能在XML重新下载后ID号下降了
        /// </summary>
        private bool m_bNeedToModify;
        public bool IsNeedToModify
        {
            get
            {
                return m_bNeedToModify;
            }
            set
            {
                m_bNeedToModify = value;
            }
        }

        #region ISerializable Member

        public void GetObjectData(SerializationInfo info, StreamingContext sc)
        {
            // Same key-matching rule as in WSGroupShare: the constructor below reads these exact
            // names.
            info.AddValue("WSCateField.m_bNeedToModify", m_bNeedToModify);
            info.AddValue("WSCateField.m_rList", m_rList);
        }

        public WSCateField(SerializationInfo info, StreamingContext ctxt)
        {
            m_bNeedToModify = (bool)info.GetValue("WSCateField.m_bNeedToModify", typeof(bool));
            m_rList = (List<CateItem>)info.GetValue("WSCateField.m_rList", typeof(List<CateItem>));
        }
        #endregion

        public WSCateField()
        {
            // A new category list needs no correction.
            m_bNeedToModify = false;
            m_rList = new List<CateItem>();
        }
        /// <summary>
        /// 取得目前的存储量
        /// </summary>
        public int Count
        {
            get
            {
                return m_rList.Count;
            }
        }
        /// <summary>
        /// 按序号取值
        /// </summary>
        /// <param name="nIdx"></param>
        /// <returns></returns>
        public CateItem this[int nIdx]
        {
            // Indexes outside the list return null instead of throwing.
            get
            {
                if (nIdx < 0 || nIdx >= Count)
                {
                    return null;
                }
                return m_rList[nIdx];
            }
        }
        /// <summary>
        /// 加入操作
        /// </summary>
        /// <param name="strID"></param>
        /// <param name="strName"></param>
        public void AddCate(string strID, string strName)
        {
            // Always appends, even when the same ID is already present.
            CateItem ci = new CateItem();
            ci.ID = strID;
            ci.Name = strName;
            m_rList.Add(ci);
        }
        /// <summary>
        /// debug
        /// </summary>
        /// <returns></returns>
        public string ToText()
        {
            // Debug text: the display name of the CategoryID field and a colon, then the item
            // names separated by ';' with none after the last, so names a and b end in "a;b".
            String strText = XGlobalStorage.GetGlobalX().DisplayCard.FieldName(WCFieldID.CategoryID) + ": ";
            for (int nIdx = 0; nIdx < Count; nIdx++)
            {
                if (nIdx != Count - 1)
                {
                    strText = strText + m_rList[nIdx].Name + ";";
                }
                else
                    strText += m_rList[nIdx].Name;
            }
            return strText;
        }
        /// <summary>
        /// 清除里面所有的，主要用于MlG->AMenu
        /// </summary>
        public void RemoveAll()
        {
            m_rList.Clear();
        }
        /// <summary>
        /// 清除制定项
        /// </summary>
        /// <param name="nIdx"></param>
        public void RemoveItem(int nIdx)
        {
            // Indexes outside the list are ignored without error.
            if (nIdx < 0 || nIdx >= Count)
                return;
            m_rList.Remove(m_rList[nIdx]);
        }
        /// <summary>
        /// 系列化数据库的String
        /// </summary>
        /// <returns></returns>
        public string ToDBString()
        {
            // Every ID is followed by "@#", so IDs 3 and 7 give "3@#7@#". An empty list gives "",
            // and any null ID makes the whole result "" rather than a partial list.
            if (m_rList == null) return "";
            string strReturn = "";
            foreach (CateItem ci in m_rList)
            {
                if (ci.ID == null)
                    return "";
                strReturn = strReturn
                    + ci.ID + "@#";
            }
            return strReturn;
        }
        /// <summary>
        /// 解析数据库String
        /// </summary>
        /// <param name="strIDs"></param>
        public void FromDBString(string strIDs)
        {
            // Null or empty input leaves the list as it was; otherwise the list is replaced.
            // Splitting "3@#7@#" yields "3", "7" and an empty tail, which the length check skips,
            // so two items result. Loaded items carry only an ID and their names stay null.
            if (strIDs == null) return;
            if (strIDs.Length == 0) return;
            m_rList.Clear();
            string[] seperator = { "@#" };
            string[] SectionsString = strIDs.Split(seperator, StringSplitOptions.None);
            foreach (string strSec in SectionsString)
            {
                if (strSec.Length > 0)
                {
                    CateItem ci = new CateItem();
                    ci.ID = strSec;
                    m_rList.Add(ci);
                }
            }
        }
    };

}
