/*
 * Drives WSKernel against images that TestEnv writes, each with a text file beside it that
 * supplies the recognised fields, and checks the WSCard that comes back. Tests cover opening, the
 * serial number, the engine's charset and region lists, one-side, two-side and manual recognition,
 * and how failures come back as ER_REG codes. Each recognition call takes the card by ref and
 * fills it in, so the tests start from null. NewKernel builds a fresh kernel on the test's
 * EnviObj, but the loaded state outlives it, as the Open test shows.
 */
using System.IO;
using System.Text;
using WSBKernel;
using Xunit;

namespace WSBKernel.Tests
{
    public class KernelTests : TestEnv
    {
        const WRECOG_CharSet EN = WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO;
        const WRECOG_CharSet JA = WRECOG_CharSet.PP_CHARSET_JAPANESE;

        WSKernel NewKernel()
        {
            return new WSKernel(Env);
        }

        // B1
        [Fact]
        public void OpenAnswersAlreadyLoadedTheSecondTime()
        {
            // The first call may find the engine already loaded by an earlier test, so either code
            // is accepted; a second kernel gets ER_ARALDY_LOAD.
            WSKernel.ER_OPEN first = NewKernel().Open();
            Assert.True(first == WSKernel.ER_OPEN.ER_SUCESS || first == WSKernel.ER_OPEN.ER_ARALDY_LOAD);
            Assert.Equal(WSKernel.ER_OPEN.ER_ARALDY_LOAD, NewKernel().Open());
        }

        // B2
        [Fact]
        public void SerialNumberIsRefused()
        {
            Assert.Equal(WSKernel.ER_SS.ER_INVALIDATE, NewKernel().SetSerialNumber("ABCD-1234".ToCharArray()));
        }

        // B3
        [Fact]
        public void EngineCharsetsAndRegions()
        {
            ushort[] all = new ushort[40];
            // The return is the full count, 26, whatever the size of the array passed in.
            Assert.Equal(26, WSKernel.GetAllCharSet(ref all));
            Assert.Contains((ushort)JA, all);
            ushort[] few = new ushort[2];
            Assert.Equal(26, WSKernel.GetAllCharSet(ref few));
            Assert.Contains((ushort)JA, few);

            // regions has 2 slots but is read at indexes 0 to 3 afterwards, so the call replaces
            // the array by ref when it needs more room.
            ushort[] regions = new ushort[2];
            Assert.Equal(4, NewKernel().GetRegionByCharSetID(0x0004, ref regions, true));
            Assert.Equal(new ushort[] { 0x0004, 0x0404, 0x0804, 0x0C04 }, new[] { regions[0], regions[1], regions[2], regions[3] });
            Assert.Equal(2, NewKernel().GetRegionByCharSetID((ushort)WRECOG_CharSet.PP_CHARSET_SPANISH_MX, ref regions, true));
            // An unknown charset ID gives 0 regions.
            Assert.Equal(0, NewKernel().GetRegionByCharSetID(0x0099, ref regions, true));
        }

        // B4
        [Fact]
        public void RecogniseOneSide()
        {
            WSKernel kernel = NewKernel();
            WSCard card = null;
            Assert.Equal(WSKernel.ER_REG.ER_SUCESS, kernel.AutoRecogOnSideCard(WriteFront(), EN, ref card));
            // GetFieldNum reports 8, one for each line of the front's text file.
            Assert.Equal(8, kernel.GetFieldNum());
            Assert.Equal("John Smith", card.Name[0].Name);
            Assert.Equal("Acme Corp", card.Organization[0].Company);
            Assert.Equal("Sales Manager", card.Organization[0].Position);
            Assert.Equal("+1 217 555 0100", card.GetFieldString(WCFieldID.Office_TEL1));
            Assert.Equal("john@acme.example", card.MailSent);
            Assert.Equal("www.acme.example", card.GetFieldString(WCFieldID.Office_Web1));
            // The address line's '\n' escapes split it into parts, and the code 'us' shows as
            // 'USA' through the country table; the full text is street, city, then state and zip
            // joined by a space, then the country: '1 Main St, Springfield, IL 62701 USA'.
            WSBinField addr = card[WCFieldID.Office_Address1].GetBinInfo();
            Assert.Equal("Springfield", addr.city);
            Assert.Equal("USA", addr.country);
            Assert.Equal("1 Main St, Springfield, IL 62701 USA", card.GetFieldString(WCFieldID.Office_Address1));
            Assert.Equal(CARDSIDE.CS_FRONT, card[WCFieldID.Office_TEL1].Side);
            Assert.Equal(180, card[WCFieldID.Office_TEL1].GetBinInfo().Rectangle.top);
            // Front_Pic names an existing file, and the temp folder is left empty.
            Assert.True(File.Exists(card.Front_Pic));
            Assert.Empty(Directory.GetFiles(Env.TempPath));
            Assert.Equal(EN, card.FrontRecogCharSet);
        }

