/*
 * Keeps a card's repeated data in two capacity-limited containers: WSGroups<T> holds a list of
 * groups addressed by a sequence number, and WSMultiField holds a flat list of fields addressed by
 * their field ID. A WCFieldID combines a category and a sequence, and WSField.GetCateID and
 * GetFieldSeq split it into those parts for every lookup, set and remove. A negative maximum count
 * means there is no limit. Update and MergeGroup bring in data from another container of the same
 * kind. Update ends with Finial, which renumbers the sequences and, for groups, drops the empty
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace WSBKernel
{
    /// <summary>
    /// A list of groups. Most methods cast each element to WSGroup with as, so they expect T to be
    /// WSGroup or derive from it.
    /// </summary>
    [Serializable]
    public class WSGroups<T> where T : ISerializable,new()
    {
        private List<T> m_rList;
        /// <summary>
        /// -1 means no limit: IsFull only reports true when MaxCount is zero or more, and Add and
        /// AddEmpty compare for equality, which a count can never reach at -1.
        /// </summary>
        private int m_nMaxCount = -1;        
        /// <summary>
        /// The key names must match the ones the serialization constructor reads back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext sc)
        {
            info.AddValue("WSGroups.m_rList", m_rList);
            info.AddValue("WSGroups.m_nMaxCount", m_nMaxCount);
        }
        public WSGroups(SerializationInfo info, StreamingContext ctxt)
        {
            m_rList = (List<T>)info.GetValue("WSGroups.m_rList", typeof(List<T>));
            m_nMaxCount = (int)info.GetValue("WSGroups.m_nMaxCount", typeof(int));
        }
        public WSGroups(int nMaxCount)
        {
            m_rList = new List<T>();
            m_nMaxCount = nMaxCount;
        }

        /// <summary>
        /// An index at or past Count does not reach that slot: a single empty group is appended and
        /// returned instead. For example, with Count 2 and nIdx 5 the new group lands at index 2.
        /// If the list is full, default(T) is returned.
        /// </summary>
        public T GetandInsert(int nIdx)
        {
            T retval = default(T);           
            if (nIdx >= Count)
            {
                int nNew = AddEmpty();
                if (nNew >= 0)
                    retval = this[nNew];
            }
            else
                retval = this[nIdx];

            return retval;
        }

        public int Add(T t)
        {
            if (MaxCount == Count)
                return -1;

            m_rList.Add(t);
            return m_rList.Count - 1;
        }

        /// <summary>
        /// Returns the new index, or -1 when Count has reached MaxCount.
        /// </summary>
        public int AddEmpty()
        {
            if (MaxCount == Count)
                return -1;

            // For a reference type default(T) is null, so a new T() is built; for a value type its
            // default value is stored.
            T wsgempty = (null != default(T)) ? default(T) : new T();
            m_rList.Add(wsgempty);
            return m_rList.Count - 1;
        }

        public int MaxCount
        {
            get
            {
                return m_nMaxCount;
            }
        }

        public int Count
        {
            get
            {
                return m_rList.Count;
            }
        }

        /// <summary>
        /// Indices at or past Count give default(T) rather than throwing.
        /// </summary>
        public T this[int nIdx]
        {
            get
            {
                if (nIdx < m_rList.Count)
                    return m_rList[nIdx];
                else
                    return default(T);
            }           
        }

        /// <summary>
        /// Walks from the end so that RemoveAt does not shift elements that have not been visited
        /// yet.
        /// </summary>
        public void RemoveSideData(CARDSIDE cs)
        {
            int ndx = m_rList.Count-1;
            while (ndx >= 0)
            {
                T t = m_rList[ndx];
                WSGroup wg = t as WSGroup;
                
                if (wg.CardSide == cs)
                {
                    m_rList.RemoveAt(ndx);
                }

                ndx--;
            }
        }

        /// <summary>
        /// Pairs groups by position, so group i of otherGroup updates group i here, and this list
        /// grows as needed. Finial then renumbers the groups and drops any that became empty.
        /// </summary>
        public void Update(WSGroups<T> otherGroup)
        {
            int ndx = 0;
            while (ndx < otherGroup.Count)
            {
                WSGroup mygroup;
                if (ndx < Count)
                {
                    mygroup = this[ndx] as WSGroup;
                }
                else
                {
                    // AddEmpty returns -1 when full; the other collection's remaining groups are
                    // then left out.
                    int nAddID = AddEmpty();
                    if (nAddID < 0)
                        break;
                    mygroup = this[nAddID] as WSGroup;
                }
                WSGroup othergroup = otherGroup[ndx] as WSGroup;
                mygroup.Update(othergroup);
                ndx++;
            }

            Finial();
        }
        /// <summary>
        /// Appends only those groups of otherGroup that are not Equal to any group already here.
        /// Each one takes the current Count as its sequence. Once IsFull is true, the rest are
        /// skipped. The element itself is added, and its sequence is changed in place.
        /// </summary>
        public void MergeGroup(WSGroups<T> otherGroup)
        {
            foreach (T wo in otherGroup.m_rList)
            {
				WSGroup otherinfo = wo as WSGroup;
                bool bfound = false;
                foreach (T w in m_rList)
                {
					WSGroup ninfo = w as WSGroup;

                    if (ninfo.Equals(otherinfo))
                    {
                        bfound = true;
                        break;
                    }
                }

                if (!bfound && !IsFull)
                {
                    otherinfo.SetSeq(m_rList.Count);
                    m_rList.Add(wo); 
                }
            }
        }

        public bool IsFull
        {
            get
            {
                if (Count >= MaxCount && MaxCount >= 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Walks from the front and steps on only past a kept group, so each group is given its
        /// index after the empty groups before it are removed.
        /// </summary>
        public void Finial()
        {
            int ndx = 0;
            while (ndx < m_rList.Count)
            {
                WSGroup wg = m_rList[ndx] as WSGroup;
                wg.Finial(ndx);
                if (wg.IsEmpty())
                {
                    m_rList.RemoveAt(ndx);
                }
                else
                    ndx++;
            }
        }

        /// <summary>
        /// The sequence in the field ID picks the group, and the category picks the slot in that
        /// group. The loop does not break, so every group whose current sequence matches is set,
        /// and retval comes from the last of them. With no match and room left, a new group is
        /// created and is kept only if its SetField succeeds. A sequence at or past a non-negative
        /// MaxCount returns false at once.
        /// </summary>
        public bool SetField(ref WSField rField)
        {
            WCFieldID wFieldID = rField.GetID();
            WCFieldCateID nCateID = WSField.GetCateID(wFieldID);
            ushort nSeq = WSField.GetFieldSeq(wFieldID);
            bool retval = false;

            if (nSeq < MaxCount || MaxCount < 0)
            {
                bool bFound = false;
                foreach (T w in m_rList)
                {
                    WSGroup wg = w as WSGroup;
                    if (wg.GetCurrSeq() == nSeq)
                    {
                        bFound = true;
                        retval = wg.SetField(nCateID, ref rField);
                    }
                }

                if (!bFound)
                {
                    if (!IsFull)
                    {
                        T wno = (null != default(T)) ? default(T) : new T();
                        WSGroup wgnew = wno as WSGroup;
                        retval = wgnew.SetField(nCateID, ref rField);
                        if (retval)
                            m_rList.Add(wno);
                    }
                }
            }
            else
            {
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Searches from the end and acts only on the first group whose sequence matches. That
        /// group is dropped once its last field is removed.
        /// </summary>
        public bool RemoveField(WCFieldID fID)
        {
            WCFieldCateID nCateID = WSField.GetCateID(fID);
            ushort nSeq = WSField.GetFieldSeq(fID);
            bool retval = false;            

            int nIndex = m_rList.Count - 1;
            while (nIndex >= 0)
            {
                T oldf = m_rList[nIndex];
                WSGroup wgOld = oldf as WSGroup;
                if (wgOld.GetCurrSeq() == nSeq)
                {
                    retval = wgOld.RemoveField(nCateID);
                    if (wgOld.Count == 0)
                        m_rList.Remove(oldf);

                    break;
                }
                nIndex--;
            }
           
            return retval;
        }

        public void Clear()
        {
            m_rList.Clear();
        }

        /// <summary>
        /// Returns null when no group has the sequence; otherwise the result is whatever that group
        /// holds for the category.
        /// </summary>
        public WSField GetField(WCFieldID fID)
        {
            WCFieldCateID nCateID = WSField.GetCateID(fID);
            ushort nSeq = WSField.GetFieldSeq(fID);

            foreach (T w in m_rList)
            {
                WSGroup wg = w as WSGroup;
                if (wg.GetCurrSeq() == nSeq)
                {
                    return wg[nCateID];
                }
            }
            return null;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it first.
        /// </summary>
        public void GetAllFieldID(ref List<WCFieldID> lFieldID)
        {
            foreach (T w in m_rList)
            {
                WSGroup g = w as WSGroup;
                g.GetAllFieldID(ref lFieldID);
            }
        }

        /// <summary>
        /// Each group's text is followed by CRLF, so an empty list gives an empty string.
        /// </summary>
        public string ToText()
        {
            string retval = "";
            foreach (T w in m_rList)
            {
                WSGroup g = w as WSGroup;
                retval += g.ToText() + "\r\n";
            }
            return retval;
        }

        /// <summary>
        /// Indices at or past Count are ignored.
        /// </summary>
        public void Remove(int nIdx)
        {
            if (nIdx < Count)
            {
                m_rList.RemoveAt(nIdx);
            }
        }
    }

    /// <summary>
    /// A flat list of fields. When m_nBaseCate is NULL, fields of any category may be mixed and are
    /// matched by full ID. Otherwise only fields of that one category are accepted and are matched
    /// by sequence.
    /// </summary>
    [Serializable]
    public class WSMultiField : ISerializable  
    {
        /// <summary>
        /// In mixed mode, each field whose ID is not already present is renumbered to the next free
        /// sequence of its category and then appended; the field object is changed in place. In
        /// single-category mode, fields are appended by position with no duplicate check, at most
        /// MaxCount minus Count of them. If that difference is zero or less, none are added.
        /// </summary>
        public void MergeGroup(WSMultiField otherGroup)
        {
            if (m_nBaseCate==WCFieldCateID.NULL)
            {
                foreach (WSField wo in otherGroup.m_rList)
                {
                    WSField other = GetField(wo.GetID());
                    if (other == null)
                    {
                        wo.SetSeq(WSField.GetFieldSeq(GetNewID(wo.GetCateID())));
                        m_rList.Add(wo);
                    }
                }
            }
            else
            {
                if (MaxCount >= 0)
                {
                    int nNums = MaxCount - m_rList.Count;
                    for (int i = 0; i < otherGroup.m_rList.Count && i<nNums; i++)
                    {                        
                        m_rList.Add(otherGroup[i]);
                    }
                }
                else
                {
                    foreach (WSField wo in otherGroup.m_rList)
                    {
                        m_rList.Add(wo);
                    }
                }
            }
        }

        /// <summary>
        /// With a base category, the new sequence is Count, and asking for any other category
        /// throws. In mixed mode it is the number of fields already in that category: with two
        /// fields of category A present, A gets sequence 2.
        /// </summary>
        public WCFieldID GetNewID(WCFieldCateID nCate)
        {
            if (m_nBaseCate != WCFieldCateID.NULL)
            {
                if (m_nBaseCate != nCate)
                {
                    throw new Exception("cate id not match");

                }
                return WSField.GetFieldID(nCate, Count);
            }
            else
            {
                int nseq = 0;
                foreach (WSField wo in m_rList)
                {
                    if (wo.GetCateID() == nCate)
                        nseq++;
                }
                return WSField.GetFieldID(nCate, nseq);

            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext sc)
        {
            info.AddValue("WSMultiField.m_nMaxCount", m_nMaxCount);
            info.AddValue("WSMultiField.m_nBaseCate", m_nBaseCate);
            info.AddValue("WSMultiField.m_rList", m_rList);
        }
        /// <summary>
        /// Fields whose category is in rSkipCate are ignored. A field with a matching ID is updated
        /// in place, and any other field is appended. Finial then sorts the list and renumbers it.
        /// </summary>
        public void Update(WSMultiField otherws, List<WCFieldCateID> rSkipCate = null)
        {
            foreach (WSField other in otherws.m_rList)
            {
                if (rSkipCate != null)
                {
                    bool bSkip = false;
                    foreach (WCFieldCateID nCate in rSkipCate)
                    {
                        if (other.GetCateID() == nCate)
                        {
                            bSkip = true;
                            break;
                        }
                    }
                    if (bSkip)
                        continue;
                    
                }

                WSField ws = GetField(other.GetID());
                if (ws != null)
                {
                    ws.Update(other);
                }
                else
                {
                    m_rList.Add(other);
                }
            }
            Finial();
        }

        private int m_nMaxCount = -1;
        private WCFieldCateID m_nBaseCate = WCFieldCateID.NULL;
        private List<WSField> m_rList = new List<WSField>();

        public WSMultiField(SerializationInfo info, StreamingContext ctxt)
        {
            m_nMaxCount = (int)info.GetValue("WSMultiField.m_nMaxCount", typeof(int));
            m_nBaseCate = (WCFieldCateID)info.GetValue("WSMultiField.m_nBaseCate", typeof(WCFieldCateID));
            m_rList = (List<WSField>)info.GetValue("WSMultiField.m_rList", typeof(List<WSField>));
        }
        public WSMultiField(int nMaxCount)
        {
            m_nMaxCount = nMaxCount;
        }
        public WSMultiField(int nMaxCount,WCFieldCateID nCateID)
        {
            m_nMaxCount = nMaxCount;
            m_nBaseCate = nCateID;
        }
        
        /// <summary>
        /// Fields without bin info are kept. The walk from the end keeps the removals from shifting
        /// fields that have not been visited yet.
        /// </summary>
        public void RemoveSideData(CARDSIDE cs)
        {
            int ndx = m_rList.Count-1;
            while (ndx >= 0)
            {
                WSField t = m_rList[ndx];
                if (t.GetBinInfo() != null)
                {
                    if (t.GetBinInfo().Side == cs)
                        m_rList.Remove(t);
                }
                ndx--;
            }
        }
        public bool IsFull
        {
            get
            {
                if (Count >= MaxCount && MaxCount >= 0)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// List.Sort uses the fields' default comparison. Sequences then restart at 0 each time the
        /// category changes, so sorted categories A, A, B get 0, 1, 0. This relies on the sort
        /// placing each category's fields next to each other; a category seen again after another
        /// would restart at 0.
        /// </summary>
        public void Finial()
        {
            m_rList.Sort();
            WCFieldCateID nLastCateID = WCFieldCateID.NULL;
            int nSeq = 0;
            foreach (WSField w in m_rList)
            {
                
                if (w.GetCateID() != nLastCateID)
                {
                    nLastCateID = w.GetCateID();
                    nSeq =0;
                }
                
                w.Finial(nSeq);
                nSeq++;
            }
        }
        public int MaxCount
        {
            get
            {
                return m_nMaxCount;
            }
        }
        public int Count
        {
            get
            {
                return m_rList.Count;
            }
        }
        /// <summary>
        /// The getter throws for an out-of-range index, as List does. The setter ignores indices at
        /// or past Count.
        /// </summary>
        public WSField this[int nIdx]
        {
            get
            {
                return m_rList[nIdx];
            }
            set
            {
                if (m_rList.Count > nIdx)
                {
                    m_rList[nIdx] = value;
                }
            }
        }

        public bool SetFieldString(WCFieldCateID nCateID, int nSeq, string strValue)
        {
            return SetFieldString(WSField.GetFieldID(nCateID, nSeq), strValue);
        }

        /// <summary>
        /// Returns false, without adding, when the list is full or when a base category is set and
        /// the field's category differs.
        /// </summary>
        public bool Add(WSField rField)
        {
            if (m_nBaseCate != WCFieldCateID.NULL)
            {
                if (rField.GetCateID() == m_nBaseCate)
                {
                    if (!IsFull)
                    {
                        m_rList.Add(rField);
                        return true;
                    }
                    return false;
                }

                return false;
            }
            else
            {
                if (!IsFull)
                {
                    m_rList.Add(rField);
                    return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Returns true when an existing field was updated or a new one was created. It returns
        /// false only when the category does not match the base or the list is full. With a base
        /// category, only the sequence is compared, since the category was already checked.
        /// </summary>
        public bool SetFieldString(WCFieldID  fid, string strValue)
        {
            if (m_nBaseCate != WCFieldCateID.NULL)
            {
                if (WSField.GetCateID(fid) == m_nBaseCate)
                {                    
                   
                    foreach (WSField w in m_rList)
                    {
                        if (w.GetSeq() == WSField.GetFieldSeq(fid))
                        {
                            w.SetValue(strValue);
                            return true;                          
                        }
                    
                    }

                    if (!IsFull)
                    {
                        WSField wf = new WSField(fid);
                        wf.SetValue(strValue);
                        m_rList.Add(wf);
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            else
            {
                foreach (WSField w in m_rList)
                {
                    if (w.GetID() == fid)
                    {
                        w.SetValue(strValue);
                        return true;
                    }

                }

                if (!IsFull)
                {
                    WSField wf = new WSField(fid);
                    wf.SetValue(strValue);
                    m_rList.Add(wf);
                }
                else
                    return false;
            }

            return true;
        }
        /// <summary>
        /// The old field with the same sequence (or the same ID in mixed mode) is removed before
        /// the capacity check. Replacing a field in a full list therefore still succeeds, because
        /// the removal frees a slot. The new field goes to the end of the list, not to the old
        /// field's position.
        /// </summary>
        public bool SetField(ref WSField rField)
        {
            if (m_nBaseCate != WCFieldCateID.NULL)
            {
                if (rField.GetCateID() == m_nBaseCate)
                {
                    int nIndex = m_rList.Count - 1;
                    while (nIndex >= 0)
                    {
                        WSField oldf = m_rList[nIndex];
                        if (oldf.GetSeq() == rField.GetSeq())
                        {
                            m_rList.Remove(oldf);
                            break;
                        }
                        nIndex--;
                    }

                    if (!IsFull)
                        m_rList.Add(rField);
                    else
                        return false;
                }
                else
                    return false;
            }
            else
            {
                int nIndex = m_rList.Count - 1;
                while (nIndex >= 0)
                {
                    WSField oldf = m_rList[nIndex];
                    if (oldf.GetID() == rField.GetID())
                    {
                        m_rList.RemoveAt(nIndex);
                        break;
                    }
                    nIndex--;
                }

                if (!IsFull)
                    m_rList.Add(rField);
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Removes only the last field with this ID and reports whether one was found.
        /// </summary>
        public bool RemoveField(WCFieldID fid)
        {
            int nIndex = m_rList.Count - 1;
            while (nIndex >= 0)
            {
                WSField oldf = m_rList[nIndex];
                if (oldf.GetID() == fid)
                {
                    m_rList.Remove(oldf);
                    return true;
                }
                nIndex--;
            }
            return false;
        }
        
        /// <summary>
        /// Returns the first field with this ID, or null.
        /// </summary>
        public WSField GetField(WCFieldID fID)
        {
            foreach (WSField w in m_rList)
            {
                if (w.GetID() == fID)
                {
                    return w;
                }
            }
            return null;
        }

        public void Clear()
        {
            m_rList.Clear();
        }

        /// <summary>
        /// Appends to the caller's list without clearing it first.
        /// </summary>
        public void GetAllField(ref List<WCFieldID> lFieldID)
        {
            foreach (WSField w in m_rList)
            {
                lFieldID.Add(w.GetID());
            }
        }


        /// <summary>
        /// Negative or out-of-range indices are ignored.
        /// </summary>
        public void RemoveAt(int nIdx)
        {
            if (!(nIdx < 0 || nIdx >= Count))
            {
                m_rList.RemoveAt(nIdx);            
            }
        }
		
    }

    /// <summary>
    /// Holds a card's field containers for derived classes. None has an initializer here, so each
    /// stays null until it is assigned.
    /// </summary>
    public class WSCardBase
    {
        protected WSGroupShare m_gsPhone;
        protected WSGroupShare m_gsEmail;
        protected WSGroupShare m_gsWeb;
        protected WSGroupShare m_gsIms;
        protected WSGroupShare m_gsAddr;

        protected WSCateField m_gsCate;
        protected WSGroupShare m_gsDate;
        protected WSMultiField m_gfPic;

        protected WSMultiField m_rNormalField;
        protected WSMultiField m_UserDefine;
        protected WSMultiField m_NickName;

        protected WSGroups<WSNameGroup> m_NameGroups;
        protected WSGroups<WSOrgianGroup> m_nOrganizations;
    }
}
