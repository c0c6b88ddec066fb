/*
 * Holds one postal address: street, city, state and zip strings, a country key with a display name
 * looked up in the global country-code table for the current recognition character set, and an
 * ADDR_FMT that picks the display layout. Text comes in through FromKernelString or FromDBString,
 * which both split on "\n" by position. It goes out through ToSyncString, ToDBString, ToString and
 * the Google Maps helpers. The display name is derived from the key, so RegCharSet and
 * SetCountryCode both recompute it. The format starts from the product UI character set,
 * FromKernelString replaces it by a character-set lookup, and CheckAddrFmt can then fall back to
 * AF_USA.
 */
using System;
using System.Collections.Generic;
using WSBUtility;

namespace WSBKernel
{
    /// <summary>
    /// 地址类
    /// </summary>
    public class WXAddressObject
    {
        /// <summary>
        /// 识别的字符集
        /// </summary>
        public WRECOG_CharSet m_RegCharset;
        /// <summary>
        /// 国家显示字符串（根据字符集获取，不存储在数据库中）
        /// </summary>
        public string strCountry;
        /// <summary>
        /// 获取国家对应的国家代码（存储在数据库中）
        /// </summary>
        public string strCountryCode;
        /// <summary>
        /// 街道
        /// </summary>
        private string m_Street;
        /// <summary>
        /// 城市
        /// </summary>
        private string m_city;
        /// <summary>
        /// 州/省
        /// </summary>
        private string m_state;
        /// <summary>
        /// 邮编
        /// </summary>
        private string m_zip;
        /// <summary>
        /// （派生出）
        /// </summary>
        private ADDR_FMT m_Fmt;
        /// <summary>
        /// 街道
        /// </summary>
        public virtual string Street
        {
            get
            {
                return m_Street;
            }

            set
            {
                m_Street = value;
            }
        }
        /// <summary>
        /// 城市
        /// </summary>
        public virtual string city
        {
            get
            {
                return m_city;
            }

            set
            {
                m_city = value;
            }
        }
        /// <summary>
        /// 州/省
        /// </summary>
        public virtual string state
        {
            get
            {
                return m_state;
            }

            set
            {
                m_state = value;
            }
        }
        /// <summary>
        /// 邮编
        /// </summary>
        public virtual string zip
        {
            get
            {
                return m_zip;
            }

            set
            {
                m_zip = value;
            }
        }
        /// <summary>
        /// 国家
        /// </summary>
        public virtual string country
        {
            // Returns the derived display name, not the stored key. There is no setter; the name
            // is set by RegCharSet, SetCountryCode and SetCountryKey, or by writing strCountry
            // directly.
            get
            {
                return strCountry;
            }
        }
        /// <summary>
        /// 格式
        /// </summary>
        public virtual ADDR_FMT Fmt
        {
            get
            {
                return m_Fmt;
            }

            set
            {
                m_Fmt = value;
            }
        }


        /// <summary>
        /// Trims the street for a map query. If the last space is neither the first nor the last
        /// character, everything after it is dropped and the space is kept, so "12 Main St 5B"
        /// becomes "12 Main St ". Otherwise the text is cut after the last '號', or '号' if there is
        /// none, when that mark is neither first nor last. Null or empty streets are returned
        /// unchanged.
        /// </summary>
        public  string GetGoogleStreet()
        {
            string strStreet = Street;
            if (Street != null && Street.Length > 0)
            {
                int tNo = Street.LastIndexOf(" ");

                if (tNo > 0 && tNo < Street.Length - 1)
                {
                    strStreet = Street.Substring(0, tNo + 1);
                }
                else
                {
                    tNo = Street.LastIndexOf('號');
                    if (tNo < 0) tNo = Street.LastIndexOf('号');
                    if (tNo > 0 && tNo < Street.Length - 1)
                    {
                        strStreet = Street.Substring(0, tNo + 1);
                    }
                }

                //Gooogle解析时无法解析"1-2街号"的格式，故保证这种格式的地址在google上可准确显示
                tNo = strStreet.LastIndexOf("-");
                // For a hyphen with digits directly on both sides, everything after the digit run
                // that follows it is dropped, so "12-34B" becomes "12-34". Without a digit right
                // before and right after the hyphen, the text stays as it is.
                if (tNo > 0 && tNo < strStreet.Length - 1)
                {
                    //-之前的数字起点
                    int tNoFront = -1;
                    for (int uIdx = tNo - 1; uIdx >= 0; uIdx--)
                    {
                        char c = strStreet[uIdx];
                        if (char.IsDigit(c)) tNoFront = uIdx;
                        else break;
                    }

                    //-之后的数字终点
                    int tNoBack = -1;
                    for (int uIdx = tNo + 1; uIdx < strStreet.Length; uIdx++)
                    {
                        char c = strStreet[uIdx];
                        if (char.IsDigit(c)) tNoBack = uIdx;
                        else break;
                    }
                    if (tNoFront >= 0 && tNoBack > 0)
                    {
                        strStreet = strStreet.Substring(0, tNoBack + 1);
                    }
                }
            }

            return strStreet;
        }
        
        
        //CharSet 机制 --
        public WRECOG_CharSet RegCharSet
        {
            get
            {
                return m_RegCharset;
            }

            set
            {
                // Changing the character set re-derives the display name from the stored key,
                // which keeps the two consistent; the key itself does not change.
                m_RegCharset = value;
                strCountry = XGlobalStorage.GetGlobalX().CountryCode.GetStringByKeyInRecogCharset(strCountryCode, m_RegCharset);
            }
        }