        // B5
        [Fact]
        public void RecogniseFrontAndBackIntoOneCard()
        {
            WSCard card = null;
            // The back's fields follow the front's: its name and company take index 1, and its
            // phone and address take the second slots, TEL2 and Address2.
            Assert.Equal(WSKernel.ER_REG.ER_SUCESS, NewKernel().AutoRecogCard(WriteFront(), WriteBack(), EN, JA, ref card));
            Assert.Equal(CARD_SIDE_TYPE.CST_DOUBLE, card.CardSideType);
            Assert.Equal(CARD_CREATE_TYPE.CCT_RECOG, card.CreateType);
            Assert.Equal(CARD_STATUS.CC_UNREAD, card.CardStauts);
            Assert.True(File.Exists(card.Front_Pic));
            Assert.True(File.Exists(card.Back_Pic));
            Assert.Equal(EN, card.FrontRecogCharSet);
            Assert.Equal(JA, card.BackRecogCharSet);
            Assert.Equal("John Smith", card.FrontName);
            Assert.Equal("太郎山田", card.BackName);
            Assert.Equal("アクメ株式会社", card.Organization[1].Company);
            Assert.Equal(CARDSIDE.CS_BACK, card[WCFieldID.Office_TEL2].Side);
            Assert.Equal("03-1234-5678", card.GetFieldString(WCFieldID.Office_TEL2));
            // An AF_JAPAN address runs from the postal mark and code through the Japanese country
            // name and prefecture down to ward and street.
            Assert.Equal("〒100-0001 日本東京都千代田区丸の内1-1", card.GetFieldString(WCFieldID.Office_Address2));
            Assert.Equal(ADDR_FMT.AF_JAPAN, card[WCFieldID.Office_Address2].GetBinInfo().Fmt);

            card = null;
            // With no front image, the back alone makes a single-sided card with an empty
            // Front_Pic, and its fields take the first slots.
            Assert.Equal(WSKernel.ER_REG.ER_SUCESS, NewKernel().AutoRecogCard(null, WriteBack(), EN, JA, ref card));
            Assert.Equal(CARD_SIDE_TYPE.CST_SINGLE, card.CardSideType);
            Assert.Equal("", card.Front_Pic);
            Assert.True(File.Exists(card.Back_Pic));
            Assert.Equal(CARDSIDE.CS_BACK, card[WCFieldID.Office_TEL1].Side);
        }

        // B6
        [Fact]
        public void ManualRecognitionOfOneOrTwoSides()
        {
            WSCard card = null;
            Assert.Equal(WSKernel.ER_REG.ER_SUCESS, NewKernel().ManualRecogCard(WriteFront(), WriteBack(), EN, JA, ref card));
            Assert.Equal(CARD_SIDE_TYPE.CST_DOUBLE, card.CardSideType);
            Assert.Equal("John Smith", card.Name[0].Name);
            Assert.Equal("太郎山田", card.Name[1].Name);
            Assert.Equal("03-1234-5678", card.GetFieldString(WCFieldID.Office_TEL2));
            Assert.Equal("〒100-0001 日本東京都千代田区丸の内1-1", card.GetFieldString(WCFieldID.Office_Address2));
            Assert.Equal(JA, card.BackRecogCharSet);

            card = null;
            // With only a back, its charset becomes the front charset and its company takes slot
            // 0, so the lone side is handled as the front.
            Assert.Equal(WSKernel.ER_REG.ER_SUCESS, NewKernel().ManualRecogCard(null, WriteBack(), EN, JA, ref card));
            Assert.Equal(CARD_SIDE_TYPE.CST_SINGLE, card.CardSideType);
            Assert.Equal(JA, card.FrontRecogCharSet);
            Assert.Equal("アクメ株式会社", card.Organization[0].Company);
            // An empty front path is a parameter failure, and PP_NULL for a side that has an
            // image, front or back, gives ER_CHARSET_NOT_SUPPORT.
            Assert.Equal(WSKernel.ER_REG.ER_PARAMETER_FAIL, NewKernel().ManualRecogCard("", null, EN, JA, ref card));
            Assert.Equal(WSKernel.ER_REG.ER_CHARSET_NOT_SUPPORT, NewKernel().ManualRecogCard(WriteFront(), null, WRECOG_CharSet.PP_NULL, JA, ref card));
            Assert.Equal(WSKernel.ER_REG.ER_CHARSET_NOT_SUPPORT, NewKernel().ManualRecogCard(WriteFront(), WriteBack(), EN, WRECOG_CharSet.PP_NULL, ref card));
        }

