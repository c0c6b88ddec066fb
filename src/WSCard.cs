/*
 * Models a business card as typed fields kept in separate groups: names, organizations, phones,
 * emails, web, instant messaging, addresses, dates, nicknames, user-defined, general fields and
 * image file names. Reads, writes and removals through GetField, SetField and RemoveFieldByFieldID
 * pick the group from the field's category via GetShareGroupByCateID. Card images are copied or
 * written into CardID-based files under the global project and picture paths, and the picture
 * fields hold those paths without the project prefix. Merging, splitting, side switching and
 * clearing move fields and images between front and back, after which FinialCard and CheckCardSide
 * recompute whether the card is double-sided, single-sided or image-less. Cloning runs through
 * binary serialization that carries every group except the images, and recognition bin data is
 * packed as XML into the ExtraInfo field and restored by field ID.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using WSBUtility;

namespace WSBKernel
{
    /// <summary>
    /// GetObjectData and the (SerializationInfo, StreamingContext) constructor must use the same
    /// key strings, and Clone depends on both of them. CompareTo orders cards by the sort field
    /// held in global storage.
    /// </summary>
    [Serializable]
    public class WSCard : WSCardBase, IComparable, ISerializable
    {
        /// <summary>
        /// Purpose the card was built for. InitBasicField only creates an ID and times when this is
        /// CUF_INSTER_TO_DB, and IsValidate judges the card by it. It is serialized, and UpdateCard
        /// copies it.
        /// </summary>
        private CARD_USE_FOR m_stUserFor;
        /// <summary>
        /// Index of the selected email for MailSent and MailSentCaption. Both -1 and 0 pick the
        /// first address. It is not serialized, so a deserialized card or a clone starts again at
        /// -1 from this initializer.
        /// </summary>
        private int nDefaultMail = -1;
        /// <summary>
        /// Read from global storage on every call, so all cards sort by the same field, and
        /// changing it changes CompareTo for every card at once.
        /// </summary>
        public WCFieldID SortField
        {
            get {return XGlobalStorage.GetGlobalX().SortField;}
        }
        
        /// <summary>
        /// Each card is reduced to one string for the sort field, and the two strings are compared.
        /// A missing field or name counts as an empty string, which sorts before any non-empty
        /// value. Passing null or a non-WSCard throws ArgumentException, because the as cast yields
        /// null.
        /// </summary>
        public int CompareTo(object obj)
        {
            WSCard toBeCompared = obj as WSCard;
            if (toBeCompared != null)
            {
                String s1 = "";
                String s2 = "";
                // For name categories, the field's sequence number is used as an index into the
                // name groups, so sequence 1 reads each card's second name group. A card with
                // fewer groups contributes an empty string.
                if (WSField.GetCateID(SortField) == WCFieldCateID.Name)
                {
                    int nFieldIndex = WSField.GetFieldSeq(SortField);
                    if (nFieldIndex < this.Name.Count)
                    {
                        if (this.Name[nFieldIndex].Name != null)
                            s1 = this.Name[nFieldIndex].Name;
                    }
                    if (nFieldIndex < toBeCompared.Name.Count)
                    {
                        if (toBeCompared.Name[nFieldIndex].Name != null)
                            s2 = toBeCompared.Name[nFieldIndex].Name;
                    }
                }
                else
                {
                    // Other categories compare the fields' ToString text. A card without the field
                    // keeps s1 or s2 empty.
                    if (GetField(SortField) != null)
                        s1 = GetField(SortField).ToString();
                    if (toBeCompared.GetField(SortField) != null)
                        s2 = toBeCompared.GetField(SortField).ToString();
                }
                // The two-argument String.Compare is culture-sensitive and case-sensitive.
                return String.Compare(s1, s2);
            }
            else
            {
                throw new ArgumentException("Object is not a CompareWSCard");
            }
        }

        /// <summary>
        /// Scans the name groups in order. The first non-empty name marked CS_FRONT is returned at
        /// once. Otherwise the last non-empty CS_NOLINK name seen is returned, or null if there is
        /// none. Example: groups [NOLINK "A", NOLINK "B", BACK "C"] give "B".
        /// </summary>
        public string FrontName
        {
            get
            {
                string strOtherCandidate = null;
                if (m_NameGroups.Count > 0)
                {
                    for (int i = 0; i < m_NameGroups.Count; i++)
                    {
                        if (Name[i].Name != null && Name[i].Name.Length > 0)
                        {
                            if (Name[i].CardSide == CARDSIDE.CS_FRONT)
                            {
                                return Name[i].Name;
                            }
                            else if (Name[i].CardSide == CARDSIDE.CS_NOLINK)
                                strOtherCandidate = Name[i].Name;
                        }
                    }
                }
                return strOtherCandidate;
            }
        }


        /// <summary>
        /// Mirror of FrontName that looks for CS_BACK. Example: groups [NOLINK "A", FRONT "B"] give
        /// "A", because the front name is passed over and "A" is the only unlinked candidate.
        /// </summary>
        public string BackName
        {
            get
            {
                string strOtherCandidate = null;
                if (m_NameGroups.Count > 0)
                {
                    for (int i = 0; i < m_NameGroups.Count; i++)
                    {
                        if (Name[i].Name != null && Name[i].Name.Length > 0)
                        {
                            if (Name[i].CardSide == CARDSIDE.CS_BACK)
                            {
                                return Name[i].Name;
                            }
                            else if (Name[i].CardSide == CARDSIDE.CS_NOLINK)
                                strOtherCandidate = Name[i].Name;
                        }
                    }
                }
                return strOtherCandidate;
            }
        }

        /// <summary>
        /// Short label for the card. It returns the first non-empty name of any side, else the
        /// first organization whose ToString is non-empty, else an empty string, so it never
        /// returns null.
        /// </summary>
        public string Tag
        {
            get
            {
                if (m_NameGroups.Count > 0)
                {
                    for (int i = 0; i < m_NameGroups.Count; i++)
                    {
                        if (Name[i].Name != null && Name[i].Name.Length > 0)
                        {
                            return Name[i].Name;
                        }
                    }
                }

                for (int i = 0; i < m_nOrganizations.Count; i++)
                {
                    string strOrg = m_nOrganizations[i].ToString();
                    if (strOrg != null && strOrg.Length > 0)
                    {
                        return strOrg;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Combines the first non-empty name with the first non-empty organization as name(org). A
        /// null name concatenates as empty, so a card with only the organization "Acme" gives
        /// "(Acme)". A card with a name but no organization returns just the name, and a card with
        /// neither returns null.
        /// </summary>
        public string TagFull
        {
            get
            {
                string strName = null;
                if (m_NameGroups.Count > 0)
                {
                    for (int i = 0; i < m_NameGroups.Count; i++)
                    {
                        if (Name[i].Name != null && Name[i].Name.Length > 0)
                        {
                            strName = Name[i].Name;
                            break;
                        }
                    }
                }

                string strOrg = null;
                // After this loop, strOrg holds the last value read even when none was non-empty,
                // which is why it is tested again below.
                for (int i = 0; i < m_nOrganizations.Count; i++)
                {
                    strOrg = m_nOrganizations[i].ToString();
                    if (strOrg != null && strOrg.Length > 0)
                        break;
                }
                if (strOrg != null && strOrg.Length > 0)
                {
                    return strName + "(" + strOrg + ")";
                }
                else
                    return strName;
            }

        }

        /// <summary>
        /// Plain-text summary of names, organizations, phones and addresses, in that order, with
        /// whatever separators each group's ToText adds.
        /// </summary>
        public string ToSimpText()
        {
            string szText = "";
            szText += Name.ToText();
            szText += Organization.ToText();
            szText += Phone.ToText();
            szText += Address.ToText();


            return szText;
        }

        /// <summary>
        /// Fuller text than ToSimpText: it adds email, web, corporate number, instant messaging,
        /// dates, categories, times and the note. Single fields are added only when present. CRLF
        /// follows the corporate number, the categories and the modify time, and the note is
        /// preceded by CRLF, so a card without a note ends right after its creation time text.
        /// </summary>
        public string ToText()
        {
            string szText = "";

            szText += Name.ToText();
            szText += Organization.ToText();
            szText += Phone.ToText();
            szText += Address.ToText();
            szText += EMail.ToText();
            szText += Web.ToText();


            WSField result = this[WCFieldID.Corpate_Number];
            if (result != null)
                szText += result.ToText() + "\r\n";
            szText += Ims.ToText();
            szText += Date.ToText();


            szText += Category.ToText() + "\r\n";

            result = this[WCFieldID.Mdy_Time];
            if (result != null)
                szText += result.ToText() + "\r\n";
            result = this[WCFieldID.Crt_Time];
            if (result != null)
                szText += result.ToText();
            result = this[WCFieldID.Note];
            if (result != null)
                szText += "\r\n" + result.ToText();


            return szText;
        }

        /// <summary>
        /// Tag followed by the selected email in parentheses. For example, Tag "Lee" with selected
        /// address "x" gives "Lee(x)". The result is an empty string when the card has no email.
        /// </summary>
        public string MailSentCaption
        {
            get {
                if (MailSentCount > 0)
                {
                    if (nDefaultMail <= 0)
                    {
                        return Tag + "(" + MailSentByIdx(0) + ")";
                    }
                    else
                    {
                        return Tag + "(" + MailSentByIdx(nDefaultMail) + ")";
                    }                    
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Number of email entries, taken from the email group's Count.
        /// </summary>
        public int MailSentCount
        {
            get
            {
                return m_gsEmail.Count;                
            }
        }

        /// <summary>
        /// Reads one email through the group's indexer and returns an empty string when that entry
        /// is null. Callers in this class pass either 0 or nDefaultMail.
        /// </summary>
        public string MailSentByIdx(int nIdx)
        {
            WSField fld = m_gsEmail[nIdx];
            if (fld != null)
            {
                return (fld.ToString());
            }
            return "";
        }

        /// <summary>
        /// Advances the selected email and wraps to 0 after the last one. With three emails the
        /// index goes -1, 0, 1, 2, 0. Since -1 and 0 both select the first address, the first call
        /// on a fresh card leaves the visible selection unchanged. With one email the index is
        /// pinned to 0, and with none it is left as is.
        /// </summary>
        public void PlusMailSentIdx()
        {
            if (MailSentCount > 1)
            {
                if (nDefaultMail < (MailSentCount - 1))
                {
                    nDefaultMail++;                    
                }
                else
                {
                    nDefaultMail = 0;
                }
            }
            else if ( MailSentCount == 1)
            {
                nDefaultMail = 0; 
            }
        }
        /// <summary>
        /// An out-of-range index, including a negative one, is ignored and the current selection
        /// stays.
        /// </summary>
        public void SetCurrMailSentIdx(int nIdx)
        {
            if ( nIdx < MailSentCount && nIdx >= 0)           
                nDefaultMail = nIdx;
        }
        /// <summary>
        /// Returns the selected email address itself, using the same selection rule as
        /// MailSentCaption, or an empty string when there are no emails.
        /// </summary>
        public string MailSent
        {
            get
            {
                if (MailSentCount > 0)
                {
                    if (nDefaultMail <= 0)
                    {
                        return MailSentByIdx(0);
                    }
                    else
                    {
                        return MailSentByIdx(nDefaultMail);
                    }
                } 
                else
                    return "";
            }
        }

        public void RemoveAttmentFile()
        { 
        }

        public string GetText()
        {
            return "";
        }

        public string GeneralAttachmentText
        {
            get
            {
                return "";
            }
        }

        
        /// <summary>
        /// Writes each field group under a fixed key, and the deserializing constructor reads the
        /// same keys, so a key renamed or added here must change there too. The image group m_gfPic
        /// and nDefaultMail are not written, which is why clones lose their images unless Clone
        /// puts them back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext sc)
        {
            info.AddValue("WSCard.m_gsPhone", m_gsPhone);
            info.AddValue("WSCard.m_gsEmail", m_gsEmail);
            info.AddValue("WSCard.m_gsWeb", m_gsWeb);
            info.AddValue("WSCard.m_gsIms", m_gsIms);
            info.AddValue("WSCard.m_gsAddr", m_gsAddr);
            info.AddValue("WSCard.m_gsCate", m_gsCate);
            info.AddValue("WSCard.m_gsDate", m_gsDate);
            info.AddValue("WSCard.m_rNormalField", m_rNormalField);
            info.AddValue("WSCard.m_UserDefine", m_UserDefine);
            info.AddValue("WSCard.m_NickName", m_NickName);
            info.AddValue("WSCard.m_NameGroups", m_NameGroups);
            info.AddValue("WSCard.m_nOrganizations", m_nOrganizations);
            info.AddValue("WSCard.m_stUserFor", m_stUserFor);

        }

        /// <summary>
        /// Makes this card a copy of rCard's content while keeping its own identity. Images are
        /// copied first, while this card's CardID still names the target files, so each non-empty
        /// rCard image becomes this card's own CardID-based file. An image that rCard lacks leaves
        /// this card's matching image alone.
        /// </summary>
        public void ReplaceFromCard(WSCard rCard)
        {
            if (rCard.Front_Pic.Length > 0)
                UpdateImage(rCard.Front_Pic, CardImageType.CIT_FRONT);
            if (rCard.Back_Pic.Length > 0)
                UpdateImage(rCard.Back_Pic, CardImageType.CIT_BACK);
            if (rCard.Logo.Length > 0)
                UpdateImage(rCard.Logo, CardImageType.CIT_LOGO);

            // Passing false keeps the image fields that were just updated above; this card's own ID
            // and times are put back after the clear.
            WSField fldID = this[WCFieldID.Card_ID], fldCrt = this[WCFieldID.Crt_Time], fldMdy = this[WCFieldID.Mdy_Time];
            ClearField(false);
            SetField(ref fldID);
            SetField(ref fldCrt);
            SetField(ref fldMdy);
            // Every other field of rCard is then set on this card. Image names, times and ID are
            // skipped so the values restored just above are not replaced by rCard's.
            List<WCFieldID> lFID = new List<WCFieldID>();
            rCard.GetAllFieldID(ref lFID);
            foreach (WCFieldID fid in lFID)
            {
                WSField fld = rCard.GetField(fid);
                bool bSkip = false;
                switch (fld.GetCateID())
                {
                    case WCFieldCateID.Pic_Name:
                    case WCFieldCateID.Logo_Pic_Name:
                    case WCFieldCateID.Mdy_Time:
                    case WCFieldCateID.Crt_Time:
                    case WCFieldCateID.Card_ID:
                        bSkip = true;
                        break;
                }
                if (!bSkip && fld != null)
                    SetField(ref fld);
            }
        }

        /// <summary>
        /// Removes every field whose side is the chosen one, plus that side's image, then
        /// FinialCard recomputes the side type. CS_NOLINK fields are kept. For example, clearing
        /// the front of a double-sided card that keeps its back image leaves a single-sided card.
        /// The IDs are gathered into a list first so removals do not disturb the enumeration.
        /// </summary>
        public void ClearSideField(bool bFront)
        {
            List<WCFieldID> lFID = new List<WCFieldID>();
            GetAllFieldID(ref lFID);
            foreach (WCFieldID fid in lFID)
            {
                WSField fld = GetField(fid);
                if (bFront)
                {
                    if (fld.Side == CARDSIDE.CS_FRONT)
                        RemoveFieldByFieldID(fid);
                }
                else
                {
                    if (fld.Side == CARDSIDE.CS_BACK)
                        RemoveFieldByFieldID(fid);
                }
            }
            if (bFront)
                UpdateImage("", CardImageType.CIT_FRONT);
            else
                UpdateImage("", CardImageType.CIT_BACK);
            FinialCard();
        }

        /// <summary>
        /// Moves a single-sided card's content to the given side. A double-sided or image-less card
        /// returns false and nothing changes. Every field is told the new side, and then the image
        /// and the recognition charset follow.
        /// </summary>
        public bool SwitchSide(bool bFront)
        {
            if (CardSideType != CARD_SIDE_TYPE.CST_SINGLE)
                return false;

            List<WCFieldID> lFID = new List<WCFieldID>();
            GetAllFieldID(ref lFID);
            foreach (WCFieldID fid in lFID)
            {
                WSField fld = GetField(fid);
                fld.SwitchSide(bFront);
            }

            // Moving to the front copies the back image into the front slot file and only then
            // deletes the back image; a card that already has a front image keeps it untouched.
            // Moving to the back does the reverse whenever a front image exists.
            if (bFront)
            {
                if (Front_Pic.Length == 0 && Back_Pic.Length > 0)
                {
                    UpdateImage(Back_Pic, CardImageType.CIT_FRONT);
                    UpdateImage("", CardImageType.CIT_BACK);
                }
            }
            else
            {
                if (Front_Pic.Length > 0)
                {
                    UpdateImage(Front_Pic, CardImageType.CIT_BACK);
                    UpdateImage("", CardImageType.CIT_FRONT);
                }
            }

            // The recognition charset follows the same way. Toward the front, it is copied only if
            // the front field is absent. Toward the back, the front value overwrites the back
            // value whenever a front field exists.
            WSField fldFrontCharSet = this[WCFieldID.Recognize_charset_front];
            WSField fldBackCharSet = this[WCFieldID.Recognize_charset_back];
            if (bFront)
            {
                if (fldFrontCharSet == null && fldBackCharSet != null)
                    FrontRecogCharSet = BackRecogCharSet;
            }
            else
            {
                if (fldFrontCharSet != null)
                    BackRecogCharSet = FrontRecogCharSet;
            }
            return true;
        }

        /// <summary>
        /// True when the card has at least one email. The two properties below make the same test
        /// for addresses and web entries.
        /// </summary>
        public bool IsEmailable
        {
            get { return EMail.Count > 0; }
        }

        public bool IsGoogleAddressable
        {
            get { return Address.Count > 0; }
        }

        public bool IsOpenBrowserable
        {
            get { return Web.Count > 0; }
        }

        /// <summary>
        /// Two cards can merge unless either one is double-sided, so single-sided and image-less
        /// cards both qualify.
        /// </summary>
        public bool IsMergeable(WSCard otherCard)
        {
            if (CardSideType == CARD_SIDE_TYPE.CST_DOUBLE)
                return false;
            if (otherCard.CardSideType == CARD_SIDE_TYPE.CST_DOUBLE)
                return false;
            return true;
        }

        public bool IsSplitteable()
        {
            return CardSideType == CARD_SIDE_TYPE.CST_DOUBLE;
        }

        /// <summary>
        /// Folds otherCard into this card as its back side. SwitchSide is called on this card
        /// toward the front and on otherCard toward the back; it only acts on single-sided cards,
        /// and its results are ignored. otherCard is itself changed by that call. Each group then
        /// merges otherCard's entries, with general fields merged through m_rNormalField.
        /// </summary>
        public bool MergeCard(WSCard otherCard)
        {
            if (!IsMergeable(otherCard))
                return false;

            SwitchSide(true);
            otherCard.SwitchSide(false);
            Name.MergeGroup(otherCard.Name);
            Organization.MergeGroup(otherCard.Organization);
            Phone.MergeGroup(otherCard.Phone);
            Web.MergeGroup(otherCard.Web);
            Ims.MergeGroup(otherCard.Ims);
            EMail.MergeGroup(otherCard.EMail);
            Address.MergeGroup(otherCard.Address);
            Date.MergeGroup(otherCard.Date);
            m_rNormalField.MergeGroup(otherCard.m_rNormalField);
            NickName.MergeGroup(otherCard.NickName);
            UserDefine.MergeGroup(otherCard.UserDefine);
            // This card takes otherCard's back image. If otherCard has none, Back_Pic is an empty
            // string and the call removes any back image this card had. The logo is taken only
            // when this card lacks one, and FinialCard then recomputes the side type, for example
            // CST_DOUBLE when both front and back images are present.
            UpdateImage(otherCard.Back_Pic, CardImageType.CIT_BACK);
            if (Logo.Length == 0 && otherCard.Logo.Length > 0)
                UpdateImage(otherCard.Logo, CardImageType.CIT_LOGO);
            FinialCard();
            return true;
        }

        /// <summary>
        /// Splits a double-sided card into two. The clone gets a new ID, new times and copies of
        /// all images; then this card drops its back data and the clone drops its front data. When
        /// the card is not double-sided, it returns false and sets otherCard to null.
        /// </summary>
        public bool SplitCard(out WSCard otherCard)
        {
            if (!IsSplitteable())
            {
                otherCard = null;
                return false;
            }
            otherCard = Clone(true);
            RemoveSideData(CARDSIDE.CS_BACK);
            otherCard.RemoveSideData(CARDSIDE.CS_FRONT);
            return true;
        }

        /// <summary>
        /// Overwrites this card's groups with otherCard's through each group's Update while keeping
        /// this card's object. The nickname and user-define groups pass null as the second
        /// argument, and the general fields pass lKeep, which holds the Card_ID and Crt_Time
        /// categories.
        /// </summary>
        public void UpdateCard(WSCard otherCard, bool bUpdateImage)
        {
            m_stUserFor = otherCard.m_stUserFor;
            Name.Update(otherCard.Name);
            Organization.Update(otherCard.Organization);
            Phone.Update(otherCard.Phone);
            Web.Update(otherCard.Web);
            Ims.Update(otherCard.Ims);
            Address.Update(otherCard.Address);
            EMail.Update(otherCard.EMail);
            Date.Update(otherCard.Date);
            NickName.Update(otherCard.NickName, null);
            UserDefine.Update(otherCard.UserDefine, null);

            List<WCFieldCateID> lKeep = new List<WCFieldCateID>();
            lKeep.Add(WCFieldCateID.Card_ID);
            lKeep.Add(WCFieldCateID.Crt_Time);
            m_rNormalField.Update(otherCard.m_rNormalField, lKeep);

            // Images are replaced only when bUpdateImage is true. An empty image path on otherCard
            // then removes this card's matching image, since UpdateImage given an empty string
            // deletes.
            if (bUpdateImage)
            {
                UpdateImage(otherCard.Front_Pic, CardImageType.CIT_FRONT);
                UpdateImage(otherCard.Back_Pic, CardImageType.CIT_BACK);
                UpdateImage(otherCard.Logo, CardImageType.CIT_LOGO);
            }
        }

        /// <summary>
        /// Drops the given side's entries from each field group and clears that side's image. The
        /// general fields and the categories are left alone, and passing CS_NOLINK removes no
        /// image.
        /// </summary>
        public void RemoveSideData(CARDSIDE cs)
        {
            Name.RemoveSideData(cs);
            Organization.RemoveSideData(cs);
            Phone.RemoveSideData(cs);
            Web.RemoveSideData(cs);
            Ims.RemoveSideData(cs);
            Address.RemoveSideData(cs);
            EMail.RemoveSideData(cs);
            Date.RemoveSideData(cs);
            NickName.RemoveSideData(cs);
            UserDefine.RemoveSideData(cs);
            if (cs == CARDSIDE.CS_BACK)
                UpdateImage("", CardImageType.CIT_BACK);
            if (cs == CARDSIDE.CS_FRONT)
                UpdateImage("", CardImageType.CIT_FRONT);
        }

        /// <summary>
        /// Deletes the card's image files from disk but leaves the picture fields naming them. All
        /// errors are swallowed, and because one try block covers all three deletes, a failure on
        /// the front file skips the back and the logo.
        /// </summary>
        public void WasteCard()
        {
            try
            {
                if (Front_Pic.Length > 0)
                    File.Delete(Front_Pic);
                if (Back_Pic.Length > 0)
                    File.Delete(Back_Pic);
                if (Logo.Length > 0)
                    File.Delete(Logo);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Blanks the picture fields whose files are gone, then derives the side type from which of
        /// the front and back images remain: both give CST_DOUBLE, either one gives CST_SINGLE, and
        /// none gives CST_NOCARD. The logo plays no part.
        /// </summary>
        private void CheckCardSide()
        {
            // Front_Pic returns an empty string once the field value is blanked, so the side tests
            // below treat that image as absent.
            if (Front_Pic.Length > 0 && !File.Exists(Front_Pic))
            {
                WSField fld = GetField(WCFieldID.Front_Pic_Name);
                fld.SetValue("");
            }
            if (Back_Pic.Length > 0 && !File.Exists(Back_Pic))
            {
                WSField fld = GetField(WCFieldID.Back_Pic_Name);
                fld.SetValue("");
            }

            if (Front_Pic.Length > 0)
            {
                if (Back_Pic.Length > 0)
                    CardSideType = CARD_SIDE_TYPE.CST_DOUBLE;
                else
                    CardSideType = CARD_SIDE_TYPE.CST_SINGLE;
            }
            else
            {
                if (Back_Pic.Length > 0)
                    CardSideType = CARD_SIDE_TYPE.CST_SINGLE;
                else
                    CardSideType = CARD_SIDE_TYPE.CST_NOCARD;
            }
        }

        /// <summary>
        /// Runs each group's Finial step and then CheckCardSide. ClearSideField, MergeCard and
        /// PackExtraInfo call it after changing fields or images, so the stored side type matches
        /// the images.
        /// </summary>
        private void FinialCard()
        {
            m_NameGroups.Finial();
            m_nOrganizations.Finial();
            m_gsPhone.Finial();
            m_gsAddr.Finial();
            m_gsDate.Finial();
            m_gsEmail.Finial();
            m_gsIms.Finial();
            m_gsWeb.Finial();
            m_UserDefine.Finial();
            m_NickName.Finial();
            CheckCardSide();
        }

        /// <summary>
        /// Builds a new card holding only this card's company data. Returns null when Clone fails.
        /// </summary>
        public WSCard CloneSameCompany()
        {
            WSCard card = Clone(false);
            if (card == null)
                return null;
            card.RemoveNonCompanyField();
            return card;
        }

        /// <summary>
        /// Runs on a fresh Clone(false), which deserialization gave a new image group. WasteCard
        /// here therefore finds no image paths and deletes none of the source card's files.
        /// </summary>
        private void RemoveNonCompanyField()
        {
            WasteCard();
            List<WCFieldID> lFID = new List<WCFieldID>();
            GetAllFieldID(ref lFID);
            foreach (WCFieldID fid in lFID)
            {
                // Company fields are kept but lose their recognition bin data. The office address
                // keeps its bin data except the rectangle. Bookkeeping fields stay as they are,
                // and any other field is removed.
                switch (WSField.GetCateID(fid))
                {
                    case WCFieldCateID.Company:
                    case WCFieldCateID.Office_TEL:
                    case WCFieldCateID.Company_Main_TEL:
                    case WCFieldCateID.Office_FAX:
                    case WCFieldCateID.Office_Web:
                    case WCFieldCateID.Corpate_Number:
                        Field(fid).ClearBinInfo();
                        break;
                    case WCFieldCateID.Office_Address:
                        Field(fid).GetBinInfo().ClearRect();
                        break;
                    case WCFieldCateID.Mdy_Time:
                    case WCFieldCateID.Crt_Time:
                    case WCFieldCateID.Recognize_charset:
                    case WCFieldCateID.Status:
                    case WCFieldCateID.CategoryID:
                    case WCFieldCateID.Card_ID:
                    case WCFieldCateID.Create_Type:
                    case WCFieldCateID.CardSideType:
                    case WCFieldCateID.LabelID:
                        break;
                    default:
                        RemoveFieldByFieldID(fid);
                        break;
                }
            }
            // The result is marked as an image-less, typed, read card, and its modify time is
            // refreshed. The creation time was already renewed by Clone, so UpdateTime(false)
            // leaves it.
            CardSideType = CARD_SIDE_TYPE.CST_NOCARD;
            CreateType = CARD_CREATE_TYPE.CCT_TYPE;
            CardStauts = CARD_STATUS.CC_READ;
            UpdateTime(false);
        }

        /// <summary>
        /// Deep-copies the card by binary serialization through a memory stream. The copy gets a
        /// new CardID and fresh creation and modify times, so it never shares identity with the
        /// source. Image fields are not serialized, so with bWithImage the images are copied to
        /// files named after the new ID; without it the clone has no images.
        /// </summary>
        public WSCard Clone(bool bWithImage)
        {
            if (!typeof(WSCard).IsSerializable)
                return null;

            BinaryFormatter formatter = new BinaryFormatter();
            using (Stream stream = new MemoryStream())
            {
                // Errors while serializing are outside the try and reach the caller. Only failures
                // in deserialization and the steps after it turn into a null result.
                formatter.Serialize(stream, this);
                stream.Seek(0, SeekOrigin.Begin);
                try
                {
                    WSCard card = (WSCard)formatter.Deserialize(stream);
                    // CreateID(true) must come before UpdateImage, because image file names are
                    // built from the clone's CardID.
                    card.CreateID(true);
                    card.UpdateTime(true);
                    if (bWithImage)
                    {
                        card.UpdateImage(Front_Pic, CardImageType.CIT_FRONT);
                        card.UpdateImage(Back_Pic, CardImageType.CIT_BACK);
                        card.UpdateImage(Logo, CardImageType.CIT_LOGO);
                    }
                    return card;
                }
                catch (System.Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads the groups back under the keys GetObjectData wrote. The card gets a new, empty
        /// image group, since image names are not serialized.
        /// </summary>
        public WSCard(SerializationInfo info, StreamingContext ctxt)
        {
            m_gsPhone = (WSGroupShare)info.GetValue("WSCard.m_gsPhone", typeof(WSGroupShare));
            m_gsEmail = (WSGroupShare)info.GetValue("WSCard.m_gsEmail", typeof(WSGroupShare));
            m_gsWeb = (WSGroupShare)info.GetValue("WSCard.m_gsWeb", typeof(WSGroupShare));
            m_gsIms = (WSGroupShare)info.GetValue("WSCard.m_gsIms", typeof(WSGroupShare));
            m_gsAddr = (WSGroupShare)info.GetValue("WSCard.m_gsAddr", typeof(WSGroupShare));
            m_gsCate = (WSCateField)info.GetValue("WSCard.m_gsCate", typeof(WSCateField));
            m_gsDate = (WSGroupShare)info.GetValue("WSCard.m_gsDate", typeof(WSGroupShare));
            m_rNormalField = (WSMultiField)info.GetValue("WSCard.m_rNormalField", typeof(WSMultiField));
            m_UserDefine = (WSMultiField)info.GetValue("WSCard.m_UserDefine", typeof(WSMultiField));
            m_NickName = (WSMultiField)info.GetValue("WSCard.m_NickName", typeof(WSMultiField));
            m_NameGroups = (WSGroups<WSNameGroup>)info.GetValue("WSCard.m_NameGroups", typeof(WSGroups<WSNameGroup>));
            m_nOrganizations = (WSGroups<WSOrgianGroup>)info.GetValue("WSCard.m_nOrganizations", typeof(WSGroups<WSOrgianGroup>));
            m_stUserFor = (CARD_USE_FOR)info.GetValue("WSCard.m_stUserFor", typeof(CARD_USE_FOR));
            m_gfPic = new WSMultiField((int)SHARE_GROUP_MAX_COUNT.SGMC_IMGFILE);
        }
        /// <summary>
        /// Builds empty groups sized by their maximum counts and creates the basic fields, plus an
        /// ID and times for CUF_INSTER_TO_DB cards. It then applies the label, the optional
        /// category, the status, the side type and the creation type. A null or empty stCateID adds
        /// no category.
        /// </summary>
        public WSCard(CARD_USE_FOR cuf,
                       string stCateID, 
                       WCLabelID nLabelID, 
                       CARD_STATUS css,
                       CARD_SIDE_TYPE cst, 
                       CARD_CREATE_TYPE cct)
        {
            m_stUserFor = cuf;
            m_gsPhone = new WSGroupShare(SHARE_GROUP.SG_PHONE, SHARE_GROUP_MAX_COUNT.SGMC_PHONE);
            m_gsEmail = new WSGroupShare(SHARE_GROUP.SG_EMAIL, SHARE_GROUP_MAX_COUNT.SGMC_EMAIL);
            m_gsWeb = new WSGroupShare(SHARE_GROUP.SG_WEB, SHARE_GROUP_MAX_COUNT.SGMC_WEB);
            m_gsIms = new WSGroupShare(SHARE_GROUP.SG_IMS, SHARE_GROUP_MAX_COUNT.SGMC_IMS);
            m_gsAddr = new WSGroupShare(SHARE_GROUP.SG_ADDRESS, SHARE_GROUP_MAX_COUNT.SGMC_ADDRESS);
            m_gsDate = new WSGroupShare(SHARE_GROUP.SG_DATE, SHARE_GROUP_MAX_COUNT.SGMC_DATE);
            m_rNormalField = new WSMultiField((int)SHARE_GROUP_MAX_COUNT.SGMC_NORMAL);
            m_NameGroups = new WSGroups<WSNameGroup>((int)SHARE_GROUP_MAX_COUNT.SGMC_NAME);
            m_nOrganizations = new WSGroups<WSOrgianGroup>((int)SHARE_GROUP_MAX_COUNT.SGMC_COMPANY);
            m_NickName = new WSMultiField((int)SHARE_GROUP_MAX_COUNT.SGMC_NICKNAME, WCFieldCateID.Nick_Name);
            m_UserDefine = new WSMultiField((int)SHARE_GROUP_MAX_COUNT.SGMC_USERDEFINE);
            m_gsCate = new WSCateField();
            m_gfPic = new WSMultiField((int)SHARE_GROUP_MAX_COUNT.SGMC_IMGFILE);
            InitBasicField(true, true);

            LabelID = nLabelID;
            if (stCateID != null && stCateID.Length > 0)
                Category.AddCate(stCateID, null);

            CardStauts = css;
            CardSideType = cst;
            CreateType = cct;
            nDefaultMail = -1;
        }
        /// <summary>
        /// Builds the same groups and basic fields as the full constructor without setting the
        /// label, category, status, side type or creation type.
        /// </summary>
        public WSCard(CARD_USE_FOR cuf) 
        {
            m_stUserFor = cuf;
            m_gsPhone = new WSGroupShare(SHARE_GROUP.SG_PHONE, SHARE_GROUP_MAX_COUNT.SGMC_PHONE);
            m_gsEmail = new WSGroupShare(SHARE_GROUP.SG_EMAIL, SHARE_GROUP_MAX_COUNT.SGMC_EMAIL);
            m_gsWeb = new WSGroupShare(SHARE_GROUP.SG_WEB, SHARE_GROUP_MAX_COUNT.SGMC_WEB);
            m_gsIms = new WSGroupShare(SHARE_GROUP.SG_IMS, SHARE_GROUP_MAX_COUNT.SGMC_IMS);
            m_gsAddr = new WSGroupShare(SHARE_GROUP.SG_ADDRESS, SHARE_GROUP_MAX_COUNT.SGMC_ADDRESS);
            m_gsDate = new WSGroupShare(SHARE_GROUP.SG_DATE, SHARE_GROUP_MAX_COUNT.SGMC_DATE);
            m_rNormalField = new WSMultiField((int)SHARE_GROUP_MAX_COUNT.SGMC_NORMAL);
            m_NameGroups = new WSGroups<WSNameGroup>((int)SHARE_GROUP_MAX_COUNT.SGMC_NAME);
            m_nOrganizations = new WSGroups<WSOrgianGroup>((int)SHARE_GROUP_MAX_COUNT.SGMC_COMPANY);
            m_NickName = new WSMultiField((int)SHARE_GROUP_MAX_COUNT.SGMC_NICKNAME, WCFieldCateID.Nick_Name);
            m_UserDefine = new WSMultiField((int)SHARE_GROUP_MAX_COUNT.SGMC_USERDEFINE);
            m_gsCate = new WSCateField();
            m_gfPic = new WSMultiField((int)SHARE_GROUP_MAX_COUNT.SGMC_IMGFILE);
            InitBasicField(true, true);
            nDefaultMail = -1;
        }

        public CARD_USE_FOR UserFor
        {
            get { return m_stUserFor; }
            set { m_stUserFor = value; }
        }
        

        /// <summary>
        /// Creates empty label, time, status, side-type and creation-type fields. An ID and times
        /// are filled in only for cards meant for insertion. ClearField calls this with both flags
        /// false, so the fields come back without a new ID or new times.
        /// </summary>
        private void InitBasicField(bool bCreatID, bool bUpdateTime) 
        {
            CreateField(WCFieldID.LabelID);
            CreateField(WCFieldID.Mdy_Time);
            CreateField(WCFieldID.Crt_Time);
            CreateField(WCFieldID.Status);
            CreateField(WCFieldID.CardSideType);
            CreateField(WCFieldID.Create_Type);

            if(m_stUserFor != CARD_USE_FOR.CUF_INSTER_TO_DB)
                return ;

            if(bCreatID)
                CreateID(false);

            if(bUpdateTime)
                UpdateTime(false);
        }

        /// <summary>
        /// Returns an empty string when the card has no ID field. The path form of UpdateImage and
        /// IsValidate treat an empty ID as missing.
        /// </summary>
        public string CardID
        {
            get { return GetStringField(WCFieldID.Card_ID, ""); }
            set { SetStringField(WCFieldID.Card_ID, value); }
        }
        public WSMultiField UserDefine
        {
            get { return m_UserDefine; }
        }
        /// <summary>
        /// The setter stores the given field object through SetField, which routes it by the
        /// field's own ID, so a field with another ID lands in that ID's group.
        /// </summary>
        public WSField CorprationNum
        {
            get { return this[WCFieldID.Corpate_Number]; }
            set { SetField(ref value); }
        }

        public WSMultiField NickName
        {
            get { return m_NickName; }
        }

        public string Note
        {
            get { return GetStringField(WCFieldID.Note, ""); }
            set { SetStringField(WCFieldID.Note, value); }
        }
        /// <summary>
        /// Returns new DateTime(0), the same as DateTime.MinValue, when the field is absent.
        /// LastModifytime below works the same way.
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                WSField fld = this[WCFieldID.Crt_Time];
                if (fld != null)
                    return fld.ToDateTimeValue();
                return new DateTime(0);
            }
        }
        public DateTime LastModifytime
        {
            get
            {
                WSField fld = this[WCFieldID.Mdy_Time];
                if (fld != null)
                    return fld.ToDateTimeValue();
                return new DateTime(0);
            }
        }
        /// <summary>
        /// Falls back to LABEL_LOCAL only when the label field is absent. InitBasicField normally
        /// creates that field, so usually the stored field's value is read.
        /// </summary>
        public WCLabelID LabelID
        {
            get { return (WCLabelID)GetIntField(WCFieldID.LabelID, (int)WCLabelID.LABEL_LOCAL); }
            set { SetIntField(WCFieldID.LabelID, (int)value); }
        }

        /// <summary>
        /// The stored int is cut to its low 16 bits before the enum cast, so a stored 65537 reads
        /// as 1, and the setter likewise stores the value as a ushort. A missing field reads as
        /// RENG_FULL_NUMBER.
        /// </summary>
        public WRECOG_CharSet FrontRecogCharSet
        {
            get { return (WRECOG_CharSet)(ushort)GetIntField(WCFieldID.Recognize_charset_front, (int)WRECOG_CharSet.RENG_FULL_NUMBER); }
            set { SetIntField(WCFieldID.Recognize_charset_front, (ushort)value); }
        }

        /// <summary>
        /// Same 16-bit handling as FrontRecogCharSet, but a missing field reads as ORIENTATION_MAP.
        /// </summary>
        public WRECOG_CharSet BackRecogCharSet
        {
            get { return (WRECOG_CharSet)(ushort)GetIntField(WCFieldID.Recognize_charset_back, (int)WRECOG_CharSet.ORIENTATION_MAP); }
            set { SetIntField(WCFieldID.Recognize_charset_back, (ushort)value); }
        }

        /// <summary>
        /// Pixel sizes recorded by UpdateImage. -1 means the field was never set, while 0 is
        /// written when an image is removed, so the two cases stay distinguishable. The three
        /// properties below follow the same rule.
        /// </summary>
        public int FrontCardHeight
        {
            get { return GetIntField(WCFieldID.Front_CardHeight, -1); }
        }
        public int FrontCardWidth
        {
            get { return GetIntField(WCFieldID.Front_CardWidth, -1); }
        }
        public int BackCardHeight
        {
            get { return GetIntField(WCFieldID.Back_CardHeight, -1); }
        }
        public int BackCardWidth
        {
            get { return GetIntField(WCFieldID.Back_CardWidth, -1); }
        }

        /// <summary>
        /// Status, side type and creation type are stored as int fields in the general group.
        /// CheckCardSide also rewrites CardSideType from the images present.
        /// </summary>
        public CARD_STATUS CardStauts
        {
            get { return (CARD_STATUS)GetIntField(WCFieldID.Status, (int)CARD_STATUS.CC_READ); }
            set { SetIntField(WCFieldID.Status, (int)value); }
        }
        public CARD_SIDE_TYPE CardSideType
        {
            get { return (CARD_SIDE_TYPE)GetIntField(WCFieldID.CardSideType, (int)CARD_SIDE_TYPE.CST_NOCARD); }
            set { SetIntField(WCFieldID.CardSideType, (int)value); }
        }
        public CARD_CREATE_TYPE CreateType
        {
            get { return (CARD_CREATE_TYPE)GetIntField(WCFieldID.Create_Type, (int)CARD_CREATE_TYPE.CCT_TYPE); }
            set { SetIntField(WCFieldID.Create_Type, (int)value); }
        }

        /// <summary>
        /// Returns the default only when the field is absent. A present field is read with ToValue
        /// whatever its contents.
        /// </summary>
        private int GetIntField(WCFieldID fid, int nDefaultValue) 
        {
            WSField fld = this[fid];
            if (fld != null)
                return fld.ToValue();
            return nDefaultValue;
        }

        /// <summary>
        /// Updates the field in place when it exists. Otherwise a new field goes to SetField, whose
        /// result is ignored, so a field ID that no group accepts is silently dropped.
        /// </summary>
        private void SetIntField(WCFieldID fid, int nValue) 
        {
            WSField fld = this[fid];
            if (fld != null)
                fld.SetValue(nValue);
            else
            {
                fld = new WSField(fid);
                fld.SetValue(nValue);
                SetField(ref fld);
            }
        }
        /// <summary>
        /// String counterpart of GetIntField. The default is used only when the field is absent.
        /// </summary>
        private string GetStringField(WCFieldID fid, string nDefaultValue)
        {
            WSField fld = this[fid];
            if (fld != null)
                return fld.ToString();
            return nDefaultValue;
        }

        /// <summary>
        /// Unlike SetFieldString, this creates the field even for an empty or null value.
        /// </summary>
        private void SetStringField(WCFieldID fid, string nValue)
        {
            WSField fld = this[fid];
            if (fld != null)
                fld.SetValue(nValue);
            else
            {
                fld = new WSField(fid);
                fld.SetValue(nValue);
                SetField(ref fld);
            }
        }

        /// <summary>
        /// Public string read that returns an empty string for a missing field, giving the same
        /// result as GetStringField with an empty default.
        /// </summary>
        public string GetFieldString(WCFieldID fid)
        {
            WSField fld = Field(fid);
            if (null != fld)
            {
                return fld.ToString();
            }
            else
            {
                return "";
            }
        }
        
        /// <summary>
        /// Sets the modify time to now. It also sets the creation time when that is empty or bReNew
        /// is true, and both use one timestamp, so a new card gets equal times. It expects both
        /// time fields to exist, which InitBasicField creates.
        /// </summary>
        public void UpdateTime( bool bReNew = false)
        {
            DateTime dtCurr = DateTime.Now;
            if (Field(WCFieldID.Crt_Time).IsEmpty() || bReNew )
            {
                Field(WCFieldID.Crt_Time).SetValue(dtCurr);
            }
            Field(WCFieldID.Mdy_Time).SetValue(dtCurr);
        }

        /// <summary>
        /// bReNew always replaces the ID. Otherwise an ID is made only when the card has none, so
        /// repeated calls keep the first ID.
        /// </summary>
        public void CreateID(bool bReNew = false) 
        {
            if (bReNew)
                CardID = WSUtility.GetWCID();
            else
            {
                if (CardID.Length == 0)
                    CardID = WSUtility.GetWCID();
            }
              
        }

        /// <summary>
        /// Queries the Google Maps geocoding address with CSV output and reads latitude and
        /// longitude from the third and fourth comma-separated values. A null address is sent as
        /// empty. Network and read errors are not caught and reach the caller.
        /// </summary>
        public bool GetGPSInfoFromAddress(string straddress, ref string strlatitude, ref string strlongitude) 
        {
            string strlocationcsv = "csv";// File Output format 
            string strkey = "YOUR_GOOGLE_MAPS_API_KEY"; // API Key from Google 

            string Url = string.Format("http://maps.google.com/maps/geo?q={0}&output={1}&key={2}",
                Uri.EscapeDataString(straddress ?? ""), strlocationcsv, strkey);

            WebClient client = new WebClient();
            Stream stream = client.OpenRead(Url);
            StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.UTF8);
            string strLocation = streamReader.ReadToEnd();
            // Closing the reader frees the connection; left open, a third lookup waits for one.
            streamReader.Close();
            // Fewer than four parts leaves the ref arguments untouched and returns false. Four or
            // more parts overwrite them even when one is empty; for example "200,6,1.5,2.5" gives
            // latitude "1.5" and longitude "2.5" and returns true.
            string[] strCSVlocation = strLocation.Split(',');

            if (strCSVlocation.Length > 3)
            {
                strlatitude = strCSVlocation[2];
                strlongitude = strCSVlocation[3];
                if (strlatitude.Length > 0 && strlongitude.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void CreateGPSInfo() 
        {
        }

        /// <summary>
        /// Turns one recognition result into a new field. The kernel ID picks a category in its
        /// work variant, the first free ID in that category is taken, and the bin data and text go
        /// into the field. Returns false for a null result or a kernel ID with no category, such as
        /// names. It also returns false when SetField rejects the field, including the ID 0 that
        /// comes back when the category has no free slot.
        /// </summary>
        public bool AddFieldFromRecog(WSBinField aField,KernelID nType, WRECOG_CharSet rCharSet, string strField)
        {
            bool bRes = false;
            if (null != aField)
            {
                WCFieldCateID cID = GetFieldCateIDbyKernelID(nType, FieldProp.PROP_WORK);
                if (WCFieldCateID.NULL != cID)
                {
                    WCFieldID eid = GetNewIDbyCate(cID);
                    WSField fld = new WSField(eid);                    
                    // Setting WCID to the new field's ID lets RestoreExtraInfo attach this bin
                    // data to the same field after packing.
                    aField.WCID = (ulong)eid;
                    fld.SetBinData(aField);
                    fld.SetValue(strField);
                    bRes = SetField(ref fld);
                }

            }
            return bRes;
        }

        /// <summary>
        /// Maps recognition kernel IDs to field categories. Where variants exist, the property
        /// picks home, other or main, with office as the default. The personal and English
        /// full-name IDs map to NULL, while the English surname, first-name and middle-name IDs map
        /// to name parts. Unlisted IDs outside the user-defined ranges also give NULL.
        /// </summary>
        static private WCFieldCateID GetFieldCateIDbyKernelID(KernelID nKernelID, FieldProp nProp)
        {
            WCFieldCateID retID = WCFieldCateID.NULL;
            switch (nKernelID)
            {
                case KernelID.ICR_NAME:
                    retID = WCFieldCateID.NULL;
                    break;
                case KernelID.ICR_POSITION:
                    retID = WCFieldCateID.Position;
                    break;
                case KernelID.ICR_ENG_NAME:
                    retID = WCFieldCateID.NULL;
                    break;
                case KernelID.ICR_ENG_POSITION:
                    retID = WCFieldCateID.Position;
                    break;
                case KernelID.ICR_ENG_COMPANY:
                    retID = WCFieldCateID.Company;
                    break;
                case KernelID.ICR_ENG_ADDRESS:
                    switch (nProp)
                    {
                        case FieldProp.PROP_HOME:
                            retID = WCFieldCateID.Home_Address;
                            break;
                        case FieldProp.PROP_OTHER:
                            retID = WCFieldCateID.Other_Address;
                            break;
                        default:
                            retID = WCFieldCateID.Office_Address;
                            break;
                    }
                    break;
                case KernelID.ICR_COMPANY:
                    retID = WCFieldCateID.Company;
                    break;
                case KernelID.ICR_ADDRESS:
                    switch (nProp)
                    {
                        case FieldProp.PROP_HOME:
                            retID = WCFieldCateID.Home_Address;
                            break;
                        case FieldProp.PROP_OTHER:
                            retID = WCFieldCateID.Other_Address;
                            break;
                        default:
                            retID = WCFieldCateID.Office_Address;
                            break;
                    }
                    break;
                case KernelID.ICR_PHONE:
                    switch (nProp)
                    {
                        case FieldProp.PROP_MAIN:
                            retID = WCFieldCateID.Company_Main_TEL;
                            break;
                        case FieldProp.PROP_HOME:
                            retID = WCFieldCateID.Home_TEL;
                            break;
                        case FieldProp.PROP_OTHER:
                            retID = WCFieldCateID.Other_TEL;
                            break;
                        default:
                            retID = WCFieldCateID.Office_TEL;
                            break;
                    }
                    break;
                case KernelID.ICR_FAX:
                    switch (nProp)
                    {
                        case FieldProp.PROP_HOME:
                            retID = WCFieldCateID.Home_FAX;
                            break;
                        default:
                            retID = WCFieldCateID.Office_FAX;
                            break;
                    }
                    break;
                case KernelID.ICR_BBCALL:
                    retID = WCFieldCateID.Pager;
                    break;
                case KernelID.ICR_MOBILE:
                    retID = WCFieldCateID.Mobile;
                    break;
                case KernelID.ICR_EMAIL:
                    switch (nProp)
                    {
                        case FieldProp.PROP_HOME:
                            retID = WCFieldCateID.Home_Email;
                            break;
                        case FieldProp.PROP_OTHER:
                            retID = WCFieldCateID.Other_Email;
                            break;
                        default:
                            retID = WCFieldCateID.Office_Email;
                            break;
                    }
                    break;
                case KernelID.ICR_COMPANYNO:
                    retID = WCFieldCateID.Corpate_Number;
                    break;
                case KernelID.ICR_HOMEPAGE:
                    switch (nProp)
                    {
                        case FieldProp.PROP_HOME:
                            retID = WCFieldCateID.Home_Web;
                            break;
                        case FieldProp.PROP_OTHER:
                            retID = WCFieldCateID.Other_Web;
                            break;
                        default:
                            retID = WCFieldCateID.Office_Web;
                            break;
                    }
                    break;
                case KernelID.ID_BCR_MESSENGER:
                    retID = WCFieldCateID.Msn;
                    break;
                case KernelID.ID_BCR_SKYPE:
                    retID = WCFieldCateID.Skype;
                    break;
                case KernelID.ICR_DEPARTMENT:
                    retID = WCFieldCateID.Department;
                    break;
                case KernelID.ICR_ENG_DEPARTMENT:
                    retID = WCFieldCateID.Department;
                    break;
                case KernelID.ID_BCR_ENG_SURNAME:
                    retID = WCFieldCateID.Last_Name;
                    break;
                case KernelID.ID_BCR_ENG_1STNAME:
                    retID = WCFieldCateID.First_Name;
                    break;
                case KernelID.ID_BCR_ENG_MiddleNAME:
                    retID = WCFieldCateID.Middle_Name;
                    break;
                default:
                    // User-defined kernel IDs map by offset: ID_BCR_User_Define1 gives
                    // User_Define, and ID_BCR_User_Define1 plus 3 gives User_Define plus 3.
                    if (nKernelID >= KernelID.ID_BCR_User_Define1 && nKernelID <= KernelID.ID_BCR_User_Define99)
                    {
                        retID = (WCFieldCateID)((int)WCFieldCateID.User_Define + (int)nKernelID - (int)KernelID.ID_BCR_User_Define1);
                    }
                    else if (nKernelID >= KernelID.ID_BCR_ENG_User_Define1 && nKernelID <= KernelID.ID_BCR_ENG_User_Define99)
                    {
                        // English user-defined kernel IDs land on the same User_Define slots as the
                        // non-English range.
                        retID = (WCFieldCateID)((int)WCFieldCateID.User_Define + (int)nKernelID - (int)KernelID.ID_BCR_ENG_User_Define1);
                    }
                    break;
            }
            return retID;
        }

        /// <summary>
        /// Updates an existing field with any value, including an empty one. A new field is created
        /// only for a non-empty value, so clearing a field that does not exist adds nothing.
        /// </summary>
        public void SetFieldString(WCFieldID fid, string strValue)
        {
            WSField fld = GetField(fid);
            if (fld != null)
            {
                fld.SetValue(strValue);
            }
            else
            {
                if (!String.IsNullOrEmpty(strValue))
                {
                    fld = new WSField(fid);
                    fld.SetValue(strValue);
                    SetField(ref fld);
                }
            }
        }

        /// <summary>
        /// Central insert path. It rejects null and ID 0, then hands the field to the group chosen
        /// by its category. Category fields are refused here, since categories live in Category,
        /// and a category with no group also returns false.
        /// </summary>
        public bool SetField(ref WSField rField)
        {
            if (rField == null)
                return false;
            if (rField.GetID() == 0)
                return false;

            WCFieldID fID = rField.GetID();
            bool bRes = false;
 
            WCFieldCateID cID = WSField.GetCateID(fID);
            SHARE_GROUP sgp = GetShareGroupByCateID(cID);

            switch (sgp)
            {
                case SHARE_GROUP.SG_NAME:
                    bRes = m_NameGroups.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_COMPANY:
                    bRes = m_nOrganizations.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_PHONE:
                    bRes = m_gsPhone.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_EMAIL:
                    bRes = m_gsEmail.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_WEB:
                    bRes = m_gsWeb.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_IMS:
                    bRes = m_gsIms.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_CATEGORY:
                    bRes = false;
                    break;
                case SHARE_GROUP.SG_DATE:
                    bRes = m_gsDate.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_NICKNAME:
                    bRes = m_NickName.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_USERDEFINE:
                    bRes = m_UserDefine.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_NORMAL:
                    bRes = m_rNormalField.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_ADDRESS:
                    bRes = m_gsAddr.SetField(ref rField);
                    break;
                case SHARE_GROUP.SG_IMAGEFILE:
                    bRes = m_gfPic.SetField(ref rField);
                    break;
                default:
                    break;
            }
            return bRes;
        }
        
        /// <summary>
        /// Adds an empty field with the given ID. The result of SetField is not checked.
        /// </summary>
        private void CreateField(WCFieldID fID)
        {
            WSField fld = new WSField(fID);
            SetField(ref fld);
        }

        /// <summary>
        /// Uses the same routing as SetField. Category and unmapped IDs return false without
        /// removing anything.
        /// </summary>
        public bool RemoveFieldByFieldID(WCFieldID fID)
        {
            WCFieldCateID cID = WSField.GetCateID(fID);
            SHARE_GROUP sgp = GetShareGroupByCateID(cID);

            bool bRes = false;
            switch(sgp)
            {
                case SHARE_GROUP.SG_NAME:
                    bRes= m_NameGroups.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_COMPANY:
                    bRes= m_nOrganizations.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_PHONE:
                    bRes = m_gsPhone.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_EMAIL:
                    bRes = m_gsEmail.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_WEB:
                    bRes = m_gsWeb.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_IMS:
                    bRes = m_gsIms.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_DATE:
                    bRes = m_gsDate.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_USERDEFINE:
                    bRes = m_UserDefine.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_NICKNAME:
                    bRes = m_NickName.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_NORMAL:
                    bRes = m_rNormalField.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_ADDRESS:
                    bRes = m_gsAddr.RemoveField(fID);
                    break;
                case SHARE_GROUP.SG_IMAGEFILE:
                    bRes = m_gfPic.RemoveField(fID);
                    break;
            }
            return bRes;
        }

        /// <summary>
        /// Empties the field groups, and the image group too unless bWithImageField is false, then
        /// recreates the empty basic fields without a new ID or new times. The Card_ID field lives
        /// in the general group and is cleared with it, which is why ReplaceFromCard saves and
        /// restores it.
        /// </summary>
        public void ClearField(bool bWithImageField = true)
        {
            m_gsPhone.ClearField();
            m_gsEmail.ClearField();
            m_gsWeb.ClearField();
            m_gsIms.ClearField();
            m_gsAddr.ClearField();
            m_rNormalField.Clear();

            m_NameGroups.Clear();
            m_nOrganizations.Clear();
            m_NickName.Clear();
            m_UserDefine.Clear();
            if (bWithImageField)
                m_gfPic.Clear();

            InitBasicField(false, false);
        }

        /// <summary>
        /// Looks a field up in the group its category belongs to, returning null for category and
        /// unmapped IDs. Field and the indexer below simply call this.
        /// </summary>
        public WSField GetField(WCFieldID fID)
        {
            WCFieldCateID cID = WSField.GetCateID(fID);
            SHARE_GROUP sgp = GetShareGroupByCateID(cID);

            switch (sgp)
            {
                case SHARE_GROUP.SG_NAME:
                    return m_NameGroups.GetField(fID);
                case SHARE_GROUP.SG_COMPANY:
                    return m_nOrganizations.GetField(fID);
                case SHARE_GROUP.SG_PHONE:
                    return m_gsPhone.GetField(fID);
                case SHARE_GROUP.SG_EMAIL:
                    return m_gsEmail.GetField(fID);
                case SHARE_GROUP.SG_WEB:
                    return m_gsWeb.GetField(fID);
                case SHARE_GROUP.SG_IMS:
                    return m_gsIms.GetField(fID);
                case SHARE_GROUP.SG_DATE:
                    return m_gsDate.GetField(fID);
                case SHARE_GROUP.SG_NICKNAME:
                    return m_NickName.GetField(fID);
                case SHARE_GROUP.SG_USERDEFINE:
                    return m_UserDefine.GetField(fID);
                case SHARE_GROUP.SG_NORMAL:
                    return m_rNormalField.GetField(fID);
                case SHARE_GROUP.SG_ADDRESS:
                    return m_gsAddr.GetField(fID);
                case SHARE_GROUP.SG_IMAGEFILE:
                    return m_gfPic.GetField(fID);
                default:
                    return null;
            }
        }
        public WSField Field(WCFieldID nID)
        {
            return GetField(nID);
        }
        public WSField this[WCFieldID fID]
        {
            get { return Field(fID); }
        }
        /// <summary>
        /// Tidies the card first, then gathers every field's recognition bin data into a list and
        /// stores it as XML text in the ExtraInfo field. Each entry carries its field ID in WCID.
        /// </summary>
        public void PackExtraInfo()
        {
            FinialCard();
            List<WCFieldID> lFID = new List<WCFieldID>();
            GetAllFieldID(ref lFID);
            List<WSBinField> xList = new List<WSBinField>();

            foreach (WCFieldID fid in lFID)
            {
                WSField fld = GetField(fid);
                if (fld != null)
                {
                    WSBinField xbin = fld.GetBinInfo();
                    if (xbin != null)
                        xList.Add(xbin);
                }
            }

            XmlSerializer xSerializer = new XmlSerializer(xList.GetType());
            StringWriter xSW = new StringWriter();
            // A failed XML write is swallowed, and whatever the writer holds, possibly nothing, is
            // still stored in ExtraInfo.
            try
            {
                xSerializer.Serialize(xSW, xList);
            }
            catch (System.Exception)
            {
                
            }
            WSField xfld = new WSField(WCFieldID.ExtraInfo);
            xfld.SetValue(xSW.ToString());
            SetField(ref xfld);
            xSW.Close();            
        }

        /// <summary>
        /// Reverses PackExtraInfo: it parses the XML list and attaches each bin entry to the field
        /// whose ID equals its WCID, skipping entries whose field is gone. It then empties
        /// ExtraInfo. A parse error leaves ExtraInfo unchanged, and CheckCardSide runs in every
        /// case.
        /// </summary>
        public void RestoreExtraInfo()
        {
            WSField xfld = Field(WCFieldID.ExtraInfo);
            if (xfld != null && xfld.ToString().Length > 0)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<WSBinField>));
                    StringReader sr = new StringReader(xfld.ToString());
                    List<WSBinField> rFieldList = (List<WSBinField>)serializer.Deserialize(sr);
                    sr.Close();
                    foreach (WSBinField rbin in rFieldList)
                    {
                        WSField rfld = GetField((WCFieldID)rbin.WCID);
                        if (rfld != null)
                        {
                            rfld.SetBinData(rbin);
                        }
                    }
                    xfld.SetValue("");
                }
                catch (System.Exception)
                {

                }
            }
            CheckCardSide();
        }

        /// <summary>
        /// Only cards for insertion or full modification can pass. Insertion needs a label other
        /// than LABEL_ZERO and a non-empty CardID, while full modification has no checks. Cards
        /// read from the database, or with any other purpose, always fail.
        /// </summary>
        public bool IsValidate() 
        {
            switch (m_stUserFor)
            {
                case CARD_USE_FOR.CUF_INSTER_TO_DB:
                    if (LabelID == WCLabelID.LABEL_ZERO)
                        return false;
                    if (CardID.Length == 0)
                        return false;
                    break;
                case CARD_USE_FOR.CUF_MODIFY_ALL_TO_DB:
                    break;
                case CARD_USE_FOR.CUF_GET_FROM_DB:
                    return false;
                default:
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// Lists every category that GetShareGroupByCateID places in the given group, in the order
        /// Enum.GetValues returns them. SG_NONE yields every unmapped category.
        /// </summary>
        static public List<WCFieldCateID> GetCateIDbyShareGroup(SHARE_GROUP sg)
        {
            List<WCFieldCateID> v = new List<WCFieldCateID>();
            int nMaxID = Enum.GetValues(typeof(WCFieldCateID)).Length;
            for (int i = 0; i < nMaxID; i++)
            {
                WCFieldCateID fCateID = (WCFieldCateID)Enum.GetValues(typeof(WCFieldCateID)).GetValue(i);
                if (sg == GetShareGroupByCateID(fCateID))
                    v.Add(fCateID);
            }
            return v;
        }

        /// <summary>
        /// The single table deciding which group holds each category. SetField, GetField,
        /// RemoveFieldByFieldID and GetFieldCateMaxCount all depend on it, so a category missing
        /// here cannot be stored through SetField. Unlisted categories give SG_NONE.
        /// </summary>
        static public SHARE_GROUP GetShareGroupByCateID(WCFieldCateID fCateID)
        {
            SHARE_GROUP sgp = SHARE_GROUP.SG_NONE;
            switch (fCateID)
            {
                case WCFieldCateID.Name:
                case WCFieldCateID.First_Name:
                case WCFieldCateID.Last_Name:
                case WCFieldCateID.Middle_Name:
                case WCFieldCateID.Pronu_First_Name:
                case WCFieldCateID.Pronu_Last_Name:
                case WCFieldCateID.Prefix:
                case WCFieldCateID.Suffix:
                    sgp = SHARE_GROUP.SG_NAME;
                    break;
                case WCFieldCateID.Company:
                case WCFieldCateID.Position:
                case WCFieldCateID.Department:
                case WCFieldCateID.Pronu_Company:
                    sgp = SHARE_GROUP.SG_COMPANY;
                    break;
                case WCFieldCateID.Office_Address:
                case WCFieldCateID.Home_Address:
                case WCFieldCateID.Other_Address:
                    sgp = SHARE_GROUP.SG_ADDRESS;
                    break;
                case WCFieldCateID.Office_TEL:
                case WCFieldCateID.Home_TEL:
                case WCFieldCateID.Company_Main_TEL:
                case WCFieldCateID.Office_FAX:
                case WCFieldCateID.Home_FAX:
                case WCFieldCateID.Mobile:
                case WCFieldCateID.Pager:
                case WCFieldCateID.GoogleVoice:
                case WCFieldCateID.IPhone:
                case WCFieldCateID.Other_TEL:
                    sgp = SHARE_GROUP.SG_PHONE;
                    break;
                case WCFieldCateID.Office_Email:
                case WCFieldCateID.Home_Email:
                case WCFieldCateID.Other_Email:
                    sgp = SHARE_GROUP.SG_EMAIL;
                    break;
                case WCFieldCateID.Office_Web:
                case WCFieldCateID.Home_Web:
                case WCFieldCateID.Other_Web:
                case WCFieldCateID.HomePage:
                case WCFieldCateID.Blog:
                case WCFieldCateID.PersonInfo:
                    sgp = SHARE_GROUP.SG_WEB;
                    break;
                case WCFieldCateID.Msn:
                case WCFieldCateID.Skype:
                case WCFieldCateID.QQ:
                case WCFieldCateID.YahooMessage:
                case WCFieldCateID.ICQ:
                case WCFieldCateID.Google_Talk:
                case WCFieldCateID.Jabber:
                case WCFieldCateID.AIM:
                    sgp = SHARE_GROUP.SG_IMS;
                    break;
                case WCFieldCateID.Birthday:
                case WCFieldCateID.Anniversary:
                case WCFieldCateID.Other_Date:
                    sgp = SHARE_GROUP.SG_DATE;
                    break;
                case WCFieldCateID.User_Define:
                case WCFieldCateID.User_Define1:
                case WCFieldCateID.User_Define2:
                case WCFieldCateID.User_Define3:
                case WCFieldCateID.User_Define4:
                case WCFieldCateID.User_Define5:
                case WCFieldCateID.User_Define6:
                case WCFieldCateID.User_Define7:
                case WCFieldCateID.User_Define8:
                case WCFieldCateID.User_Define9:
                case WCFieldCateID.User_Define10:
                case WCFieldCateID.User_Define11:
                case WCFieldCateID.User_Define12:
                case WCFieldCateID.User_Define13:
                case WCFieldCateID.User_Define14:
                case WCFieldCateID.User_Define15:
                    sgp = SHARE_GROUP.SG_USERDEFINE;
                    break;
                case WCFieldCateID.Nick_Name:
                    sgp = SHARE_GROUP.SG_NICKNAME;
                    break;
                case WCFieldCateID.Corpate_Number:
                case WCFieldCateID.Note:
                case WCFieldCateID.Mdy_Time:
                case WCFieldCateID.Crt_Time:
                case WCFieldCateID.Recognize_charset:
                case WCFieldCateID.Status:
                case WCFieldCateID.Card_ID:
                case WCFieldCateID.Index_FirstName:
                case WCFieldCateID.Index_LastName:
                case WCFieldCateID.Index_Company:
                case WCFieldCateID.CardSideType:
                case WCFieldCateID.Create_Type:
                case WCFieldCateID.LabelID:
                case WCFieldCateID.CardSideLength:
                case WCFieldCateID.ExtraInfo:
                    sgp = SHARE_GROUP.SG_NORMAL;
                    break;
                case WCFieldCateID.CategoryID:
                    sgp = SHARE_GROUP.SG_CATEGORY;
                    break;
                case WCFieldCateID.Pic_Name:
                case WCFieldCateID.Logo_Pic_Name:
                    sgp = SHARE_GROUP.SG_IMAGEFILE;
                    break;
            }
            return sgp;
        }

        /// <summary>
        /// Capacity of the category's group, taken from SHARE_GROUP_MAX_COUNT, or 0 for unmapped
        /// categories.
        /// </summary>
        static public int GetFieldCateMaxCount(WCFieldCateID cID) 
        {
            switch (GetShareGroupByCateID(cID))
            {
                case SHARE_GROUP.SG_NAME:
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_NAME;
                case SHARE_GROUP.SG_ADDRESS:
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_ADDRESS;
                case SHARE_GROUP.SG_COMPANY:
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_COMPANY;
                case SHARE_GROUP.SG_CATEGORY:
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_CATEGORY;
                case SHARE_GROUP.SG_EMAIL:
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_EMAIL;
                case SHARE_GROUP.SG_IMS:
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_IMS;
                case SHARE_GROUP.SG_DATE:
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_DATE;
                case SHARE_GROUP.SG_NICKNAME :
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_NICKNAME;
                case SHARE_GROUP.SG_USERDEFINE:
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_USERDEFINE;
                case SHARE_GROUP.SG_NORMAL:
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_NORMAL;
                case SHARE_GROUP.SG_PHONE:
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_PHONE;
                case SHARE_GROUP.SG_WEB:
                     return (int)SHARE_GROUP_MAX_COUNT.SGMC_WEB;
                case SHARE_GROUP.SG_IMAGEFILE :
                    return (int)SHARE_GROUP_MAX_COUNT.SGMC_IMGFILE;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Appends the IDs of every field in every group, the image group included, to the list
        /// without clearing it first. A null list is replaced by a new one, and categories are not
        /// included.
        /// </summary>
        public void GetAllFieldID(ref List<WCFieldID> lFieldID)
        {
            if (lFieldID == null)
                lFieldID = new List<WCFieldID>();
            m_NameGroups.GetAllFieldID(ref lFieldID);
            m_nOrganizations.GetAllFieldID(ref lFieldID);
            m_gsPhone.GetAllFieldID(ref lFieldID);
            m_gsEmail.GetAllFieldID(ref lFieldID);
            m_gsWeb.GetAllFieldID(ref lFieldID);
            m_gsIms.GetAllFieldID(ref lFieldID);
            m_gsAddr.GetAllFieldID(ref lFieldID);
            m_UserDefine.GetAllField(ref lFieldID);
            m_NickName.GetAllField(ref lFieldID);
            m_rNormalField.GetAllField(ref lFieldID);
            m_gfPic.GetAllField(ref lFieldID);
            m_gsDate.GetAllFieldID(ref lFieldID);
        }

        ///
        /// 多少个字段
        public int Count {
            // Builds a fresh ID list on each call, so every read walks all the groups.
            get
            {
                List<WCFieldID> lFieldID = new List<WCFieldID>();
                GetAllFieldID(ref lFieldID);
                return lFieldID.Count;
            }
        }

        /// <summary>
        /// Tries sequence numbers from 0 up to SGMC_USERDEFINE minus 1 in the given category and
        /// returns the first ID with no field yet. If all are taken it returns 0, which SetField
        /// rejects. The same bound applies to every category.
        /// </summary>
        public WCFieldID GetNewIDbyCate(WCFieldCateID nCateID)
        {
            for (int i = 0; i < (int)SHARE_GROUP_MAX_COUNT.SGMC_USERDEFINE; i++)
            {
                WCFieldID wcm = WSField.GetFieldID(nCateID, i);
                if (GetField(wcm) == null)
                    return wcm;
            }
            return 0;
        }
        
        /// <summary>
        /// These accessors return the underlying groups directly; changes made through them go past
        /// SetField and FinialCard.
        /// </summary>
        public WSGroups<WSNameGroup> Name {get {return m_NameGroups;}}
        public WSGroups<WSOrgianGroup> Organization { get { return m_nOrganizations; } }
        public WSGroupShare Phone {get {return m_gsPhone;}}
        public WSGroupShare Address { get { return m_gsAddr; } }
        public WSGroupShare Ims { get { return m_gsIms; } }
        public WSGroupShare Web { get { return m_gsWeb; } }
        public WSGroupShare EMail { get { return m_gsEmail; } }
        public WSGroupShare Date { get { return m_gsDate; } }

        /// <summary>
        /// Full path of the front image: the project path is prepended to the stored value here. It
        /// is an empty string when there is no field or the value is empty. Back_Pic and Logo below
        /// work the same way.
        /// </summary>
        public string Front_Pic
        {
            get
            {
                WSField fld = m_gfPic.GetField(WCFieldID.Front_Pic_Name);
                if (null != fld)
                {
                    string strFront_Pic = fld.ToString();
                    if (null != strFront_Pic && strFront_Pic.Length > 0)
                    {
                        return XGlobalStorage.GetGlobalX().EnvirObj.ProjectPath + strFront_Pic;
                    }
                    else
                        return "";
                }
                return "";
            }
        }

        public string Back_Pic
        {
            get
            {
                WSField fld = m_gfPic.GetField(WCFieldID.Back_Pic_Name);
                if (null != fld)
                {
                    string strBack_Pic = fld.ToString();
                    if (null != strBack_Pic && strBack_Pic.Length > 0)
                    {
                        return XGlobalStorage.GetGlobalX().EnvirObj.ProjectPath + strBack_Pic;
                    }
                    else
                        return "";
                }
                return "";
            }
        }

        public string Logo
        {
            get
            {
                WSField fld = m_gfPic.GetField(WCFieldID.Logo_Pic_Name);
                if (null != fld)
                {
                    string strLogo = fld.ToString();
                    if (null != strLogo && strLogo.Length > 0)
                    {
                        return XGlobalStorage.GetGlobalX().EnvirObj.ProjectPath + strLogo;
                    }
                    else
                        return "";
                }
                return "";
            }
        }

        public WSCateField Category { get { return m_gsCate; } }
        /// <summary>
        /// Selects which image slot UpdateImage writes. Each slot has its own file suffix and
        /// picture field.
        /// </summary>
        public enum CardImageType 
        {
            CIT_FRONT = 1, 
            CIT_BACK = 2,
            CIT_LOGO = 3
        };

        /// <summary>
        /// Writes raw image bytes to this card's file for the slot, overwriting any existing file.
        /// It then records the path without the project prefix in the picture field and stores
        /// pixel sizes for the front and back images. A null buffer, or any exception during the
        /// write, returns false, and an unknown slot throws before anything is written.
        /// </summary>
        public bool UpdateImage(byte[] buf, CardImageType cit)
        {
            if (buf != null)
            {
                string filename;
                string szFName;
                WSField fldPic = null;
                switch (cit)
                {
                    case CardImageType.CIT_FRONT:
                        // The file name joins the project path, the picture path, CardID and a
                        // per-slot suffix. For a card whose ID is "X", the front image is written
                        // as PicPath + "X_f.yxo" under the project path.
                        filename = XGlobalStorage.GetGlobalX().EnvirObj.ProjectPath + XGlobalStorage.GetGlobalX().EnvirObj.PicPath + CardID +"_f.yxo";
                        szFName = XGlobalStorage.GetGlobalX().EnvirObj.PicPath + CardID + "_f.yxo";
                        fldPic = m_gfPic.GetField(WCFieldID.Front_Pic_Name);
                        if (fldPic == null)
                        {
                            fldPic = new WSField(WCFieldID.Front_Pic_Name);
                        }
                        break;
                    case CardImageType.CIT_BACK:
                        filename = XGlobalStorage.GetGlobalX().EnvirObj.ProjectPath + XGlobalStorage.GetGlobalX().EnvirObj.PicPath + CardID + "_b.yxo";
                        szFName = XGlobalStorage.GetGlobalX().EnvirObj.PicPath + CardID + "_b.yxo";
                        fldPic = m_gfPic.GetField(WCFieldID.Back_Pic_Name);
                        if (fldPic == null)
                        {
                            fldPic = new WSField(WCFieldID.Back_Pic_Name);
                        }
                        break;
                    case CardImageType.CIT_LOGO:
                        filename = XGlobalStorage.GetGlobalX().EnvirObj.ProjectPath + XGlobalStorage.GetGlobalX().EnvirObj.PicPath + CardID + "_l.yxo";
                        szFName = XGlobalStorage.GetGlobalX().EnvirObj.PicPath + CardID + "_l.yxo";
                        fldPic = m_gfPic.GetField(WCFieldID.Logo_Pic_Name);
                        if (fldPic == null)
                        {
                            fldPic = new WSField(WCFieldID.Logo_Pic_Name);
                        }
                        break;
                    default:
                        throw new Exception("card insert type fail");
                }
                try
                {
                    bool bRes = false;
                    using (FileStream file = new FileStream(filename, FileMode.Create, FileAccess.Write))
                    {
                        using (BinaryWriter writer = new BinaryWriter(file))
                        {
                            writer.Write(buf);
                            bRes = true;
                        }
                    }
                    if (bRes)
                    {
                        if (fldPic.ToString().Length > 0)
                            File.Delete(fldPic.ToString());
                        fldPic.SetValue(szFName);
                        m_gfPic.SetField(ref fldPic);
                        int width = 0, height = 0;
                        // Sizes are stored only when the file decodes as an image. A file that
                        // cannot be decoded is still recorded and the call still returns true. The
                        // logo's size is never stored.
                        if (GetImagePixel(filename, ref width, ref height))
                        {
                            switch (cit)
                            {
                                case CardImageType.CIT_FRONT:
                                    SetIntField(WCFieldID.Front_CardHeight, height);
                                    SetIntField(WCFieldID.Front_CardWidth, width);
                                    break;
                                case CardImageType.CIT_BACK:
                                    SetIntField(WCFieldID.Back_CardHeight, height);
                                    SetIntField(WCFieldID.Back_CardWidth, width);
                                    break;
                                default:
                                    break;
                            }
                        }
                        return true;
                    }
                }
                catch (System.Exception )
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// An empty path removes the slot's image. A non-empty path copies that file into this
        /// card's slot file. The call returns true when there was nothing to remove.
        /// </summary>
        public bool UpdateImage(string strImgFile, CardImageType cit)
        {
            WSField fldPic = null;
            if (strImgFile == null || strImgFile.Length == 0)
            {
                switch (cit)
                {
                    case CardImageType.CIT_FRONT:
                        fldPic = m_gfPic.GetField(WCFieldID.Front_Pic_Name);
                        break;
                    case CardImageType.CIT_BACK:
                        fldPic = m_gfPic.GetField(WCFieldID.Back_Pic_Name);
                        break;
                    case CardImageType.CIT_LOGO:
                        fldPic = m_gfPic.GetField(WCFieldID.Logo_Pic_Name);
                        break;
                    default:
                        throw new Exception("card insert type fail");
                }
                if (null != fldPic)
                {
                    // Removal zeroes the stored sizes, deletes the file named by the stored value
                    // and drops the picture field even if the delete fails. It returns false only
                    // in that failure case.
                    switch (cit)
                    {
                        case CardImageType.CIT_FRONT:
                            SetIntField(WCFieldID.Front_CardHeight, 0);
                            SetIntField(WCFieldID.Front_CardWidth, 0);
                         break;
                        case CardImageType.CIT_BACK:
                             SetIntField(WCFieldID.Back_CardHeight, 0);
                             SetIntField(WCFieldID.Back_CardWidth, 0);
                         break;
                        default:
                            break;
                    }
                    try
                    {
                        File.Delete(fldPic.ToString());
                    }
                    catch (System.Exception)
                    {
                        m_gfPic.RemoveField(fldPic.GetID());
                        return false;
                    }
                    m_gfPic.RemoveField(fldPic.GetID());
                }
            }
            else
            {
                // The source must exist and the card must have an ID, since the target file name
                // is built from CardID. Otherwise nothing changes and the call returns false.
                if (!File.Exists(strImgFile))
                    return false;
                if (CardID.Length == 0)
                    return false; 
                string filename;
                string szFName;
                switch (cit)
                {
                    case CardImageType.CIT_FRONT:
                         filename = XGlobalStorage.GetGlobalX().EnvirObj.ProjectPath + XGlobalStorage.GetGlobalX().EnvirObj.PicPath +CardID +"_f.yxo";
                        szFName = XGlobalStorage.GetGlobalX().EnvirObj.PicPath + CardID + "_f.yxo";
                        fldPic = m_gfPic.GetField(WCFieldID.Front_Pic_Name);
                        if (fldPic == null)
                        {
                            fldPic = new WSField(WCFieldID.Front_Pic_Name);
                        }
                        break;
                    case CardImageType.CIT_BACK:
                         filename = XGlobalStorage.GetGlobalX().EnvirObj.ProjectPath + XGlobalStorage.GetGlobalX().EnvirObj.PicPath + CardID + "_b.yxo";
                         szFName = XGlobalStorage.GetGlobalX().EnvirObj.PicPath + CardID + "_b.yxo";
                        fldPic = m_gfPic.GetField(WCFieldID.Back_Pic_Name);
                        if (fldPic == null)
                        {
                            fldPic = new WSField(WCFieldID.Back_Pic_Name);
                        }
                         break;
                    case CardImageType.CIT_LOGO:
                         filename = XGlobalStorage.GetGlobalX().EnvirObj.ProjectPath + XGlobalStorage.GetGlobalX().EnvirObj.PicPath +CardID + "_l.yxo";
                         szFName = XGlobalStorage.GetGlobalX().EnvirObj.PicPath + CardID + "_l.yxo";
                        fldPic = m_gfPic.GetField(WCFieldID.Logo_Pic_Name);
                        if (fldPic == null)
                        {
                            fldPic = new WSField(WCFieldID.Logo_Pic_Name);
                        }
                         break;
                    default:
                        throw new Exception("card insert type fail");
                }
                try
                {
                    if (fldPic.ToString().Length > 0)
                        File.Delete(fldPic.ToString());
                    // The copy overwrites an existing target and leaves the source in place, which
                    // is why SwitchSide removes the other slot separately afterwards.
                    System.IO.File.Copy(strImgFile, filename, true);
                    fldPic.SetValue(szFName);
                    m_gfPic.SetField(ref fldPic);

                    // Sizes are recorded as in the byte form; a file that cannot be decoded keeps
                    // its previous size fields.
                    int width = 0, height = 0;
                    if (GetImagePixel(filename, ref width, ref height))
                    {
                        switch (cit)
                        {
                            case CardImageType.CIT_FRONT:
                                SetIntField(WCFieldID.Front_CardHeight, height);
                                SetIntField(WCFieldID.Front_CardWidth, width);
                                break;
                            case CardImageType.CIT_BACK:
                                SetIntField(WCFieldID.Back_CardHeight, height);
                                SetIntField(WCFieldID.Back_CardWidth, width);
                                break;
                            default:
                                break;
                        }
                    }
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the whole file into memory, closes it and decodes it with a WPF BitmapImage to get
        /// its pixel width and height. Any failure, including a file that is not an image, returns
        /// false with both sizes set to 0.
        /// </summary>
        public bool GetImagePixel(string strFileName, ref int width, ref int height)
        {
            width = 0;
            height = 0;
            try
            {
                BinaryReader binaryReader = new BinaryReader(System.IO.File.Open(strFileName, FileMode.Open));
                FileInfo fileInfo = new FileInfo(strFileName);
                byte[] bins = binaryReader.ReadBytes((int)fileInfo.Length);
                binaryReader.Close();
                if (bins != null)
                {
                    BitmapImage bi = new BitmapImage();

                    bi.BeginInit();

                    // The image comes from an in-memory copy of the bytes, so the file is no
                    // longer open while it is decoded.
                    bi.StreamSource = new MemoryStream(bins);

                    bi.EndInit();
                    width = bi.PixelWidth;
                    height = bi.PixelHeight;

                    return true;
                }
                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
