/*
 * Checks how the shared display card and the kernel helpers turn enum IDs into text and back,
 * using the English names TestEnv registers. One test reads category lists and labels off
 * Global.DisplayCard, whose results depend on flags such as IsDisplayMiddleName and IsAsia and on
 * when Init runs. One round-trips WSCateField through its '@#'-separated database string. One
 * checks charset mappings, the recognition-charset table and MLG_WSBCARDFIELD.GetIDByString. The
 * first test changes global flags step by step, so its asserts depend on their order.
 */
using System.Collections.Generic;
using WSBKernel;
using Xunit;

namespace WSBKernel.Tests
{
    public class DisplayTests : TestEnv
    {
        // A12
        [Fact]
        public void LabelsForCategoriesFieldsAndGroups()
        {
            WDisplayCard dc = Global.DisplayCard;
            // Init runs while IsDisplayMiddleName is still off, so the name group starts without
            // Middle_Name.
            dc.Init();
            Assert.DoesNotContain(WCFieldCateID.Middle_Name, dc.GetCatesByGroup(SHARE_GROUP.SG_NAME));
            // Setting the flag is not enough on its own: Init is called again before Middle_Name
            // is expected, so the group lists are built at Init time.
            Global.IsDisplayMiddleName = true;
            dc.Init();
            Assert.Contains(WCFieldCateID.Middle_Name, dc.GetCatesByGroup(SHARE_GROUP.SG_NAME));
            // The address group is compared as an ordered list: office, home, then other.
            Assert.Equal(new List<WCFieldCateID> { WCFieldCateID.Office_Address, WCFieldCateID.Home_Address, WCFieldCateID.Other_Address },
                dc.GetCatesByGroup(SHARE_GROUP.SG_ADDRESS));

            Assert.Equal("Office TEL", dc.CateName(WCFieldCateID.Office_TEL));
            // A category with no registered name gives an empty string rather than throwing.
            Assert.Equal("", dc.CateName(WCFieldCateID.CardSideLength));
            // The first field of a category takes the bare category name, and later ones add a
            // spaced index, so Office_TEL2 gives 'Office TEL 2'.
            Assert.Equal("Office TEL", dc.FieldName(WCFieldID.Office_TEL1));
            Assert.Equal("Office TEL 2", dc.FieldName(WCFieldID.Office_TEL2));
            Assert.Equal("User Define 2", dc.FieldName(WCFieldID.User_Define2));
            // Renaming User_Define2 also makes SG_USERDEFINE list User_Define1, and
            // ClearUserDefine below empties that group again.
            dc.AddUserDefine(WCFieldID.User_Define2, "Badge");
            Assert.Equal("Badge", dc.FieldName(WCFieldID.User_Define2));
            Assert.Contains(WCFieldCateID.User_Define1, dc.GetCatesByGroup(SHARE_GROUP.SG_USERDEFINE));
            dc.ClearUserDefine();
            Assert.Empty(dc.GetCatesByGroup(SHARE_GROUP.SG_USERDEFINE));
            // With IsAsia set and no new Init, the index follows without a space ('Office TEL2'),
            // and the first user-defined field drops its number.
            Global.IsAsia = true;
            Assert.Equal("Office TEL2", dc.FieldName(WCFieldID.Office_TEL2));
            Assert.Equal("User Define3", dc.FieldName(WCFieldID.User_Define3));
            Assert.Equal("User Define", dc.FieldName(WCFieldID.User_Define1));

            // Labels, special categories and groups fall back to their enum names with '_' shown
            // as a space; LABEL_ZERO has no name and gives an empty string.
            Assert.Equal("LABEL GOOGLE", dc.LabelName(WCLabelID.LABEL_GOOGLE));
            Assert.Equal("", dc.LabelName(WCLabelID.LABEL_ZERO));
            Assert.Equal("SPCATE LOCAL ROOT", dc.SpecCateName(WCSpecCate.SPCATE_LOCAL_ROOT));
            Assert.Equal("SG PHONE", dc.GroupName(SHARE_GROUP.SG_PHONE));
            Assert.Equal("SG IMAGEFILE", dc.GroupName(SHARE_GROUP.SG_IMAGEFILE));
            Assert.Equal("Zip", dc.AddrName(AddrID.ADDR_ZIP));
            // The cast value 9 has no entry and gives an empty string.
            Assert.Equal("", dc.AddrName((AddrID)9));
            // AddrName reads the entry that UpdateField writes under strID.Zip, so renaming it
            // changes the address part's label.
            dc.UpdateField(MLG_WSBCARDFIELD.strID.Zip, "Postcode");
            Assert.Equal("Postcode", dc.AddrName(AddrID.ADDR_ZIP));
        }

