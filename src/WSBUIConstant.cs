/*
 * Two ushort enums hold the language codes passed to the core: one picks the UI language, the
 * other picks the charsets for business-card recognition, and it ends with two markers at the top
 * of the ushort range.
 */
namespace WSBKernel
{
    #region WSB에 주어지는 언어셋의 종류

    /// <summary>
    /// WSBCore에서 UI언어를 선택하기 위해 언어셋을 지정할 때 사용하는 타입이다.
    /// </summary>
    public enum WCUI_CharSet : ushort
    {
        /// <summary>
        /// Within a language, the low byte stays fixed and the high byte picks the variant. For
        /// example, CHINESE_TC 0x0404 and CHINESE_SC 0x0804 share 0x04, and ENGLISH 0x0409 and
        /// ENGLISH_GB 0x0809 share 0x09.
        /// </summary>
        ARABIC          =   0x0401,
        CATALAN         =   0x0403,
        CHINESE_TC      =   0x0404,
        CHINESE_SC      =   0x0804,
        CZECH           =   0x0405,
        DANISH          =   0x0406,
        GERMAN          =   0x0407,
        GREECE          =   0x0408,
        ENGLISH         =   0x0409,
        ENGLISH_GB      =   0x0809,
        SPANISH         =   0x040A,
        FINNISH         =   0x040B,
        FRENCH          =   0x040C,
        HEBREW          =   0x040D,
        HUNGARIAN       =   0x040E,
        ITALIAN         =   0x0410,
        JAPANESE        =   0x0411,
        KOREAN          =   0x0412,
        DUTCH           =   0x0413,
        NORWEGIAN       =   0x0414,
        POLISH          =   0x0415,
        PORTUGUESE_BZ   =   0x0416,
        PORTUGUESE      =   0x0816,
        ROMANIAN        =   0x0418,
        RUSSIAN         =   0x0419,
        CROATIAN        =   0x041A,
        SLOVAK          =   0x041B,
        SWEDISH         =   0x041D,
        THAI            =   0x041E,
        TURKISH         =   0x041F,
        INDONESIAN      =   0x0421,
        UKARAINIAN      =   0x0422
    }
    #endregion
    
    #region 명함인식 작업에서 필요한 언어셋의 종류

    /// <summary>
    /// WSBCore에서 명함인식을 하기 위해 언어셋을 지정할 때 사용하는 타입이다.
    /// </summary>
    public enum WRECOG_CharSet : ushort
    {
        /// <summary>
        /// PP_NULL is zero, so default(WRECOG_CharSet) reads as PP_NULL.
        /// </summary>
        PP_NULL                     = 0x0000,
        /// <summary>
        /// An _AUTO value keeps only the low byte of its language, as ENGLISH_AUTO 0x0009 does
        /// against the UI ENGLISH 0x0409. A cast from WCUI_CharSet matches a name only where the
        /// full values agree, as with 0x0404, 0x0804, 0x040A and 0x0416. KOREAN 0x0412 has no match
        /// here, because recognition uses 0x0012.
        /// </summary>
        PP_CHARSET_CHINESE_AUTO     = 0x0004,
        PP_CHARSET_CHINESE_TAIWAN   = 0x0404,
        PP_CHARSET_CHINESE_PRC      = 0x0804,
        PP_CHARSET_CHINESE_HK       = 0x0C04,
        PP_CHARSET_ENGLISH_AUTO     = 0x0009,
        PP_CHARSET_JAPANESE         = 0x0011,
        PP_CHARSET_KOREAN           = 0x0012,
        PP_CHARSET_FRENCH_AUTO      = 0x000C,
        PP_CHARSET_GERMAN_AUTO      = 0x0007,
        PP_CHARSET_ITALIAN_AUTO     = 0x0010,
        PP_CHARSET_SPANISH_AUTO     = 0x000A,
        PP_CHARSET_SPANISH_MX       = 0x040A,
        PP_CHARSET_PORTUGUESE_AUTO  = 0x0016,
        PP_CHARSET_PORTUGUESE_BRAZIL= 0x0416,
        PP_CHARSET_DUTCH_AUTO       = 0x0013,
        PP_CHARSET_DANISH_AUTO      = 0x0006,
        PP_CHARSET_NORWEGIAN_AUTO   = 0x0014,
        PP_CHARSET_SWEDISH_AUTO     = 0x001D,
        PP_CHARSET_FINNISH_AUTO     = 0x000B,
        PP_CHARSET_RUSSIAN          = 0x0019,
        PP_CHARSET_POLISH_AUTO      = 0x0015,
        PP_CHARSET_HUNGARIAN_AUTO   = 0x000E,
        PP_CHARSET_TURKISH_AUTO     = 0x001F,
        PP_CHARSET_GREEK            = 0x0008,
        PP_CHARSET_CZECH            = 0x0005,
        PP_CHARSET_SLOVAK           = 0x001B,
        // Not charsets: the defaults of a card's recognition charsets when it holds none.
        RENG_FULL_NUMBER            = 0xFFFE,
        /// <summary>
        /// 0xFFFF is the ushort maximum and RENG_FULL_NUMBER sits one below it. Both are far above
        /// the largest charset, 0x0C04, so neither can collide with a language code.
        /// </summary>
        ORIENTATION_MAP             = 0xFFFF
    }

    #endregion
}