        /// <summary>
        /// 设置国家
        /// 方法：根据ID查找
        /// </summary>
        /// <param name="strID"></param>
        public void SetCountryCode(MLG_COUNTRYCODE.strID strID)
        {
            // The key must be set first because the display name is looked up from it for the
            // current character set.
            strCountryCode = XGlobalStorage.GetGlobalX().CountryCode.GetKeyByID(strID);
            strCountry = XGlobalStorage.GetGlobalX().CountryCode.GetStringByKeyInRecogCharset(strCountryCode, RegCharSet);
        }

        /// <summary>
        /// 返回国家数量
        /// </summary>
        public int CountryCodeCount
        {
            get
            {
                // Read from the global table; nothing about this address affects the count.
                return XGlobalStorage.GetGlobalX().CountryCode.CountryCount;
            }
        }

        public XCountryCodeCell GetCountryKeyCell(int nIdx)
        {
            // The table is indexed by UI character set, so the recognition set is converted first.
            WCUI_CharSet wCharSet = WSKernel.RegCharsetToUICharset(RegCharSet);
            return GetCC().GetCellByIdx(nIdx, wCharSet);
        }

        private XCountryCode GetCC()
        {
            return XGlobalStorage.GetGlobalX().CountryCode;
        }

        /// <summary>
        /// 根据国家Key查找，并修改strCountryCode
        /// </summary>
        /// <param name="strKey"></param>
        public void SetCountryKey(string strKey)
        {
            // Goes from key to ID and back through the table instead of storing strKey, so
            // strCountryCode ends up as whatever key the table returns for that ID.
            MLG_COUNTRYCODE.strID strID = GetCC().GetIDbyKey(strKey);
            SetCountryCode(strID);
        }



        /// <summary>
        /// 构造函数
        /// </summary>
        public WXAddressObject()
        {
            //默认的Fmt格式
            Fmt = GetAddrFmtByCharSet(WSKernel.UICharsetToRegCharset(XGlobalStorage.GetGlobalX().ProductUICharSet));
        }


