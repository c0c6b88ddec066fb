using System.Collections.Generic;

namespace WSBKernel
{
    //! 定義圖片狀態
    public enum IMAGE_TYPE_GET
    {
        IT_INSERT = 1,    ///< 插入 DB、取得 Image 全張
        IT_GET_FULL,  ///< 取得 Image 全張
        IT_GET_HALF,  ///< 取得 Image 半張，進行 OCR 使用
        IT_GET_SMALL  ///< 取得縮圖
    };

    //圖片類別
    public enum IMAGE_TYPE_SET
    {
        ITS_FRONT = 1,    ///< 名片正面
        ITS_BACK,     ///< 名片反面
        ITS_LOGO
    };
    //! 氏動功能， 針對增、刪、修改過後的 --> 人工智慧
    public enum Filed_action
    {
        FA_CLEAR = 1,                      ///< 清除
        FA_MODIFY                      ///< 修改
    };
    /// <summary>
    /// WSField derives one of these from each field category. It decides which SetValue overload
    /// applies and how ToString formats the value.
    /// </summary>
    public enum FIELD_CONTENT_TYPE
    {
        FCT_DATETIME = 1,////  datetime , nsstring 
        FCT_STRING,///
        FCT_INDEX,//
        FCT_RECOGDATA,/// 辨識的 --> string for display or udpate to database
        FCT_RECOGDATA_ADDR,/// 辨識的 --> Struct
        FCT_DATE,/// only data
        FCT_INT
    };
    //////////////////////////////////////////////////////////////////////////


    //! 指定辨識來源
    public enum CARD_USE_FOR
    {
        CUF_INSTER_TO_DB = 1,///< 辨識之後，要直接加入資料庫，引擎不用再選擇哪一個名片。
        CUF_MODIFY_ALL_TO_DB,
        CUF_MODIFY_PARTIAL_TO_DB,
        CUF_GET_FROM_DB,/// 從名片讀取資料。
        CUF_MAIL_SELECT

    };


    //

    public enum CARDSIDE
    {
        /// <summary>
        /// CS_FRONT is 0, the default, so a new bin field reads as front-side until CS_NOLINK is
        /// set explicitly.
        /// </summary>
        CS_FRONT,
        CS_BACK,
        CS_NOLINK

    };

    //! 定義取得欄位資料的屬性
    public enum FieldProp
    {
        PROP_DIRECT = 1,	/// 直接回傳
        PROP_MAIN,		/// 主要公司
        PROP_WORK,		/// 公司
        PROP_HOME,		/// 個人
        PROP_OTHER		/// 其他
    };


    /// <summary>
    /// Several members share a value (10, 4 and -1), so converting a number back to a member name
    /// cannot tell them apart.
    /// </summary>
    public enum SHARE_GROUP_MAX_COUNT : int
    {
        SGMC_NORMAL = -1,     ///< Normal资料
        SGMC_PHONE = 16,      ///< Tel. 電話
        SGMC_ADDRESS = 10,    ///< Address 地址
        SGMC_EMAIL = 10,      ///< E-Mail 郵件信箱
        SGMC_WEB = 10,        ///< e-Web 網址
        SGMC_IMS = 10,        ///< IM 線上即時通訊
        SGMC_COMPANY = 10,     ///< Company Title
        SGMC_NAME = 4,   ///< Personal Name
        SGMC_DATE = 4,         ///< Date 日期
        SGMC_CATEGORY = -1,    ///< List today Category / Contact Group
        SGMC_NICKNAME = 4,     ///< Nick Name / AKA
        SGMC_USERDEFINE = 16,   ///< User define
        SGMC_IMGFILE = 3     ///< Image File Location
    };
    /// <summary>
    /// These values are 0-based and ordered differently from the SG_ members of
    /// MLG_WSBCARDFIELD.strID.
    /// </summary>
    public enum SHARE_GROUP : int
    {
        SG_NONE = 0,                     ///< 不属于任何一个分享类别
        SG_NORMAL,                    ///< 额外，没有被分类到以上类别的字段
        SG_PHONE,                     ///< Tel. 電話
        SG_ADDRESS,                   ///< Address 地址
        SG_EMAIL,                     ///< E-Mail 郵件信箱
        SG_WEB,                       ///< e-Web 網址
        SG_IMS,                       ///< IM 線上即時通訊
        SG_NAME,                      ///< Personal Name
        SG_COMPANY,                   ///< Company Title
        SG_CATEGORY,                  ///< List today Category / Contact Group
        SG_IMAGEFILE,                 ///< Image File Location
        SG_DATE,                      ///< Date 日期
        SG_NICKNAME,                  ///< Nick Name / AKA
        SG_USERDEFINE
    };



    /// <summary>
    /// The values are explicit and not contiguous (5051–5066, 5069–5072, 5076–5078, 5169–5170).
    /// Inserting a member can shift the implicit ones that follow it.
    /// </summary>
    public enum KernelID : int
    {

