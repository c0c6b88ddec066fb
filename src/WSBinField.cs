/*
 * Holds the recognition data for one card field: the field's packed ID (WCID), its rectangle on
 * the card image, and the card side it sits on. It also carries the address parts and format
 * inherited from WXAddressObject. WSField keeps one of these for address and recognized fields and
 * stamps WCID from its own ID whenever it hands the object out. Custom ISerializable members write
 * and read the state under fixed keys, and IsBelongAddress decodes the field category from WCID.
 */
using System;
using System.Runtime.Serialization;
namespace WSBKernel
{
    [Serializable]
    public class WSBinField : WXAddressObject, ISerializable
    {
        
        public WSBinField():base()
        {
            
        }
        #region ISerializable 成員

        /// <summary>
        /// The key names here must match the reads in the deserializing constructor. Values are
        /// looked up by name, so the order of the calls does not matter.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext sc)
        {
            info.AddValue("m_rect", this.m_rect);
            info.AddValue("WCID", this.WCID);
            info.AddValue("m_cardSide", this.m_cardSide);
            info.AddValue("Street", this.Street);
            info.AddValue("city", this.city);
            info.AddValue("state", this.state);
            info.AddValue("zip", this.zip);
          
            info.AddValue("Fmt", this.Fmt);
            info.AddValue("m_RegCharset", this.m_RegCharset);
          
            info.AddValue("strCountry", this.strCountry);
            info.AddValue("strCountryCode", this.strCountryCode);

        }
        /// <summary>
        /// The implicit base() call runs first. The stored values then overwrite the rect, ID,
        /// side, address parts, format and charset.
        /// </summary>
        public WSBinField(SerializationInfo info, StreamingContext ctxt)
        {
            this.m_rect = (WSRect)info.GetValue("m_rect", typeof(WSRect));
            this.WCID = (ulong)info.GetValue("WCID", typeof(ulong));
            this.m_cardSide = (CARDSIDE)info.GetValue("m_cardSide", typeof(CARDSIDE));
            this.Street = (string)info.GetValue("Street", typeof(string));
            this.city = (string)info.GetValue("city", typeof(string));
            this.state = (string)info.GetValue("state", typeof(string));
            this.zip = (string)info.GetValue("zip", typeof(string));
            this.strCountry = (string)info.GetValue("strCountry", typeof(string));
            this.strCountryCode = (string)info.GetValue("strCountryCode", typeof(string));

            this.m_RegCharset = (WRECOG_CharSet)info.GetValue("m_RegCharset", typeof(WRECOG_CharSet));
            this.Fmt = (ADDR_FMT)info.GetValue("Fmt", typeof(ADDR_FMT));
        }

        #endregion
        //----------------- private 
        private WSRect m_rect;
        /// <summary>
        /// Its default is CS_FRONT, the first CARDSIDE member; ClearRect resets it to CS_NOLINK.
        /// </summary>
        private CARDSIDE m_cardSide;
        /// <summary>
        /// This is the owning WSField's ID, packed as category * 16 + seq. WSField.GetBinInfo
        /// overwrites it on every call.
        /// </summary>
        public ulong  WCID
        {
            get { return this.wcid; }
            set { this.wcid = value; }

        }
        ulong  wcid;
        /// <summary>
        /// Clears the position and unlinks the side together, so the field no longer maps to either
        /// card face.
        /// </summary>
        public void ClearRect()
        {
            m_rect = null;
            m_cardSide = CARDSIDE.CS_NOLINK;
        }
        public void AddCharByIdx(string strCand, WSRect rct)
        {
            WSChar oneData = new WSChar();
            oneData.m_rect = rct;
            oneData.m_strCand = strCand;
        }
        /// <summary>
        /// Divides WCID by 16 to get the category. For example, WCID 130 gives 130 / 16 = 8, which
        /// is Office_Address, so the result is true. Categories 9 and 10 (home and other address)
        /// also return true.
        /// </summary>
        public bool IsBelongAddress()
        {
            if (WSField.GetCateID((WCFieldID)WCID) == WCFieldCateID.Home_Address
                || WSField.GetCateID((WCFieldID)WCID) == WCFieldCateID.Office_Address
            || WSField.GetCateID((WCFieldID)WCID) == WCFieldCateID.Other_Address
                )
            {
                return true;
            }
            else
                return false;
           
        }

        public override string ToString()
        {
            
            return base.ToString();
        }

        /// <summary>
        /// Builds a debug line. The rectangle part is skipped when no rectangle is set, while side
        /// and ID are always written. The base address text is appended only when IsValidate()
        /// returns true.
        /// </summary>
        public string ToDetailString()
        {
            string scr = "";

            if (this.Rectangle != null)
                scr += "Rect=" + Rectangle.ToString();

            scr += " Side =" + Side.ToString();
            scr += " ID=" + WCID.ToString();
            if (IsValidate())
                scr += " Address =" + base.ToDetailString();

            return scr;
            


        }
        public WSRect Rectangle
        {
            set
            {
                this.m_rect = value;

            }
            get
            {
                return this.m_rect;
            }
        }
        public CARDSIDE Side
        {
            get
            {
                return this.m_cardSide;
            }
            set
            {
                this.m_cardSide = value;
            }
        }




    }

}
