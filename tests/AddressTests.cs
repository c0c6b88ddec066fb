/*
 * Checks the card address field. It parses recognition text of five lines (street, city, state,
 * zip, country key) into a WSBinField. It writes that field back out in display, sync, database
 * and map-link forms, and it picks a layout format from the recognition charset. It also looks up
 * country names in the global country table. The name an address shows for its country depends on
 * its charset and on what that table holds for the key.
 */
using WSBKernel;
using Xunit;

namespace WSBKernel.Tests
{
    public class AddressTests : TestEnv
    {
        /// <summary>
        /// Builds an address the way recognition does, from newline-separated text in the given
        /// charset, which also decides the format and the language of the country name.
        /// </summary>
        static WSBinField Parse(string text, WRECOG_CharSet charset)
        {
            WSBinField addr = new WSBinField();
            addr.FromKernelString(text, charset);
            return addr;
        }

        // A10
        [Fact]
        public void KernelStringParsesToAnAddress()
        {
            // The last line is a country key: it is kept lowercased in strCountryCode, while
            // country holds its name, "USA" here.
            WSBinField addr = Parse("1 Main St 5\nSpringfield\nIL\n62701\nUS", WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO);
            Assert.Equal("1 Main St 5", addr.Street);
            Assert.Equal("us", addr.strCountryCode);
            Assert.Equal("USA", addr.country);
            Assert.Equal(ADDR_FMT.AF_USA, addr.Fmt);
            // The USA format reads "street, city, state zip country". The sync string is the five
            // parts, each ended by a newline, with the country name in place of the key.
            Assert.Equal("1 Main St 5, Springfield, IL 62701 USA", addr.ToString());
            Assert.Equal("1 Main St 5\nSpringfield\nIL\n62701\nUSA\n", addr.ToSyncString());
            // The map street drops the trailing token "5" but keeps the space before it. The map
            // address joins street, city and state with ", " and leaves out zip and country.
            Assert.Equal("1 Main St ", addr.GetGoogleStreet());
            Assert.Equal("1 Main St , Springfield, IL", addr.toGoogleAddress());
            // In the link every character of each part is percent-escaped, and street, city, state
            // and country name are joined by "+", without the zip. With only a street set, the
            // three empty parts still leave "+++".
            Assert.Equal("http://maps.google.com/maps?q=%31%20%4D%61%69%6E%20%53%74%20+%53%70%72%69%6E%67%66%69%65%6C%64+%49%4C+%55%53%41",
                addr.ToGoogleURL());
            Assert.Equal("http://maps.google.com/maps?q=%31%20%4D%61%69%6E%20%53%74%20+++", new WSBinField { Street = "1 Main St 5" }.ToGoogleURL());
            // GetAddrStringBySrc returns the text of the ADDFMT element of a card XML string.
            Assert.Equal("1 Main St", new WSField(WCFieldID.Office_Address1).GetAddrStringBySrc("<Card><ADDFMT>1 Main St</ADDFMT></Card>"));

            WSBinField empty = new WSBinField();
            // An address with no parts is not valid and adds no Address line to the detail string.
            // A parsed one writes "s=" for street and "c=" for city.
            Assert.False(empty.IsValidate());
            Assert.DoesNotContain("Address", empty.ToDetailString());
            Assert.True(addr.IsValidate());
            Assert.Contains("Address =s=1 Main St 5 c=Springfield", addr.ToDetailString());
        }

        // A10: written to the database and read back, an address keeps its parts and format.
        [Fact]
        public void DatabaseStringRoundTrips()
        {
            WSBinField addr = Parse("丸の内1-1\n千代田区\n東京都\n100-0001\njp", WRECOG_CharSet.PP_CHARSET_JAPANESE);
            // The database string holds the five parts with the country key rather than its name,
            // then the format name, each line ended by a newline. FromDBString reads all six back.
            Assert.Equal("丸の内1-1\n千代田区\n東京都\n100-0001\njp\nAF_JAPAN\n", addr.ToDBString());
            WSBinField back = new WSBinField();
            back.FromDBString(addr.ToDBString());
            Assert.Equal("丸の内1-1", back.Street);
            Assert.Equal("千代田区", back.city);
            Assert.Equal("東京都", back.state);
            Assert.Equal("100-0001", back.zip);
            Assert.Equal("jp", back.strCountryCode);
            Assert.Equal(ADDR_FMT.AF_JAPAN, back.Fmt);
            // The database string carries no charset, so the charset is set again before the
            // display text, whose country name follows it, is compared.
            back.RegCharSet = WRECOG_CharSet.PP_CHARSET_JAPANESE;
            Assert.Equal(addr.ToString(), back.ToString());
        }