        public List<ADDR_FMT> GetAllAddrFmt()
        {
            List<ADDR_FMT> lAllAddrFmt = new List<ADDR_FMT>();
            // Lists every ADDR_FMT member in the order Enum.GetValues returns, which is by
            // underlying value, so a new enum member shows up here with no change.
            int nCount = Enum.GetValues(typeof(ADDR_FMT)).Length;
            for (int uLoop = 0; uLoop < nCount; uLoop++)
            {
                lAllAddrFmt.Add((ADDR_FMT)Enum.GetValues(typeof(ADDR_FMT)).GetValue(uLoop));
            }
            return lAllAddrFmt;
        }
        /// <summary>
        /// 设置格式
        /// </summary>
        /// <param name="wCharSet"></param>
        /// <returns></returns>
        public static ADDR_FMT GetAddrFmtByCharSet(WRECOG_CharSet wCharSet)
        {
            //获得字符集的Parent（前八位）
            ADDR_FMT af = ADDR_FMT.AF_USA;
            // The primary language sits in the low byte, so % 256 drops the sublanguage. For
            // example 0x0804 % 256 = 0x04. Any parent not listed, including an unknown value,
            // falls back to AF_USA.
            switch ((WRECOG_CharSet)((UInt16)wCharSet % 256))
            {
                case WRECOG_CharSet.PP_CHARSET_CHINESE_AUTO:
                    af = ADDR_FMT.AF_TAIWAN;
                    break;
                case WRECOG_CharSet.PP_CHARSET_JAPANESE:
                    af = ADDR_FMT.AF_JAPAN;
                    break;
                case WRECOG_CharSet.PP_CHARSET_KOREAN:
                    af = ADDR_FMT.AF_KOREA;
                    break;
                // Only these four parents give AF_EUROPE.
                case WRECOG_CharSet.PP_CHARSET_GERMAN_AUTO:
                case WRECOG_CharSet.PP_CHARSET_SPANISH_AUTO:
                case WRECOG_CharSet.PP_CHARSET_FRENCH_AUTO:
                case WRECOG_CharSet.PP_CHARSET_ITALIAN_AUTO:
                    af = ADDR_FMT.AF_EUROPE;
                    break;
                default:    //默认使用英语系的或其他
                    af = ADDR_FMT.AF_USA;
                    break;
            }
            return af;
        }

        //></CharSet 机制>

        /// <summary>
        /// 将Kernel字符串转换为地址
        /// </summary>
        /// <param name="strKernelString"></param>
        /// <param name="rChar"></param>
        public void FromKernelString(string strKernelString, WRECOG_CharSet rChar)
        {
            // Null or empty input changes nothing, not even Fmt. Otherwise the format is taken
            // from rChar, and lines are assigned by position: street, city, state, zip, country
            // key. An empty line sets its field to "", lines past the fifth are ignored, and
            // fields with no line keep their old values.
            if (strKernelString == null) return;
            if (strKernelString.Length == 0) return;
            Fmt = GetAddrFmtByCharSet(rChar);
            //根据数组长度设置
            string[] seperator = { "\n" };
            string[] SectionsString = strKernelString.Split(seperator, StringSplitOptions.None);
            int nIndex = 0;
            foreach (string strSec in SectionsString)
            {
                switch (nIndex)
                {
                    case 0:
                        Street = strSec;
                        break;
                    case 1:
                        city = strSec;
                        break;
                    case 2:
                        state = strSec;
                        break;
                    case 3:
                        zip = strSec;
                        break;
                    case 4:
                        SetCountryKey(strSec);
                        break;

                }
                ++nIndex;
            }


            // Set after parsing so that the display name SetCountryKey computed with the old
            // character set is recomputed for rChar.
            RegCharSet = rChar;

            // Can replace the format chosen from rChar with AF_USA when the parsed text fails the
            // Asian check.
            CheckAddrFmt();
        }

        /// <summary>
        /// 检查地址格式是否合法（在Asia地址的后面）
        /// </summary>
        public void CheckAddrFmt()
        {
            // Taiwan, Japan and Korea layouts are kept only when street, city, state, zip or the
            // country display name passes WSUtility.IsBelongAsia, tested in that order until one
            // does. Otherwise Fmt becomes AF_USA. USA, Europe and any other format are left alone.
            bool bFlag = false;
            switch (Fmt)
            {
                case ADDR_FMT.AF_TAIWAN:
                case ADDR_FMT.AF_JAPAN:
                case ADDR_FMT.AF_KOREA:
                    if (WSUtility.IsBelongAsia(Street))
                    {
                        bFlag = true;
                    }
                    else if (WSUtility.IsBelongAsia(city))
                    {
                        bFlag = true;
                    }
                    else if (WSUtility.IsBelongAsia(state))
                    {
                        bFlag = true;
                    }
                    else if (WSUtility.IsBelongAsia(zip))
                    {
                        bFlag = true;
                    }
                    else if (WSUtility.IsBelongAsia(country))
                    {
                        bFlag = true;
                    }
                    break;
                case ADDR_FMT.AF_USA:
                case ADDR_FMT.AF_EUROPE:
                default:
                    bFlag = true;
                    break;
            }
            if (!bFlag)
            {
                Fmt = ADDR_FMT.AF_USA;
            }
        }

