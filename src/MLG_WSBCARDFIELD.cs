/*
 * Lists named card-field identifiers, share-group codes, label IDs and special category IDs in one
 * enum, and turns a member name back into its enum value.
 */
using System;
using System.Collections.Generic;

namespace WSBKernel
{
    public class MLG_WSBCARDFIELD
    {
        /// <summary>
        /// Values start at First_Name = 1 and count up by one. This numbering is separate from
        /// WCFieldCateID: First_Name is 1 here but 2 there, so the two enums cannot be swapped by a
        /// cast.
        /// </summary>
        public enum strID
		{
			First_Name = 1,
			Middle_Name,
			Last_Name,
			Name,
			Prefix,
			Suffix,
			Pronu_Name,
			Pronu_First_Name,
			Pronu_Last_Name,
			Pronu_Middle_Name,

			Company,
			Pronu_Company,
			Position,
			Department,
			
			
			Office_Address,
			Home_Address,
			Other_Address,

			Office_TEL,
			Home_TEL,
			Other_TEL,
			GoogleVoice,
			IPhone,

			Office_FAX,
			Home_FAX,
			Company_Main_TEL,
			Pager,
			Mobile,
		
			Office_Email,
			Home_Email,
			Other_Email,

			Office_Web,
			Home_Web,
			Other_Web,
            HomePage,
            Blog,
            PersonInfo,
            CategoryID,

			Nick_Name,


			Birthday,
			Anniversary,
			Other_Date,


			Note,

			Corpate_Number,
			Mdy_Time,
			Crt_Time,
			User_Define,
			Msn,
			Skype,
			QQ,
			YahooMessage,
			ICQ,
			Google_Talk,
			Jabber,
			AIM,
			Pic_Name,

			Recognize_charset,
			Logo_Pic_Name,
			Card_ID,

			LabelID,
			Status,

			ExtraInfo,
            CardSideType,
			Index_FirstName,
			Index_LastName,
			Index_Company,
            Create_Type,
            Street,
            City,
            State,
            Zip,
            /// <summary>
            /// The implicit run ends with Country = 71. That leaves a gap below the explicit SG_
            /// block, which starts at 80 and counts up to SG_USERDEFINE = 92.
            /// </summary>
            Country,

            // 2011/02 標準功能加入電子名片
            SG_NAME = 80,                     ///< Personal Name
            SG_COMPANY,                   ///< Company Title
            SG_PHONE,                     ///< Tel. 電話
            SG_ADDRESS,                   ///< Address 地址
            SG_IMS,                       ///< IM 線上即時通訊
            SG_EMAIL,                     ///< E-Mail 郵件信箱
            SG_DATE,                      ///< Date 日期
            SG_WEB,                       ///< e-Web 網址

            SG_NORMAL,                    ///< 額外，沒有被分類到以上類別的欄位
            SG_CATEGORY,                  ///< List today Category / Contact Group
            SG_NICKNAME,                  ///< Nick Name / AKA
            SG_IMAGEFILE,                 ///< Image File Location
            SG_USERDEFINE,

            /// <summary>
            /// Label IDs 101 to 105 and special categories 120 to 134 are set explicitly rather
            /// than counted on, keeping gaps after 92 and after 105.
            /// </summary>
            LABEL_LOCAL = 101,            //本機連絡資訊LabelID
            LABEL_GOOGLE = 102,           //Goolge連絡資訊LabelID
            LABEL_OUTLOOK = 103,          //Outlook連絡資訊LabelID
            LABEL_ACT = 104,              //ACT連絡資訊LabelID
            LABEL_PERSON = 105,           //PERSON連絡資訊LabelID

            SPCATE_EMPTY = 120,           //空
            SPCATE_LOCAL_ROOT = 121,      //本機root分類
            SPCATE_LOCAL_UNFILED = 122,   //本機未分類分類
            SPCATE_LOCAL_RECYCLEBIN = 123, //本機資源回收筒分類
            SPCATE_LOCAL_FRIEND = 124,    //本機friend分類
            SPCATE_LOCAL_FAMILY = 125,    //本機family分類
            SPCATE_LOCAL_COWORKER = 126,  //本機coworker分類
            SPCATE_GOOGLE_ROOT = 127,     //Googleroot分類
            SPCATE_GOOGLE_OTHER = 128,    //Googleother分類
            SPCATE_GOOGLE_RECYCLE = 129,  //Google資源回收筒分類
            SPCATE_GOOGLE_MYCONTACT = 130, //Google MyContact分類
            SPCATE_GOOGLE_FRIEND = 131,   //Google朋友分類
            SPCATE_GOOGLE_FAMILY = 132,   //Google家人分類
            SPCATE_GOOGLE_COWORKER = 133, //Google工作夥伴分類
            SPCATE_PERSONAL_ROOT = 134,   //個人profile Root
        };
        /// <summary>
        /// Matches the text case-sensitively against member names, or reads it as a number: "5"
        /// gives Prefix. A numeric string is accepted even when no member has that value, so "999"
        /// returns (strID)999. Null, empty or unknown text makes Enum.Parse throw, and the catch
        /// then returns 0. No member uses 0, so it works as a "not found" result.
        /// </summary>
        public static strID GetIDByString(string oneStr)
        {
            try
            {
                return (strID)Enum.Parse(typeof(strID), oneStr);
            }
            catch (Exception)
            {
                return (strID)0;
            }
        }
 	
    }

}