        // A10: the format follows the charset's primary language (its low byte).
        [Fact]
        public void FormatIsChosenByCharset()
        {
            // Chinese charsets for the PRC and Hong Kong both map to the Taiwan format, Spanish
            // and German to the European one, and Russian falls back to USA.
            Assert.Equal(ADDR_FMT.AF_JAPAN, WXAddressObject.GetAddrFmtByCharSet(WRECOG_CharSet.PP_CHARSET_JAPANESE));
            Assert.Equal(ADDR_FMT.AF_TAIWAN, WXAddressObject.GetAddrFmtByCharSet(WRECOG_CharSet.PP_CHARSET_CHINESE_PRC));
            Assert.Equal(ADDR_FMT.AF_TAIWAN, WXAddressObject.GetAddrFmtByCharSet(WRECOG_CharSet.PP_CHARSET_CHINESE_HK));
            Assert.Equal(ADDR_FMT.AF_KOREA, WXAddressObject.GetAddrFmtByCharSet(WRECOG_CharSet.PP_CHARSET_KOREAN));
            Assert.Equal(ADDR_FMT.AF_EUROPE, WXAddressObject.GetAddrFmtByCharSet(WRECOG_CharSet.PP_CHARSET_SPANISH_MX));
            Assert.Equal(ADDR_FMT.AF_EUROPE, WXAddressObject.GetAddrFmtByCharSet(WRECOG_CharSet.PP_CHARSET_GERMAN_AUTO));
            Assert.Equal(ADDR_FMT.AF_USA, WXAddressObject.GetAddrFmtByCharSet(WRECOG_CharSet.PP_CHARSET_RUSSIAN));

            // An Asian format needs Asian text, else the address is printed as in the USA.
            Assert.Equal(ADDR_FMT.AF_USA, Parse("1-1 Marunouchi\nChiyoda\nTokyo\n100-0001\nus", WRECOG_CharSet.PP_CHARSET_JAPANESE).Fmt);
            // With Chinese text the Taiwan charset keeps its format, and an empty state line is
            // accepted.
            Assert.Equal(ADDR_FMT.AF_TAIWAN, Parse("中山路100號\n台北市\n\n100\ntw", WRECOG_CharSet.PP_CHARSET_CHINESE_TAIWAN).Fmt);
        }

        // A10: each of the five formats.
        [Fact]
        public void AddressTextByFormat()
        {
            // The German text here is parsed under the English charset with key "us", so the
            // country name stays "USA" in every format.
            WSBinField addr = Parse("Hauptstr. 1\nBerlin\nBE\n10115\nus", WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO);
            // Europe puts the zip before the city and USA puts it after the state. Taiwan runs
            // country, state, city and street together and appends " ," and the zip. Japan and
            // Korea put the zip first, and Japan adds a postal mark.
            Assert.Equal("Hauptstr. 1, 10115 Berlin BE USA", addr.GetAddrStrByFmt(ADDR_FMT.AF_EUROPE));
            Assert.Equal("Hauptstr. 1, Berlin, BE 10115 USA", addr.GetAddrStrByFmt(ADDR_FMT.AF_USA));
            Assert.Equal("USABEBerlinHauptstr. 1 ,10115", addr.GetAddrStrByFmt(ADDR_FMT.AF_TAIWAN));
            Assert.Equal("〒10115 USABEBerlinHauptstr. 1", addr.GetAddrStrByFmt(ADDR_FMT.AF_JAPAN));
            Assert.Equal("10115 USABEBerlinHauptstr. 1", addr.GetAddrStrByFmt(ADDR_FMT.AF_KOREA));
            // An empty zip drops the Taiwan suffix, and a null street drops both its part and the
            // comma after it.
            addr.zip = "";
            Assert.Equal("USABEBerlinHauptstr. 1", addr.GetAddrStrByFmt(ADDR_FMT.AF_TAIWAN));
            addr.Street = null;
            Assert.Equal("Berlin, BE USA", addr.GetAddrStrByFmt(ADDR_FMT.AF_USA));

            WSBinField tw = Parse("中山路100號3樓\n台北市\n\n100\ntw", WRECOG_CharSet.PP_CHARSET_CHINESE_TAIWAN);
            // The Taiwan map street ends after the first 號 when floors follow it, but "民生街1-2號"
            // gives a street that stops before 號. The map address prefixes the country and city
            // with no separators.
            Assert.Equal("中山路100號", tw.GetGoogleStreet());
            Assert.Equal("台灣台北市中山路100號", tw.toGoogleAddress());
            tw.Street = "民生街1-2號";
            Assert.Equal("民生街1-2", tw.GetGoogleStreet());
        }