        /// <summary>
        /// 将地址转换为SyncString，使用UTF-8编码
        /// </summary>
        /// <returns></returns>
        public string ToSyncString()
        {
            // Writes the country display name rather than the key and leaves out the format,
            // giving five lines that each end in "\n"; null parts become empty lines.
            return Street + "\n" + city + "\n" + state + "\n" + zip + "\n" + country + "\n";
        }

        /// <summary>
        /// 生成存入数据库的地址String
        /// </summary>
        /// <returns></returns>
        public string ToDBString()
        {
            // The layout FromDBString parses: street, city, state, zip, country key and the ADDR_FMT
            // name, each ended by "\n".
            return Street + "\n" + city + "\n" + state + "\n" + zip + "\n" + strCountryCode + "\n" + Fmt + "\n";
        }


        /// <summary>
        /// 检查地址的格式是否合法
        /// </summary>
        /// <returns></returns>
        public bool IsValidate()
        {
            // Returns false only when every field is null; empty strings count as set.
            if (Street == null && city == null && state == null && zip == null && country == null) return false;
            return true;
        }

        /// <summary>
        /// 输出地址的详细信息
        /// </summary>
        /// <returns></returns>
        public string ToDetailString()
        {           
            // Debug text with one-letter labels; street and state both use s and city and country
            // both use c, so only the order tells them apart.
            return "s=" + Street + " c=" + city + " s=" + state + " z=" + zip + " c=" + country + " FMT=" + Fmt.ToString() + " CCCode="+ strCountryCode;
        }

