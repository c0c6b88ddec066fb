/*
 * Represents one contact-card field as a packed ID plus a string value and, for recognized data, a
 * linked WSBinField. The ID packs a category and a slot as category * 16 + seq: GetCateID divides
 * by 16 and GetSeq takes the remainder. The category selects a content type through
 * GetContentTypebyCateID. That type decides which SetValue overloads store anything, how ToString
 * formats the value, and how == compares two fields. Fields serialize through ISerializable and
 * sort by raw ID.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using WSBUtility;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
namespace WSBKernel
{
    [Serializable]
    public class WSField : ISerializable,IComparable
    {
        #region ISerializable 成員

        /// <summary>
        /// These keys must match the reads in the deserializing constructor below. Renaming a key
        /// on only one side breaks loading of stored data.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext sc)
        {
            info.AddValue("m_nID", this.m_nID);
           
            info.AddValue("m_strValue", this.m_strValue);
            info.AddValue("m_rBinField", this.m_rBinField);
        }
        /// <summary>
        /// Restores state without the address-category check the other constructors apply, so
        /// m_rBinField is whatever was stored, possibly null.
        /// </summary>
        public WSField(SerializationInfo info, StreamingContext ctxt)
        {
         this.m_nID   = (WCFieldID)info.GetValue("m_nID", typeof(WCFieldID));
          
          this.m_strValue   = (string)info.GetValue("m_strValue", typeof(string));
          this.m_rBinField   = (WSBinField)info.GetValue("m_rBinField", typeof(WSBinField)) ;
        }

        #endregion
        /// <summary>
        /// Keeps the category and replaces only the slot. Values of 16 or more are ignored because
        /// they would carry into the category: Office_TEL (11) with seq 16 gives 11 * 16 + 16 =
        /// 192, which decodes as category 12.
        /// </summary>
        public void SetSeq(int nseq)
        {
            if (nseq < 16)
            {
                this.m_nID = WSField.GetFieldID(WSField.GetCateID(m_nID), nseq);
            }

        }
        /// <summary>
        /// Moves a linked field between faces: true turns CS_BACK into CS_FRONT, and false turns
        /// CS_FRONT into CS_BACK. CS_NOLINK and a missing bin field are left unchanged.
        /// </summary>
        public void SwitchSide(bool bFront)
        {
            if( this.m_rBinField != null )
            {
                if( bFront == true)
                {
                    if( this.m_rBinField.Side == CARDSIDE.CS_BACK )
                        this.m_rBinField.Side = CARDSIDE.CS_FRONT;
                }
                else
                {
                    if( this.m_rBinField.Side == CARDSIDE.CS_FRONT)
                        this.m_rBinField.Side = CARDSIDE.CS_BACK;
                }
            
            }


        }
        /// <summary>
        /// Reads through GetBinInfo, so asking for the side also refreshes the bin field's WCID. A
        /// field with no bin data reports CS_NOLINK.
        /// </summary>
        public CARDSIDE Side
        {
            get
            {  
                if (this.GetBinInfo() != null)
                {  
                    return this.GetBinInfo().Side;
                }
                return CARDSIDE.CS_NOLINK;
            }
        }

        /// <summary>
        /// Merges only when both IDs match and the raw strings differ. The bin field is replaced by
        /// WSUtility.Clone of the other's only when the other has one. If the strings are equal, a
        /// differing bin field is not copied.
        /// </summary>
        public void Update(WSField otherField) 
        {
            if (this.GetID() == otherField.GetID())
            {
                if (m_strValue != otherField.m_strValue)
                {
                    this.m_strValue = otherField.m_strValue;
                    if (otherField.m_rBinField != null)
                        this.m_rBinField = WSUtility.Clone(otherField.m_rBinField);
                }
            }
           

           
        }
        /// <summary>
        /// Accepts the new ID only when both categories map to the same content type; the value and
        /// bin field stay untouched. Office_TEL to Mobile passes because both are FCT_RECOGDATA.
        /// Skype to QQ fails, because QQ falls to the default FCT_STRING.
        /// </summary>
        public bool ChangeFieldID(WCFieldID fid)
        {
            if (GetContentTypebyCateID(WSField.GetCateID(fid))== GetContentTypebyCateID(this.GetCateID()))
            {   m_nID = fid ;
                return true;
            }
            else return false ;
        
        }
        #region IComparable 成員

        /// <summary>
        /// Orders by the raw integer ID, so fields group first by category and then by slot. A null
        /// or non-WSField argument throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            WSField other = obj as WSField;
            if (other != null)
            {
                int firstInt = (int)(this.GetID());
                int secondInt = (int)(other.GetID());
                return firstInt.CompareTo(secondInt);
            }
            else
                throw new ArgumentException("Object is not a CompareTo");
        }
        
        #endregion

        /// <summary>
        /// Both Google helpers delegate to the bin field and return an empty string when there is
        /// none.
        /// </summary>
        public string  ToGoogleAddressText()
        {
           if (this.GetBinInfo() != null)
           {
               return GetBinInfo().toGoogleAddress();
           }
            return "";
        }
        public string ToGoogleAddressURL()
        {
            if (this.GetBinInfo() != null)
            {
                return GetBinInfo().ToGoogleURL();
            }
            return "";
        }
        /// <summary>
        /// Builds the label from the global display card's name for this ID, followed by ": " and
        /// the formatted value.
        /// </summary>
        public string ToText()
        {
            return XGlobalStorage.GetGlobalX().DisplayCard.FieldName(GetID()) + ": " + ToString();
        }

        /// <summary>
        /// Packed as category * 16 + seq; see GetFieldID.
        /// </summary>
        private WCFieldID m_nID;
       
         private string m_strValue;
        /// <summary>
        /// Created by the constructors only for address categories; otherwise set through
        /// SetBinData or deserialization.
        /// </summary>
        private WSBinField m_rBinField;
        
        /// <summary>
        /// Compares values and ignores IDs, so fields with different IDs but equal strings are
        /// equal. The casts to object make the null checks compare references instead of calling
        /// this operator again. The left operand's content type picks the comparison. Addresses
        /// compare their ToString() texts with culture-sensitive string.CompareTo. All other types
        /// compare m_strValue ordinally, where two nulls count as equal.
        /// </summary>
        public static bool operator == (WSField aField , WSField otherField)
        {
            if (object.ReferenceEquals(aField,otherField))
            {
                return true;
            }
            if( (object)aField == null ||(object)otherField == null)
            {
                return false;
            }

            if( aField.GetContentType() == FIELD_CONTENT_TYPE.FCT_RECOGDATA_ADDR )
            {
                string strAddr = aField.ToString();
                if (strAddr.CompareTo(otherField.ToString()) == 0)
                    return true;
            }
            else
            {
                if (aField.m_strValue == otherField.m_strValue)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Mirrors == step by step, including the left operand's choice of comparison, so a != b
        /// always equals !(a == b).
        /// </summary>
        public static bool operator !=( WSField aField ,WSField otherField )
        {
            if (object.ReferenceEquals(aField, otherField))
            {
                return false;
            }
            if( (object)aField == null ||(object)otherField == null)
            {
                return true;
            }
            if( aField.GetContentType() == FIELD_CONTENT_TYPE.FCT_RECOGDATA_ADDR )
            {
                
                if (aField.ToString().CompareTo (otherField.ToString()) != 0)
                    return true;
            }
            else
            {
                if (aField.m_strValue != otherField.m_strValue)
                {
                    return true;
                }
            }
            
            return false;
        }
        public void ClearBinInfo()
        {
            m_rBinField = null;
        }

       /// <summary>
       /// Stamps the current m_nID into WCID before returning, so the bin field's ID follows any
       /// earlier ChangeFieldID, SetSeq or Finial call. Those methods do not update the bin field
       /// themselves.
       /// </summary>
       public WSBinField GetBinInfo()
       {
           if (m_rBinField == null)
               return null;
           m_rBinField.WCID = (ulong)m_nID;
           return m_rBinField;
       }
       public WCFieldID FieldID 
       {
           get
           {
               return this.m_nID;
           }
       }
       /// <summary>
       /// Sets the slot the same way SetSeq does, but without the check that the value is below 16.
       /// </summary>
       public void Finial (int nSeq )
       {
           m_nID = GetFieldID(GetCateID(m_nID), nSeq);
       }
       public WCFieldCateID CateID
       {
           get
           {
               return (WCFieldCateID)((int)m_nID / 16);
           }
       }
       /// <summary>
       /// Parses strSrc as XML and returns the text of the first ADDFMT element in document order.
       /// </summary>
       public string GetAddrStringBySrc(string strSrc)
       {
           
           StringReader strrdr1=new StringReader(strSrc);
           XmlReader xmlrdr = XmlReader.Create(strrdr1);
           xmlrdr.ReadToFollowing("ADDFMT");// 還沒跳到節點就Get得到Null
           string strAddr =	xmlrdr.ReadString();
           return strAddr ;

        }
     
      
       public string   ToCaption
       {
           get
           {
               return XGlobalStorage.GetGlobalX().DisplayCard.FieldName(GetID());
           }
       
       }
       public string ToOutput
       {
           get
           {
               return ToString();
           }

       }
        /// <summary>
        /// Dates and date-times are rendered from the stored text, and addresses from the bin
        /// field. Every other type, including FCT_INDEX and FCT_INT, falls through to the raw
        /// string, with null shown as empty.
        /// </summary>
        public override string ToString()
        {
            switch (GetContentType())
            {
                case FIELD_CONTENT_TYPE.FCT_DATETIME:
                    return ToDateTimeString();
                case FIELD_CONTENT_TYPE.FCT_DATE:
                    return ToDateString();
                case FIELD_CONTENT_TYPE.FCT_STRING:
                    break;
                case FIELD_CONTENT_TYPE.FCT_RECOGDATA:
                    break;
                case FIELD_CONTENT_TYPE.FCT_RECOGDATA_ADDR:
                    return ToAddressString();
            }
            if (m_strValue != null)
                return m_strValue;
            else
                return "";
        }
        /// <summary>
        /// Formats as a short date in the current culture. A missing or unparsable value shows as
        /// DateTime(0), which is 1 January of year 1.
        /// </summary>
        string ToDateString()
        {
            DateTime dt = ToDateTimeValue();
            return dt.ToShortDateString();

        }
        /// <summary>
        /// Uses the first pattern of the culture's 'g' formats, which combine a short date with a
        /// short time.
        /// </summary>
        string ToDateTimeString()
        {
            DateTime dt = ToDateTimeValue();
            return dt.GetDateTimeFormats('g')[0];
        }
        string ToAddressString()
        {
            if (this.GetContentType() == FIELD_CONTENT_TYPE.FCT_RECOGDATA_ADDR && m_rBinField != null)
            {
                return m_rBinField.ToString();
            }
            return "";
        }


        /// <summary>
        /// Addresses are stored in the bin field's DB form. All other types store the raw string,
        /// which may be null.
        /// </summary>
        public string ToDBString()
        {
            if (this.GetContentType() == FIELD_CONTENT_TYPE.FCT_RECOGDATA_ADDR && m_rBinField != null)
            {
                return m_rBinField.ToDBString();
            }
            return m_strValue;
        }
        /// <summary>
        /// Only FCT_INT fields yield a number. Null or empty text, any other type, and text that
        /// int.Parse rejects all give 0. For example, "12" gives 12, while "abc" and "99999999999"
        /// (beyond int range) give 0.
        /// </summary>
        public int ToValue()
        {
            try
            {
                if (this.GetContentType() == FIELD_CONTENT_TYPE.FCT_INT)
                {
                    if (m_strValue != null && m_strValue.Length > 0)
                        return int.Parse(m_strValue);
                    else
                        return 0;
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }


        }
        /// <summary>
        /// Parses with DateTime.Parse in the current culture; null, empty or unparsable text yields
        /// DateTime(0). Text written by SetValue(DateTime) in the 's' form, such as
        /// 2010-05-01T08:30:00, reads back as the same moment.
        /// </summary>
        public DateTime ToDateTimeValue()
        {
            if (m_strValue != null && m_strValue.Length > 0)
                try
                {
                    return DateTime.Parse(m_strValue);
                }
                catch (Exception)
                {
                    return new DateTime(0);
                }
            else
                return new DateTime(0);

        }
        /// <summary>
        /// Stores the text as is and skips the content-type check of the SetValue overloads, so a
        /// field of any type can be loaded.
        /// </summary>
        public void SetStringFromDB(string strRawString)
        {
            m_strValue = strRawString;
        }
        /// <summary>
        /// Has no effect unless the field is FCT_INT.
        /// </summary>
        public void SetValue(int nValue)
        {
            if (this.GetContentType() == FIELD_CONTENT_TYPE.FCT_INT)
            {
                m_strValue = nValue.ToString();
            }

        }
       /// <summary>
       /// Stores the value in the sortable 's' pattern (yyyy-MM-ddTHH:mm:ss), for date and
       /// date-time fields only.
       /// </summary>
       public void SetValue(DateTime dt)
        {
            if (this.GetContentType() == FIELD_CONTENT_TYPE.FCT_DATETIME ||
                this.GetContentType() == FIELD_CONTENT_TYPE.FCT_DATE)
            {
                m_strValue = dt.ToString("s");
            }
        }
        /// <summary>
        /// Only FCT_STRING and FCT_RECOGDATA fields accept text; other types silently keep their
        /// old value. A Birthday field built with a string therefore stays empty, and an address
        /// field never receives text through this method.
        /// </summary>
        public void SetValue(string stValue)
        {
            if (this.GetContentType() != FIELD_CONTENT_TYPE.FCT_STRING &&
                this.GetContentType() != FIELD_CONTENT_TYPE.FCT_RECOGDATA)
            {
                // do nothing
            }
            else
            {
                m_strValue = stValue;
            }
        }

      
        /// <summary>
        /// Packs a category and a slot: Office_TEL (11) with seq 2 gives 11 * 16 + 2 = 178.
        /// GetCateID and GetFieldSeq split 178 back into 11 and 2. Seq is not range-checked here.
        /// </summary>
        static public WCFieldID GetFieldID(WCFieldCateID nCateID, int Seq)
        {
            return (WCFieldID)((int)nCateID * 16 + Seq);
        }
        static public WCFieldCateID GetCateID(WCFieldID nID)
        {
            return (WCFieldCateID)((int)nID / 16);
        }
        static public ushort GetFieldSeq(WCFieldID nID)
        {

            return (ushort)((ushort)nID % 16);
        }
        #region 設定欄位 顯示在 engine,data 里的 加態不同
        /// <summary>
        /// Maps a category to how its value is stored. Categories not listed, such as Name, Note,
        /// Prefix, QQ or HomePage, default to FCT_STRING.
        /// </summary>
        private FIELD_CONTENT_TYPE GetContentTypebyCateID(WCFieldCateID nCate)
        {
            switch (nCate)
            {
                // kernel return data
                case WCFieldCateID.First_Name:
                case WCFieldCateID.Last_Name:
                case WCFieldCateID.Middle_Name:
                case WCFieldCateID.Company:
                case WCFieldCateID.Position:
                case WCFieldCateID.Department:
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
                case WCFieldCateID.Skype:
                case WCFieldCateID.Pronu_First_Name:
                case WCFieldCateID.Pronu_Last_Name:
                case WCFieldCateID.Pronu_Company:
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
              
                case WCFieldCateID.Corpate_Number:
                case WCFieldCateID.Nick_Name:
                case WCFieldCateID.GoogleVoice:
                case WCFieldCateID.IPhone:
                case WCFieldCateID.Other_TEL:
                    return FIELD_CONTENT_TYPE.FCT_RECOGDATA;
                case WCFieldCateID.Office_Address:
                case WCFieldCateID.Home_Address: 
                case WCFieldCateID.Other_Address:
                    return FIELD_CONTENT_TYPE.FCT_RECOGDATA_ADDR;
                case WCFieldCateID.Birthday:
                case WCFieldCateID.Anniversary:
                case WCFieldCateID.Other_Date:
                    return FIELD_CONTENT_TYPE.FCT_DATE;
                case WCFieldCateID.Mdy_Time:
                case WCFieldCateID.Crt_Time:
                    return FIELD_CONTENT_TYPE.FCT_DATETIME;
                case WCFieldCateID.Index_FirstName:
                case WCFieldCateID.Index_LastName:
                case WCFieldCateID.Index_Company:
                    return FIELD_CONTENT_TYPE.FCT_INDEX;
                case WCFieldCateID.Recognize_charset:
                case WCFieldCateID.Status:
                case WCFieldCateID.CardSideType:
                case WCFieldCateID.Create_Type:
                case WCFieldCateID.LabelID:
                case WCFieldCateID.CardSideLength:
                    return FIELD_CONTENT_TYPE.FCT_INT;

                default:
                    break;

            }
            return FIELD_CONTENT_TYPE.FCT_STRING;
        }
      
        protected FIELD_CONTENT_TYPE GetContentType()
        {

                WCFieldCateID cid = WSField.GetCateID(m_nID );
               return GetContentTypebyCateID(cid);
        }
        #endregion
        
        /// <summary>
        /// Address categories get an empty WSBinField up front. All other categories start with no
        /// bin field, and every field starts with no value.
        /// </summary>
        public WSField(WCFieldID wfID)
        {
            this.m_nID = wfID;
            if (WSField.GetCateID(wfID) == WCFieldCateID.Home_Address ||
               WSField.GetCateID(wfID) == WCFieldCateID.Other_Address|| 
            WSField.GetCateID(wfID) == WCFieldCateID.Office_Address)
            {
                this.m_rBinField = new WSBinField();
            }
            else
                this.m_rBinField = null;
        }
        /// <summary>
        /// Builds the ID from the category and slot, then calls SetValue, so the string is kept
        /// only for FCT_STRING and FCT_RECOGDATA categories.
        /// </summary>
        public WSField(WCFieldCateID nCateID, int nSeq, string strValue)
        {
            m_nID = GetFieldID(nCateID, nSeq);

            switch (nCateID)
            {
                case WCFieldCateID.Home_Address:
                case WCFieldCateID.Other_Address:
                case WCFieldCateID.Office_Address:
                    this.m_rBinField = new WSBinField();
                    break;
                default:
                    this.m_rBinField=null;
                    break;
            }
            
            SetValue(strValue);
        }

        public WSField(WCFieldID fid, string strValue)
        {
            m_nID = fid;
            if (GetCateID(fid) == WCFieldCateID.Home_Address ||
               GetCateID(fid) == WCFieldCateID.Other_Address ||
                GetCateID(fid) == WCFieldCateID.Office_Address
                )
            {
                this.m_rBinField = new WSBinField();
            }
            else
                this.m_rBinField = null;
           
            SetValue(strValue);

        }
        public WCFieldID GetID()
        {
            return m_nID;
        }
        public string GetIDString()
        {
            return m_nID.ToString();
        }
        /// <summary>
        /// Only a null value counts as empty; an empty string does not.
        /// </summary>
        public bool IsEmpty()
        {
            if (m_strValue == null)
                return true;
            return false;
        }
        /// <summary>
        /// Returns true whenever no bin field is linked. That holds for every non-address field
        /// from the constructors until SetBinData links one.
        /// </summary>
        public bool IsReadOnly()
        {
            if (m_rBinField == null)
                return true;
            return false;
        }
      
        /// <summary>
        /// Accepts bin data only for FCT_RECOGDATA and FCT_RECOGDATA_ADDR fields; for other types
        /// the call has no effect. Passing null unlinks the current bin field.
        /// </summary>
        public void SetBinData(WSBinField rBinField)
        {
            switch (GetContentType())
            {
                case FIELD_CONTENT_TYPE.FCT_RECOGDATA_ADDR:
                    m_rBinField = rBinField;
                    break;
                case FIELD_CONTENT_TYPE.FCT_RECOGDATA:
                    m_rBinField = rBinField;
                    break;
                default:
                    break;

            }

        }
        public WCFieldCateID GetCateID()
        {
            return (WCFieldCateID)((int)m_nID / 16);
        }
        public int GetSeq()
        {
            return (int)m_nID % 16;
        }
     

       
    }
}