        //////////////////////////////////
        ICR_NAME = 5051,
        ICR_POSITION,
        ICR_COMPANY,
        ICR_ADDRESS,
        ICR_PHONE,
        ICR_FAX,
        ICR_BBCALL,
        ICR_MOBILE,
        ICR_EMAIL,
        ICR_COMPANYNO,
        ICR_HOMEPAGE,
        ICR_OTHERS,
        ICR_ENG_NAME,
        ICR_ENG_POSITION,
        ICR_ENG_COMPANY,
        ICR_ENG_ADDRESS,
        ICR_DEPARTMENT = 5071,
        ICR_ENG_DEPARTMENT,
        ID_BCR_ENG_SURNAME = 5076,
        ID_BCR_ENG_1STNAME,
        ID_BCR_SKYPE = 5069,
        ID_BCR_MESSENGER = 5070,
        ID_BCR_TITLE_SKYPE = 5169,
        ID_BCR_TITLE_MESSENGER,
        ID_BCR_ENG_MiddleNAME = 5078,
        // User-defined fields: two ranges of 99 IDs, the English one exactly 1000 above.
        ID_BCR_User_Define1 = 5201,
        ID_BCR_User_Define99 = 5299,
        ID_BCR_ENG_User_Define1 = 6201,
        ID_BCR_ENG_User_Define99 = 6299,



    };


    ///// DisPlay 使用
    public enum AddrID
    {
        ADDR_STREET = 1, ///< 門牌號碼
        ADDR_CITY,  ///< 市名，鎮名，區名
        ADDR_STATE,   ///< 州名，省名，縣名
        ADDR_ZIP,    ///< Zip Code
        ADDR_COUNTRY   ///< 国家
    }
    //////////////////////////
    /////////////////////////////////////////////////////////////////////////


    public enum WCFieldCateID
    {

        NULL,
        Name = 1,
        Index_FirstName = 81 * 16 + 10,
        Index_LastName = 81 * 16 + 11,
        Index_Company = 81 * 16 + 12,
        
       
        First_Name = 2,
        Last_Name = 3,
        Middle_Name = 4,
        Prefix = 99 * 16,// try to show in the last to save the seq
        Suffix = 99 * 16 + 1,// like prefix
        
        

        Pronu_First_Name = 33,
        Pronu_Last_Name = 34,
        Nick_Name = 513,
        Company = 5,
        Pronu_Company = 36,
        Position = 6,
        Department = 7,
        Office_Address = 8,
        /// <summary>
        /// Implicit members continue from the previous value: Home_Address is 9 and Other_Address
        /// is 10, which just fits before Office_TEL 11.
        /// </summary>
        Home_Address,
        Other_Address,
        Office_TEL = 11,
        Home_TEL,
        GoogleVoice = 33 * 16 + 1,// last number
        IPhone = 33 * 16 + 2,

        Other_TEL = 99 * 16 + 2,// for CN Company Main tel funciton 

       
        Company_Main_TEL = 14, //特別處理 for display 

        Office_FAX = 16,
        Home_FAX,
        Mobile = 19,
        Pager = 20,
        Office_Email = 21,
        Home_Email,
        Other_Email,
        Office_Web = 24,
        Home_Web,
        Other_Web,

        HomePage = 99 * 16 + 3,
        Blog = 99 * 16 + 4,
        /// <summary>
        /// PersonInfo follows Blog, so it is 99 * 16 + 5, one below Other_Date.
        /// </summary>
        PersonInfo,
       

        Msn = 28,
        Skype = 29,
        QQ = 33 * 16 + 3,
        YahooMessage = 33* 16 + 4,
        ICQ = 33 * 16 + 5,
        Google_Talk = 33 * 16 + 6,
        Jabber = 33 * 16 + 7,
        AIM = 33 * 16 + 8,
        Birthday = 32 * 16 + 5,
        Anniversary = 32 * 16 + 8,
        Other_Date = 99 * 16 + 6,
        Note = 33 * 16,
        CategoryID = 81  * 16,
        Pic_Name = 80 * 16,
        Recognize_charset = 80 * 16 + 7,
        Logo_Pic_Name = 80 * 16 + 4,
        Mdy_Time = 80 * 16 + 5,
        Crt_Time = 80 * 16 + 6,
        Card_ID = 81 * 16 + 4,
        Corpate_Number = 4*16 + 2,
        Status = 80 * 16 + 10,
        ExtraInfo = 84 * 16,
        /////User Define //////////
        User_Define = 3 * 16,
        User_Define1 = 3 * 16 + 1,
        User_Define2 = 3 * 16 + 2,
        User_Define3 = 3 * 16 + 3,
        User_Define4 = 3 * 16 + 4,
        User_Define5 = 3 * 16 + 5,
        User_Define6 = 3 * 16 + 6,
        User_Define7 = 3 * 16 + 7,
        User_Define8 = 3 * 16 + 8,
        User_Define9 = 3 * 16 + 9,
        User_Define10 = 3 * 16 + 10,
        User_Define11 = 3 * 16 + 11,
        User_Define12 = 3 * 16 + 12,
        User_Define13 = 3 * 16 + 13,
        User_Define14 = 3 * 16 + 14,
        User_Define15 = 3 * 16 + 15,
        CardSideType = 81 * 16 + 14,
        LabelID = 82 * 16
,
        Create_Type = 81*16+13 ,
        CardSideLength = 82*16+1,


    };
    public enum CARD_STATUS : int
    {

        CC_UNREAD = 0,
        CC_READ,

    };
    public enum CARD_CREATE_TYPE : int
    {
        CCT_RECOG = 1, ///< 辨識產生
        CCT_TYPE, ///< 建立新名片產生
        CCT_IMPORT_FROM_APP
    };
    public enum CARD_SIDE_TYPE : int
    {

        CST_NOCARD = 0,
        CST_SINGLE,
        CST_DOUBLE
    };

    /// <summary>
    /// The members start at 1, so a default-initialized value of 0 is not a named format.
    /// </summary>
    public enum ADDR_FMT
    {
        AF_TAIWAN = 1,
        AF_USA = 2, //
        AF_EUROPE = 3,//
        AF_JAPAN = 4,
        AF_KOREA = 5,

    }
}