        /// <summary>
        /// 根据不同的格式返回地址字符串
        /// </summary>
        /// <param name="af"></param>
        /// <returns></returns>
        public string GetAddrStrByFmt(ADDR_FMT af)
        {
            // The Taiwan layout joins country, state, city and street with no separators. It adds
            // " ," before the zip when there is a zip and the joined text is longer than two
            // characters and does not already end in " ,"; parts A, B, C, D with zip 100 give
            // "ABCD ,100".
            string strAddress;
            switch (af)
            {
                case ADDR_FMT.AF_TAIWAN:
                    strAddress = country + state + city + Street;
                    if (zip != null && zip.Length > 0)
                    {
                        if (strAddress != null && strAddress.Length > 2 && strAddress.Substring(strAddress.Length - 2, 2) != " ,")
                        {
                            strAddress += " ,";
                        }
                    }
                    strAddress += zip;
                    break;
                // The USA layout puts a comma and a space before city and state, and spaces before
                // zip and country. Street 1 Main St, city Springfield, state IL, zip 62701 and
                // country USA give "1 Main St, Springfield, IL 62701 USA". The comma is added even
                // when the next part is empty, so an empty city yields "1 Main St, IL ...".
                case ADDR_FMT.AF_USA:
                default:
                    strAddress = Street;
                    if (strAddress != null && strAddress.Length > 0)
                    {
                        // IndexOf over only the last character tests whether the text already ends
                        // in a comma, so separators are never doubled.
                        if (strAddress.IndexOf(",", strAddress.Length - 1, 1) < 0)
                        {
                            strAddress += ",";
                        }
                        if (city != null && city.Length > 0)
                        {
                            strAddress = strAddress + " " + city;
                        }
                    }
                    else
                    {
                        // With nothing before it, the part is appended without a separator; a null
                        // part adds nothing because string concatenation treats null as empty.
                        strAddress += city;
                    }
                    if (strAddress != null && strAddress.Length > 0)
                    {
                        if (strAddress.IndexOf(",", strAddress.Length - 1, 1) < 0)
                        {
                            strAddress += ",";
                        }
                        if (state != null && state.Length > 0)
                        {
                            strAddress = strAddress + " " + state;
                        }
                    }
                    else
                    {
                        strAddress += state;
                    }
                    // Zip and country take a space rather than a comma and are appended even when
                    // empty, which can leave a trailing space.
                    if (strAddress != null && strAddress.Length > 0)
                    {
                        if (strAddress.IndexOf(" ", strAddress.Length - 1, 1) < 0)
                        {
                            strAddress += " ";
                        }
                        strAddress += zip;
                    }
                    else
                    {
                        strAddress += zip;
                    }
                    if (strAddress != null && strAddress.Length > 0)
                    {
                        if (strAddress.IndexOf(" ", strAddress.Length - 1, 1) < 0)
                        {
                            strAddress += " ";
                        }
                        strAddress += country;
                    }
                    else
                    {
                        strAddress += country;
                    }

                    break;
                case ADDR_FMT.AF_EUROPE:
                    // The Europe layout is street, a comma, zip, then city, state and country
                    // separated by single spaces. Hauptstr. 5, zip 10115, city Berlin, an empty
                    // state and country Germany give "Hauptstr. 5, 10115 Berlin Germany"; the
                    // ends-with-space test keeps the empty state from doubling the space.
                    strAddress = Street;

                    if (strAddress != null && strAddress.Length > 0)
                    {
                        if (strAddress.IndexOf(",", strAddress.Length - 1, 1) < 0)
                        {
                            strAddress += ",";
                        }
                        if (zip != null && zip.Length > 0)
                        {
                            strAddress = strAddress + " " + zip;
                        }
                    }
                    else
                    {
                        strAddress += zip;
                    }

                    if (strAddress != null && strAddress.Length > 0)
                    {
                        if (strAddress.IndexOf(" ", strAddress.Length - 1, 1) < 0)
                        {
                            strAddress += " ";
                        }
                        strAddress += city;
                    }
                    else
                    {
                        strAddress += city;
                    }

                    if (strAddress != null && strAddress.Length > 0)
                    {
                        if (strAddress.IndexOf(" ", strAddress.Length - 1, 1) < 0)
                        {
                            strAddress += " ";
                        }
                        strAddress += state;
                    }
                    else
                    {
                        strAddress += state;
                    }

                    if (strAddress != null && strAddress.Length > 0)
                    {
                        if (strAddress.IndexOf(" ", strAddress.Length - 1, 1) < 0)
                        {
                            strAddress += " ";
                        }
                        strAddress += country;
                    }
                    else
                    {
                        strAddress += country;
                    }

                    break;
                case ADDR_FMT.AF_JAPAN:
                    // The Japan layout starts with the zip, marked with 〒 unless its first
                    // character already is one and followed by a space unless it already ends in
                    // one. Country, state, city and street follow with no separators, so zip
                    // 100-0001 gives "〒100-0001 " and then the rest.
                    if (zip != null && zip.Length > 0)
                    {
                        if (zip.IndexOf("〒", 0, 1) >= 0)
                            strAddress = zip;
                        else
                            strAddress = "〒" + zip;

                        if (zip.IndexOf(" ", zip.Length - 1, 1) < 0)
                        {
                            strAddress += " ";
                        }
                        strAddress = strAddress + country + state + city + Street;
                    }
                    else
                    {
                        strAddress = country + state + city + Street;
                    }
                    break;
                case ADDR_FMT.AF_KOREA:
                    if (zip != null && zip.Length > 0)
                    {
                        // Zip and a space, then country, state, city and street joined directly;
                        // without a zip the space is left out.
                        strAddress = zip + " " + country + state + city + Street;
                    }
                    else
                    {
                        strAddress = zip + country + state + city + Street;
                    }
                    break;
            }

            return strAddress;
        }
        /// <summary>
        /// Percent-encodes every UTF-8 byte as %XX, ASCII included: "A" becomes "%41". A null
        /// argument gives "".
        /// </summary>
        private string GetUTF8(string strSource)
        {
            byte[] aryUTF8 = System.Text.Encoding.UTF8.GetBytes(strSource ?? "");

            string strEncoded = "";
            foreach (byte b in aryUTF8)
            {
                strEncoded += "%" + b.ToString("X").PadLeft(2, '0');
            }
            return strEncoded;
        }
        /// <summary>
        /// Joins the trimmed street, city, state and country display name with "+", each part fully
        /// percent-encoded; a null part leaves an empty segment between the plus signs.
        /// </summary>
        public string ToGoogleURL()
        {
            // The zip is left out of the query.
            return "http://maps.google.com/maps?q=" + GetUTF8(GetGoogleStreet()) + "+" + GetUTF8(city) + "+" + GetUTF8(state) + "+" + GetUTF8(country);
        }
        /// <summary>
        /// USA and Europe both give "street, city, state" with the trimmed street and the same
        /// comma rules as the USA display layout, leaving out zip and country. Every other format
        /// joins country, state, city and the trimmed street with no separators.
        /// </summary>
        public string GetGoogleMapAddressbyFmt(ADDR_FMT af)
        {
            string strAddress;
            switch (af)
            {
                case ADDR_FMT.AF_USA:
                case ADDR_FMT.AF_EUROPE:
                    strAddress = GetGoogleStreet();

                    if (strAddress != null && strAddress.Length > 0)
                    {
                        if (strAddress.IndexOf(",", strAddress.Length - 1, 1) < 0)
                        {
                            strAddress += ",";
                        }
                        if (city != null && city.Length > 0)
                        {
                            strAddress = strAddress + " " + city;
                        }
                    }
                    else
                    {
                        strAddress += city;
                    }
                    if (strAddress != null && strAddress.Length > 0)
                    {
                        if (strAddress.IndexOf(",", strAddress.Length - 1, 1) < 0)
                        {
                            strAddress += ",";
                        }
                        if (state != null && state.Length > 0)
                        {
                            strAddress = strAddress + " " + state;
                        }
                    }
                    else
                    {
                        strAddress += state;
                    }
                    break;
                case ADDR_FMT.AF_TAIWAN:
                case ADDR_FMT.AF_JAPAN:
                case ADDR_FMT.AF_KOREA:
                default:
                    strAddress = country + state + city + GetGoogleStreet();
                    break;
            }

            return strAddress;
        }
        /// <summary>
        /// 根据设定格式输出字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Uses the stored Fmt, so parsing and CheckAddrFmt change what this returns.
            return GetAddrStrByFmt(Fmt);
        }
        /// <summary>
        /// 根据设定格式输出用于Google Map Picture上显示的字符串
        /// </summary>
        /// <returns></returns>
        public string toGoogleAddress()
        {
            return GetGoogleMapAddressbyFmt(Fmt);
        }