        // B7
        [Fact]
        public void FieldCountBeforeRecognitionIsLogged()
        {
            WSKernel kernel = NewKernel();
            WSCard card = null;
            // The unsupported charset fails before any field is read, so GetFieldNum then returns
            // 0 and writes code -12 to Kernel.log in the temp folder.
            Assert.Equal(WSKernel.ER_REG.ER_CHARSET_NOT_SUPPORT, kernel.AutoRecogOnSideCard(WriteFront(), (WRECOG_CharSet)0x0099, ref card));
            Assert.Equal(0, kernel.GetFieldNum());
            Assert.Contains("LOG_ERROR 0 GetFieldNum rtn = -12", File.ReadAllText(Env.TempPath + "Kernel.log"));
        }

        // The engine's errors as WSKernel maps them.
        [Fact]
        public void RecognitionErrors()
        {
            WSKernel kernel = NewKernel();
            WSCard card = null;
            // A .jpg holding plain text sets off the format error.
            File.WriteAllText(Env.ProjectPath + "note.jpg", "not an image");
            Assert.Equal(WSKernel.ER_REG.ER_FILE_NOT_EIXST, kernel.AutoRecogOnSideCard(Env.ProjectPath + "none.jpg", EN, ref card));
            Assert.Equal(WSKernel.ER_REG.ER_FILE_FMT_ERROR, kernel.AutoRecogCard(Env.ProjectPath + "note.jpg", null, EN, EN, ref card));
            Assert.Equal(WSKernel.ER_REG.ER_FILE_NOT_EIXST, kernel.ManualRecogCard(Env.ProjectPath + "none.jpg", null, EN, EN, ref card));
            // A missing back fails the call, yet the card is still built from the front and marked
            // single-sided.
            Assert.Equal(WSKernel.ER_REG.ER_FILE_NOT_EIXST, kernel.AutoRecogCard(WriteFront(), Env.ProjectPath + "none.jpg", EN, EN, ref card));
            Assert.Equal(CARD_SIDE_TYPE.CST_SINGLE, card.CardSideType);
            Assert.Equal(WSKernel.ER_REG.ER_CHARSET_NOT_SUPPORT, kernel.AutoRecogCard(WriteFront(), null, WRECOG_CharSet.PP_NULL, EN, ref card));
            Assert.Equal(WSKernel.ER_REG.ER_PARAMETER_FAIL, kernel.AutoRecogOnSideCard(null, EN, ref card));
            Assert.Equal(WSKernel.ER_REG.ER_PARAMETER_FAIL, kernel.AutoRecogCard("", null, EN, EN, ref card));
            WSCard bmp = null;
            string plain = Env.ProjectPath + "plain.bmp";
            // A file with only a 'BM' header and no text file beside it is accepted, and the card
            // has no phones.
            File.WriteAllBytes(plain, new byte[] { (byte)'B', (byte)'M', 0 });
            Assert.Equal(WSKernel.ER_REG.ER_SUCESS, kernel.AutoRecogOnSideCard(plain, EN, ref bmp));
            Assert.Equal(0, bmp.Phone.Count);
        }

        // An empty character from the engine is left out of the field's text. The stand-in reads
        // the bytes C0 80 as the character U+0000, which the engine gives as an empty character.
        [Fact]
        public void EmptyCharacterIsSkipped()
        {
            string img = WriteImage("blank.jpg");
            // Code page 28591 writes each of these characters as the single byte of the same
            // value, so the two escapes reach the file as raw bytes C0 80 inside the phone digits,
            // not as UTF-8 pairs.
            File.WriteAllBytes(img + ".txt", Encoding.GetEncoding(28591).GetBytes("5055\t555\u00C0\u00800100\n"));
            WSCard card = null;
            Assert.Equal(WSKernel.ER_REG.ER_SUCESS, NewKernel().AutoRecogOnSideCard(img, EN, ref card));
            Assert.Equal("5550100", card.GetFieldString(WCFieldID.Office_TEL1));
            card = null;
            // Manual recognition must drop the empty character as well.
            Assert.Equal(WSKernel.ER_REG.ER_SUCESS, NewKernel().ManualRecogCard(img, null, EN, EN, ref card));
            Assert.Equal("5550100", card.GetFieldString(WCFieldID.Office_TEL1));
        }
    }
}