        // A10: the country from its key, named in the recognition charset's language.
        [Fact]
        public void CountryFromKey()
        {
            WSBinField addr = new WSBinField();
            // The key is stored lowercased. With no recognition charset set, the name is the
            // English one; setting a Japanese charset later switches it to 日本.
            addr.SetCountryKey("JP");
            Assert.Equal("jp", addr.strCountryCode);
            Assert.Equal("Japan", addr.country);
            addr.RegCharSet = WRECOG_CharSet.PP_CHARSET_JAPANESE;
            Assert.Equal("日本", addr.country);
            Assert.Equal("jp", addr.GetCountryKeyCell(0).Key);
            // A country with no name in the charset's language gives an empty name, and a key
            // missing from the table gives the code "0".
            addr.SetCountryCode(MLG_COUNTRYCODE.strID.cc_us);
            Assert.Equal("", addr.country);
            addr.SetCountryKey("zz");
            Assert.Equal("0", addr.strCountryCode);
            // Each address reports as many countries as the global table holds.
            Assert.Equal(addr.CountryCodeCount, Global.CountryCode.CountryCount);
        }

        // A11
        [Fact]
        public void CountryNamesByKeyLanguageAndCharset()
        {
            // Key lookup ignores case. A language with no name for the key, or an unknown key,
            // gives an empty string rather than null.
            XCountryCode cc = Global.CountryCode;
            Assert.Equal("Japan", cc.GetStringByKey("JP", WCUI_CharSet.ENGLISH));
            Assert.Equal("", cc.GetStringByKey("jp", WCUI_CharSet.FRENCH));
            Assert.Equal("", cc.GetStringByKey("xx", WCUI_CharSet.ENGLISH));
            // By OS region, the two values sharing the low byte 0x11 give the Japanese name and
            // the others give the English one. By recognition charset, Japanese and Taiwan give
            // their own names, and English auto gives the English one.
            Assert.Equal("日本", cc.GetStringByKeyInOSRegion("jp", 0x0411));
            Assert.Equal("日本", cc.GetStringByKeyInOSRegion("jp", 0x0811));
            Assert.Equal("Japan", cc.GetStringByKeyInOSRegion("jp", 0x0C09));
            Assert.Equal("Japan", cc.GetStringByKeyInOSRegion("jp", 0x007F));
            Assert.Equal("日本", cc.GetStringByKeyInRecogCharset("jp", WRECOG_CharSet.PP_CHARSET_JAPANESE));
            Assert.Equal("台灣", cc.GetStringByKeyInRecogCharset("tw", WRECOG_CharSet.PP_CHARSET_CHINESE_TAIWAN));
            Assert.Equal("Japan", cc.GetStringByKeyInRecogCharset("jp", WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO));

            // An unknown key maps to ID 0. Entry 0 of the table is cc_bi, with key "bi" and an
            // Arabic UI language.
            Assert.Equal(MLG_COUNTRYCODE.strID.cc_jp, cc.GetIDbyKey("JP"));
            Assert.Equal((MLG_COUNTRYCODE.strID)0, cc.GetIDbyKey("zz"));
            Assert.Equal("jp", cc.GetKeyByID(MLG_COUNTRYCODE.strID.cc_jp));
            Assert.Equal(MLG_COUNTRYCODE.strID.cc_bi, cc.GetID(0));
            Assert.Equal("bi", cc.GetKey(0));
            Assert.Equal(WCUI_CharSet.ARABIC, cc.GetUIByIdx(0));
            // GetCellByIdx returns null, not an empty cell, when a language has nothing at that
            // index.
            Assert.Equal("日本", cc.GetCellByIdx(0, WCUI_CharSet.JAPANESE).Country);
            Assert.Null(cc.GetCellByIdx(0, WCUI_CharSet.FRENCH));
        }
    }
}