        // A13
        [Fact]
        public void CategoriesRoundTripThroughTheDatabaseString()
        {
            WSCateField cates = new WSCateField();
            // A new WSCateField has nothing to save and serialises to an empty string.
            Assert.False(cates.IsNeedToModify);
            Assert.Equal("", cates.ToDBString());
            cates.AddCate("3", "Work");
            cates.AddCate("7", "Golf");
            cates.AddCate("9", "Family");
            // Every ID, the last included, is followed by '@#', and names are not stored.
            Assert.Equal("3@#7@#9@#", cates.ToDBString());
            // ToText joins the names with ';' after a 'CategoryID: ' prefix.
            Assert.Equal("CategoryID: Work;Golf;Family", cates.ToText());
            // The index is zero-based: 1 removes '7', and 5, past the end, leaves the list as it
            // was.
            cates.RemoveItem(1);
            cates.RemoveItem(5);
            Assert.Equal("3@#9@#", cates.ToDBString());

            WSCateField loaded = new WSCateField();
            // Only IDs come back, so loaded[1] has ID '9' and a null Name, and an index past the
            // end gives null.
            loaded.FromDBString(cates.ToDBString());
            Assert.Equal(2, loaded.Count);
            Assert.Equal("9", loaded[1].ID);
            Assert.Null(loaded[1].Name);
            Assert.Null(loaded[2]);
            // Loading an empty string leaves the existing entries in place.
            loaded.FromDBString("");
            Assert.Equal(2, loaded.Count);
            loaded.AddCate(null, "x");
            Assert.Equal("", loaded.ToDBString());
        }

        // A14
        [Fact]
        public void CharsetConversions()
        {
            // Regional engine charsets fold into their UI language (Hong Kong Chinese to
            // traditional Chinese), and PP_NULL becomes English.
            Assert.Equal(WCUI_CharSet.CHINESE_TC, WSKernel.RegCharsetToUICharset(WRECOG_CharSet.PP_CHARSET_CHINESE_HK));
            Assert.Equal(WCUI_CharSet.SPANISH, WSKernel.RegCharsetToUICharset(WRECOG_CharSet.PP_CHARSET_SPANISH_MX));
            Assert.Equal(WCUI_CharSet.ENGLISH, WSKernel.RegCharsetToUICharset(WRECOG_CharSet.PP_NULL));
            Assert.Equal(WRECOG_CharSet.PP_CHARSET_CHINESE_PRC, WSKernel.UICharsetToRegCharset(WCUI_CharSet.CHINESE_SC));
            // UI languages without their own engine charset map to a related one or to English
            // auto: Croatian to Czech, Catalan and Thai to English auto.
            Assert.Equal(WRECOG_CharSet.PP_CHARSET_CZECH, WSKernel.UICharsetToRegCharset(WCUI_CharSet.CROATIAN));
            Assert.Equal(WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO, WSKernel.UICharsetToRegCharset(WCUI_CharSet.CATALAN));
            Assert.Equal(WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO, WSKernel.UICharsetToRegCharset(WCUI_CharSet.THAI));
            // For these languages the two mappings undo each other, so a round trip returns the
            // starting value.
            foreach (WCUI_CharSet ui in new[] { WCUI_CharSet.JAPANESE, WCUI_CharSet.KOREAN, WCUI_CharSet.PORTUGUESE_BZ, WCUI_CharSet.GREECE })
                Assert.Equal(ui, WSKernel.RegCharsetToUICharset(WSKernel.UICharsetToRegCharset(ui)));

            // Index 0 is PP_NULL and 1 the first real charset; indexes at or past count, such as
            // count and count + 5, give English auto.
            int count = WSKernel.GetRecogCharSetCount();
            Assert.Equal(29, count);
            Assert.Equal(WRECOG_CharSet.PP_NULL, WSKernel.GetRecogAt(0));
            Assert.Equal(WRECOG_CharSet.PP_CHARSET_CHINESE_AUTO, WSKernel.GetRecogAt(1));
            Assert.Equal(WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO, WSKernel.GetRecogAt(count));
            Assert.Equal(WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO, WSKernel.GetRecogAt(count + 5));

            Assert.Equal(WRECOG_CharSet.PP_CHARSET_JAPANESE, WSKernel.CheckRowCharsetIDValidate(0x0011));
            // RENG_FULL_NUMBER, although an enum member, is not accepted and gives PP_NULL, as
            // does an unknown value.
            Assert.Equal(WRECOG_CharSet.PP_NULL, WSKernel.CheckRowCharsetIDValidate((ushort)WRECOG_CharSet.RENG_FULL_NUMBER));
            Assert.Equal(WRECOG_CharSet.PP_NULL, WSKernel.CheckRowCharsetIDValidate(999));

            Assert.Equal(MLG_WSBCARDFIELD.strID.Company, MLG_WSBCARDFIELD.GetIDByString("Company"));
            Assert.Equal(MLG_WSBCARDFIELD.strID.SG_IMAGEFILE, MLG_WSBCARDFIELD.GetIDByString("SG_IMAGEFILE"));
            // Matching is case-sensitive: 'company' and null both give the zero value.
            Assert.Equal((MLG_WSBCARDFIELD.strID)0, MLG_WSBCARDFIELD.GetIDByString("company"));
            Assert.Equal((MLG_WSBCARDFIELD.strID)0, MLG_WSBCARDFIELD.GetIDByString(null));

            // A new card for database insertion starts with RENG_FULL_NUMBER and ORIENTATION_MAP
            // as its side charsets rather than a language.
            WSCard card = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);
            Assert.Equal(WRECOG_CharSet.RENG_FULL_NUMBER, card.FrontRecogCharSet);
            Assert.Equal(WRECOG_CharSet.ORIENTATION_MAP, card.BackRecogCharSet);
        }
    }
}