        /// <summary>
        /// 解析数据库字符串
        /// </summary>
        /// <param name="strDBString"></param>
        public void FromDBString(string strDBString)
        {
            // Scans for "\n" by hand and assigns sections by position: street, city, state, zip,
            // country key, then the format name that ToDBString writes. Null or empty input
            // changes nothing.
            if (strDBString == null) return;

            int nBegin = 0;
            int nSectionIdx = 0;

            bool bFlag = true;
            while (bFlag)
            {
                bool bGet = false;
                int nFind = strDBString.IndexOf("\n", nBegin);
                string strReturn = "";
                if (nFind >= nBegin)
                {
                    // An empty section is not assigned, but the section index still advances, so
                    // that field keeps its previous value instead of becoming "". With "1 Main
                    // St\nSpringfield\n\n62701\n..." the state is left unchanged.
                    if (nFind - nBegin > 0)
                    {
                        strReturn = strDBString.Substring(nBegin, nFind - nBegin);
                        bGet = true;
                    }
                    nBegin = nFind + 1;
                    // A newline as the last character ends the scan, so the trailing "\n" that
                    // ToDBString writes does not add an empty section.
                    if (nBegin >= strDBString.Length)
                    {
                        //ok，停止
                        bFlag = false;
                    }
                }
                else
                {
                    // Text after the last newline is taken as the final section, so input without
                    // a trailing newline still parses fully.
                    if (nBegin < strDBString.Length)
                    {
                        strReturn = strDBString.Substring(nBegin, strDBString.Length - nBegin);
                        bGet = true;
                    }
                    //ok，停止
                    bFlag = false;
                }

                if (bGet)
                {
                    switch (nSectionIdx)
                    {
                        case 0:
                            Street = strReturn;
                            break;
                        case 1:
                            city = strReturn;
                            break;
                        case 2:
                            state = strReturn;
                            break;
                        case 3:
                            zip = strReturn;
                            break;
                        case 4:
                            SetCountryKey(strReturn);
                            break;
                        case 5:
                            // Enum.Parse reads the name ToDBString wrote through Fmt's ToString,
                            // and a name that is not an ADDR_FMT member makes it throw
                            // ArgumentException. Unlike FromKernelString, this path neither sets
                            // RegCharSet nor calls CheckAddrFmt, so SetCountryKey used the
                            // character set already on the object.
                            Fmt = (ADDR_FMT)Enum.Parse(typeof(ADDR_FMT), strReturn);
                            break;
                        // Sections past the sixth are ignored.
                        default:
                            break;
                    }
                }
                nSectionIdx++;
            }
        }
    }
}
