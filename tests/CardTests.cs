/*
 * Exercises WSCard from end to end. It covers setting, reading and removing fields by ID, display
 * text and name order, and the cycling mail choice. It also covers sorting, image files stored
 * under the card ID, and merging and splitting the two sides. Cloning, updating from another card
 * and carrying recognition positions through database strings are tested too. NewCard builds the
 * valid, named card that most tests start from. Several tests change settings on Global, such as
 * the sort field and name order, which card text and comparison read. Images are written under
 * Env.ProjectPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WSBKernel;
using Xunit;

namespace WSBKernel.Tests
{
    public class CardTests : TestEnv
    {
        /// <summary>
        /// A card for insertion with the local label, which is what makes it valid, plus one name
        /// group and one organization.
        /// </summary>
        WSCard NewCard(string first, string last, string company)
        {
            WSCard card = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);
            card.LabelID = WCLabelID.LABEL_LOCAL;
            WSNameGroup name = card.Name.GetandInsert(0);
            name.FirstName = first;
            name.LastName = last;
            card.Organization.GetandInsert(0).Company = company;
            return card;
        }

        // A1
        [Fact]
        public void CardFieldsAreSetReadAndRemovedById()
        {
            // A card for insertion gets a 32-character ID and a create time at once, but it is not
            // valid until it has a label.
            WSCard card = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);
            Assert.Equal(32, card.CardID.Length);
            Assert.NotEqual(new DateTime(0), card.CreateTime);
            Assert.False(card.IsValidate());
            card.LabelID = WCLabelID.LABEL_LOCAL;
            Assert.True(card.IsValidate());

            // Fields can be set by ID and string, as a WSField, or through named properties. The
            // indexer by field ID also reaches name and company parts held inside groups.
            card.SetFieldString(WCFieldID.Office_TEL1, "555-0100");
            WSField mobile = new WSField(WCFieldID.Mobile1, "555-0199");
            card.SetField(ref mobile);
            card.Note = "met at the fair";
            card.CorprationNum = new WSField(WCFieldID.Corpate_Number, "12345678");
            card.SetFieldString(WCFieldID.User_Define1, "Badge 7");
            card.SetFieldString(WCFieldID.Nick_Name1, "Johnny");
            card.Name.GetandInsert(0).FirstName = "John";
            card.Organization.GetandInsert(0).Company = "Acme";
            Assert.Equal("555-0100", card.GetFieldString(WCFieldID.Office_TEL1));
            Assert.Equal("555-0199", card.GetField(WCFieldID.Mobile1).ToString());
            Assert.Equal("met at the fair", card.Note);
            Assert.Equal("12345678", card.CorprationNum.ToString());
            Assert.Equal("Badge 7", card.UserDefine[0].ToString());
            Assert.Equal("Johnny", card.NickName[0].ToString());
            Assert.Equal("John", card[WCFieldID.First_Name1].ToString());
            Assert.Equal("Acme", card[WCFieldID.Company1].ToString());

            // Removal returns true only when something was removed. Setting an empty string stores
            // no field, so the indexer returns null.
            Assert.True(card.RemoveFieldByFieldID(WCFieldID.Office_TEL1));
            Assert.Null(card[WCFieldID.Office_TEL1]);
            Assert.False(card.RemoveFieldByFieldID(WCFieldID.Office_TEL1));
            card.SetFieldString(WCFieldID.Home_TEL1, "");
            Assert.Null(card[WCFieldID.Home_TEL1]);

            card.CardStauts = CARD_STATUS.CC_UNREAD;
            card.CardSideType = CARD_SIDE_TYPE.CST_DOUBLE;
            card.CreateType = CARD_CREATE_TYPE.CCT_RECOG;
            Assert.Equal(CARD_STATUS.CC_UNREAD, card.CardStauts);
            Assert.Equal(CARD_SIDE_TYPE.CST_DOUBLE, card.CardSideType);
            Assert.Equal(CARD_CREATE_TYPE.CCT_RECOG, card.CreateType);
        }

        // A1: addresses and images report their removal like every other group.
        [Fact]
        public void RemovingAnAddressOrImageReportsIt()
        {
            WSCard card = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);
            // An address set through its binary info, and a logo image, are removed like any other
            // group; the logo path then becomes empty.
            WSField addr = new WSField(WCFieldID.Office_Address1);
            addr.GetBinInfo().FromKernelString("1 Main St\nSpringfield\nIL\n62701\nus", WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO);
            card.SetField(ref addr);
            // UpdateImage needs an existing source file, so two bytes are written to one first.
            File.WriteAllBytes(Env.ProjectPath + "logo.jpg", new byte[] { 0xFF, 0xD8 });
            card.UpdateImage(Env.ProjectPath + "logo.jpg", WSCard.CardImageType.CIT_LOGO);
            Assert.True(card.RemoveFieldByFieldID(WCFieldID.Office_Address1));
            Assert.True(card.RemoveFieldByFieldID(WCFieldID.Logo_Pic_Name));
            Assert.Equal("", card.Logo);
        }

        // A1: a card made to be read from the database keeps that use.
        [Fact]
        public void CardForReadingHasNoNewIdAndIsNotValid()
        {
            // A card read from the database gets no ID, so it is not valid even with a label. The
            // second argument becomes its first category ID.
            WSCard card = new WSCard(CARD_USE_FOR.CUF_GET_FROM_DB, "3", WCLabelID.LABEL_LOCAL, CARD_STATUS.CC_READ,
                CARD_SIDE_TYPE.CST_SINGLE, CARD_CREATE_TYPE.CCT_IMPORT_FROM_APP);
            Assert.Equal(CARD_USE_FOR.CUF_GET_FROM_DB, card.UserFor);
            Assert.Equal("", card.CardID);
            Assert.False(card.IsValidate());
            Assert.Equal(CARD_CREATE_TYPE.CCT_IMPORT_FROM_APP, card.CreateType);
            Assert.Equal("3", card.Category[0].ID);
        }

        // A2
        [Fact]
        public void CardTextUsesLabelsAndNameOrder()
        {
            WSCard card = NewCard("John", "Smith", "Acme");
            card.SetFieldString(WCFieldID.Office_TEL1, "555-0100");
            card.SetFieldString(WCFieldID.Office_Email1, "john@acme.example");
            card.Note = "hi";
            // Tag is the full name, and TagFull adds the company in parentheses. ToSimpText lists
            // name, company and the first phone, each line ending in CRLF. ToText also lists the
            // e-mail and an empty category line, and it ends with the note and no line break.
            Assert.Equal("John Smith", card.Tag);
            Assert.Equal("John Smith(Acme)", card.TagFull);
            Assert.Equal("Name: John Smith\r\nCompany: Acme\r\nOffice TEL: 555-0100\r\n", card.ToSimpText());
            string text = card.ToText();
            Assert.StartsWith("Name: John Smith\r\nCompany: Acme\r\nOffice TEL: 555-0100\r\nOffice Email: john@acme.example\r\n", text);
            Assert.Contains("CategoryID: \r\n", text);
            Assert.EndsWith("\r\nNote: hi", text);

            // Name order is a global setting kept separately for Asian and non-Asian names.
            // Switching the non-Asian order gives "Smith John". A name in Asian script joins its
            // parts with no space and follows only the Asian order.
            Global.unAsiaFullNameArray = XGlobalStorage.NAME_ARRAY.NA_LF;
            Assert.Equal("Smith John", card.Tag);
            WSNameGroup asian = card.Name[0];
            asian.FirstName = "太郎";
            asian.LastName = "山田";
            Assert.Equal("太郎山田", asian.Name);
            Global.AsiaFullNameArray = XGlobalStorage.NAME_ARRAY.NA_LF;
            Assert.Equal("山田太郎", asian.Name);

            // With no name, Tag falls back to the department, and TagFull puts the department in
            // parentheses after the empty name.
            WSCard noName = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);
            noName.Organization.GetandInsert(0).Department = "Sales";
            Assert.Equal("Sales", noName.Tag);
            Assert.Equal("(Sales)", noName.TagFull);
        }

        // A2: the name of each side, and an unlinked one for either.
        [Fact]
        public void FrontAndBackNames()
        {
            WSCard card = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);
            // A card with no name has a null front name. A name with no side serves both sides,
            // ending in a space for the empty last name, until fields bound to a side take its
            // place.
            Assert.Null(card.FrontName);
            card.Name.GetandInsert(0).FirstName = "Plain";
            Assert.Equal("Plain ", card.FrontName);
            Assert.Equal("Plain ", card.BackName);
            WSField front = SidedField(WCFieldID.First_Name2, "John", CARDSIDE.CS_FRONT);
            WSField back = SidedField(WCFieldID.First_Name3, "太郎", CARDSIDE.CS_BACK);
            card.SetField(ref front);
            card.SetField(ref back);
            Assert.Equal("John ", card.FrontName);
            Assert.Equal("太郎", card.BackName);
        }

        // A3
        [Fact]
        public void MailChoiceCyclesThroughAddresses()
        {
            WSCard card = NewCard("John", "Smith", "Acme");
            // With no e-mail, both the choice and its caption are empty. The caption is the tag
            // with the chosen address in parentheses.
            Assert.Equal("", card.MailSent);
            Assert.Equal("", card.MailSentCaption);
            card.SetFieldString(WCFieldID.Office_Email1, "john@acme.example");
            card.SetFieldString(WCFieldID.Home_Email1, "john@home.example");
            Assert.Equal("john@acme.example", card.MailSent);
            Assert.Equal("John Smith(john@acme.example)", card.MailSentCaption);
            // Starting on the first address, the first advance still shows it, the second moves to
            // the home address, and the third wraps back to the first.
            card.PlusMailSentIdx();
            Assert.Equal("john@acme.example", card.MailSent);
            card.PlusMailSentIdx();
            Assert.Equal("John Smith(john@home.example)", card.MailSentCaption);
            card.PlusMailSentIdx();
            Assert.Equal("john@acme.example", card.MailSent);
            // After choosing index 1, the values 2 and -1 leave the choice on the second address.
            card.SetCurrMailSentIdx(1);
            card.SetCurrMailSentIdx(2);
            card.SetCurrMailSentIdx(-1);
            Assert.Equal("john@home.example", card.MailSent);
        }

        // A4
        [Fact]
        public void CardsSortBySortField()
        {
            List<WSCard> cards = new List<WSCard> { NewCard("Zoe", "Adams", "Beta"), NewCard("Al", "Young", "Gamma"),
                NewCard("Max", "Ray", "Alpha") };
            // Sorting reads Global.SortField. By name the order follows the first names, and by
            // company it is alphabetical.
            Global.SortField = WCFieldID.Name1;
            cards.Sort();
            Assert.Equal(new[] { "Al", "Max", "Zoe" }, cards.ConvertAll(c => c.Name[0].FirstName));
            Global.SortField = WCFieldID.Company1;
            cards.Sort();
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, cards.ConvertAll(c => c.Organization[0].Company));
            // By phone, the two cards without one sort ahead of the card whose phone is "1", so
            // that card ends last.
            Global.SortField = WCFieldID.Office_TEL1;
            cards[2].SetFieldString(WCFieldID.Office_TEL1, "1");
            cards.Sort();
            Assert.Equal("1", cards[2].GetFieldString(WCFieldID.Office_TEL1));
            // Comparing a card with anything that is not a card throws ArgumentException.
            Assert.Throws<ArgumentException>(() => cards[0].CompareTo("card"));
        }

        // A5
        [Fact]
        public void ImagesAreStoredUnderTheCardId()
        {
            WSCard card = NewCard("John", "Smith", "Acme");
            string src = WriteImage("in.jpg");
            // A missing source file makes UpdateImage return false. Otherwise the file is copied,
            // or the bytes written, to pic/ under the project path as the card ID plus _f, _b or
            // _l with the .yxo extension. A later call overwrites that file.
            Assert.False(card.UpdateImage(Env.ProjectPath + "none.jpg", WSCard.CardImageType.CIT_FRONT));
            card.UpdateImage(src, WSCard.CardImageType.CIT_FRONT);
            card.UpdateImage(new byte[] { 0xFF, 0xD8, 9 }, WSCard.CardImageType.CIT_BACK);
            card.UpdateImage(src, WSCard.CardImageType.CIT_LOGO);
            Assert.Equal(Env.ProjectPath + "pic/" + card.CardID + "_f.yxo", card.Front_Pic);
            Assert.Equal(Env.ProjectPath + "pic/" + card.CardID + "_b.yxo", card.Back_Pic);
            Assert.Equal(Env.ProjectPath + "pic/" + card.CardID + "_l.yxo", card.Logo);
            Assert.Equal(new byte[] { 0xFF, 0xD8, 9 }, File.ReadAllBytes(card.Back_Pic));
            card.UpdateImage(new byte[] { 0xFF, 0xD8 }, WSCard.CardImageType.CIT_BACK);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(card.Back_Pic));
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(card.Front_Pic));

            WSField front = SidedField(WCFieldID.Office_TEL1, "1", CARDSIDE.CS_FRONT);
            WSField back = SidedField(WCFieldID.Office_TEL2, "2", CARDSIDE.CS_BACK);
            card.SetField(ref front);
            card.SetField(ref back);
            // ClearSideField(true) drops the front image and the front-side fields. The back phone
            // moves into the first phone slot, the name with no side stays, and the card becomes
            // single-sided.
            card.ClearSideField(true);
            Assert.Equal("", card.Front_Pic);
            Assert.Equal(1, card.Phone.Count);
            Assert.Equal("2", card[WCFieldID.Office_TEL1].ToString());
            Assert.Equal("John Smith", card.Tag);
            Assert.Equal(CARD_SIDE_TYPE.CST_SINGLE, card.CardSideType);

            string backPic = card.Back_Pic, logo = card.Logo;
            // WasteCard deletes the card's back and logo image files.
            card.WasteCard();
            Assert.False(File.Exists(backPic));
            Assert.False(File.Exists(logo));
        }

        // A6
        [Fact]
        public void MergeSplitAndSwitchSide()
        {
            string img = WriteImage("in.jpg");
            WSCard front = NewCard("John", "Smith", "Acme");
            WSField tel = SidedField(WCFieldID.Office_TEL1, "555-0100", CARDSIDE.CS_FRONT);
            front.SetField(ref tel);
            front.UpdateImage(img, WSCard.CardImageType.CIT_FRONT);
            front.CardSideType = CARD_SIDE_TYPE.CST_SINGLE;
            WSCard back = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);
            WSField tel2 = SidedField(WCFieldID.Office_TEL1, "03-1234-5678", CARDSIDE.CS_FRONT);
            back.SetField(ref tel2);
            back.UpdateImage(img, WSCard.CardImageType.CIT_FRONT);
            back.CardSideType = CARD_SIDE_TYPE.CST_SINGLE;

            // Merging takes the other card as the back. Its front-side phone TEL1 lands in TEL2 on
            // the back side, its front image becomes the back image, and the card turns double. A
            // double card then refuses a second merge and a side switch.
            Assert.True(front.MergeCard(back));
            Assert.Equal(CARD_SIDE_TYPE.CST_DOUBLE, front.CardSideType);
            Assert.Equal(CARDSIDE.CS_BACK, front[WCFieldID.Office_TEL2].Side);
            Assert.Equal("03-1234-5678", front[WCFieldID.Office_TEL2].ToString());
            Assert.True(File.Exists(front.Back_Pic));
            Assert.False(front.MergeCard(back));
            Assert.False(front.SwitchSide(false));

            WSCard split;
            // SplitCard moves the back image and back-side fields to a new card with its own ID,
            // and the fields keep their slot numbers. A card with no back returns false and a null
            // card.
            Assert.True(front.SplitCard(out split));
            Assert.NotEqual(front.CardID, split.CardID);
            Assert.Equal("", front.Back_Pic);
            Assert.Null(front[WCFieldID.Office_TEL2]);
            Assert.Equal("", split.Front_Pic);
            Assert.True(File.Exists(split.Back_Pic));
            Assert.Equal("03-1234-5678", split[WCFieldID.Office_TEL2].ToString());
            Assert.Null(split[WCFieldID.Office_TEL1]);
            Assert.False(new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB).SplitCard(out split));
            Assert.Null(split);

            // A group with no limit keeps every merged field.
            WSGroupShare normal = new WSGroupShare(SHARE_GROUP.SG_NORMAL, SHARE_GROUP_MAX_COUNT.SGMC_NORMAL);
            normal.SetFieldString(WCFieldID.Note, "a");
            WSGroupShare otherNormal = new WSGroupShare(SHARE_GROUP.SG_NORMAL, SHARE_GROUP_MAX_COUNT.SGMC_NORMAL);
            otherNormal.SetFieldString(WCFieldID.Corpate_Number, "1");
            normal.MergeGroup(otherNormal);
            Assert.Equal(2, normal.Count);

            back = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);
            back.UpdateImage(img, WSCard.CardImageType.CIT_FRONT);
            back.FrontRecogCharSet = WRECOG_CharSet.PP_CHARSET_JAPANESE;
            back.CardSideType = CARD_SIDE_TYPE.CST_SINGLE;
            // On a single card with only a front, SwitchSide(false) moves the front image and its
            // charset to the back. SwitchSide(true) moves the image to the front again.
            Assert.True(back.SwitchSide(false));
            Assert.Equal("", back.Front_Pic);
            Assert.True(File.Exists(back.Back_Pic));
            Assert.Equal(WRECOG_CharSet.PP_CHARSET_JAPANESE, back.BackRecogCharSet);
            Assert.True(back.SwitchSide(true));
            Assert.True(File.Exists(back.Front_Pic));
        }

        // A7
        [Fact]
        public void CloneAndCloneSameCompany()
        {
            WSCard card = NewCard("John", "Smith", "Acme");
            card.Organization[0].Position = "Manager";
            card.SetFieldString(WCFieldID.Office_TEL1, "555-0100");
            card.SetFieldString(WCFieldID.Mobile1, "555-0199");
            WSField addr = new WSField(WCFieldID.Office_Address1);
            addr.GetBinInfo().FromKernelString("1 Main St\nSpringfield\nIL\n62701\nus", WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO);
            addr.GetBinInfo().Rectangle = new WSRect { left = 5 };
            card.SetField(ref addr);
            card.UpdateImage(WriteImage("in.jpg"), WSCard.CardImageType.CIT_FRONT);
            card.CreateType = CARD_CREATE_TYPE.CCT_RECOG;

            // Clone(true) copies the images to files under the new ID; Clone(false) leaves the
            // clone with no images.
            WSCard clone = card.Clone(true);
            Assert.NotEqual(card.CardID, clone.CardID);
            Assert.Equal(card.ToSimpText(), clone.ToSimpText());
            Assert.True(File.Exists(clone.Front_Pic));
            Assert.NotEqual(card.Front_Pic, clone.Front_Pic);
            Assert.Equal("", card.Clone(false).Front_Pic);

            // CloneSameCompany keeps the company, the office phone and the office address without
            // its recognition rectangle. It drops the position, names and mobile. The copy is
            // typed, read and has no card image, and the source's image file remains.
            WSCard same = card.CloneSameCompany();
            Assert.NotEqual(card.CardID, same.CardID);
            Assert.Equal("Acme", same.Organization[0].Company);
            Assert.Equal("", same.Organization[0].Position);
            Assert.Equal(0, same.Name.Count);
            Assert.Equal("555-0100", same.GetFieldString(WCFieldID.Office_TEL1));
            Assert.Null(same[WCFieldID.Mobile1]);
            Assert.Equal("1 Main St, Springfield, IL 62701 USA", same.GetFieldString(WCFieldID.Office_Address1));
            Assert.Null(same[WCFieldID.Office_Address1].GetBinInfo().Rectangle);
            Assert.Equal(CARD_CREATE_TYPE.CCT_TYPE, same.CreateType);
            Assert.Equal(CARD_STATUS.CC_READ, same.CardStauts);
            Assert.Equal(CARD_SIDE_TYPE.CST_NOCARD, same.CardSideType);
            Assert.True(File.Exists(card.Front_Pic));
        }

        // A8
        [Fact]
        public void UpdateCardAndReplaceFromCard()
        {
            WSCard card = NewCard("John", "Smith", "Acme");
            card.SetFieldString(WCFieldID.Office_TEL1, "555-0100");
            WSCard other = NewCard("Jane", "Doe", "Beta");
            other.SetFieldString(WCFieldID.Mobile1, "555-0199");
            other.UpdateImage(WriteImage("in.jpg"), WSCard.CardImageType.CIT_FRONT);
            string id = card.CardID;
            DateTime created = card.CreateTime;

            // UpdateCard lays the other card's fields over this one. The other card's name
            // replaces this one, fields it lacks (the office phone here) stay, and new ones such
            // as the mobile are added. The ID is kept, and images are copied only when the second
            // argument is true.
            card.UpdateCard(other, false);
            Assert.Equal("Jane Doe", card.Tag);
            Assert.Equal("555-0100", card.GetFieldString(WCFieldID.Office_TEL1));
            Assert.Equal("555-0199", card.GetFieldString(WCFieldID.Mobile1));
            Assert.Equal(id, card.CardID);
            Assert.Equal("", card.Front_Pic);
            card.UpdateCard(other, true);
            Assert.True(File.Exists(card.Front_Pic));

            // Groups past this collection's limit are left out.
            WSGroups<WSNameGroup> one = new WSGroups<WSNameGroup>(1), two = new WSGroups<WSNameGroup>(4);
            one.GetandInsert(0).FirstName = "Old";
            two.GetandInsert(0).FirstName = "Jane";
            two.GetandInsert(1).FirstName = "Taro";
            // Update replaces the existing group instead of adding beside it, so the old name is
            // gone.
            one.Update(two);
            Assert.Equal(1, one.Count);
            Assert.Equal("Jane", one[0].FirstName);

            WSCard target = NewCard("Old", "Name", "Gamma");
            target.SetFieldString(WCFieldID.Office_TEL1, "1");
            id = target.CardID;
            created = target.CreateTime;
            // ReplaceFromCard keeps the ID and create time but drops fields the other card lacks,
            // such as the old phone. The image is copied under this card's own ID, and the card
            // stays valid.
            target.ReplaceFromCard(other);
            Assert.Equal(id, target.CardID);
            Assert.Equal(created, target.CreateTime);
            Assert.Equal("Jane Doe(Beta)", target.TagFull);
            Assert.Null(target[WCFieldID.Office_TEL1]);
            Assert.Equal("555-0199", target.GetFieldString(WCFieldID.Mobile1));
            Assert.Equal(Env.ProjectPath + "pic/" + id + "_f.yxo", target.Front_Pic);
            Assert.True(File.Exists(target.Front_Pic));
            Assert.True(target.IsValidate());
        }

        // A9
        [Fact]
        public void ExtraInfoKeepsRecognitionPositions()
        {
            WSCard card = NewCard("John", "Smith", "Acme");
            WSBinField bin = new WSBinField { Side = CARDSIDE.CS_BACK, Rectangle = new WSRect { left = 7, top = 8, right = 9, bottom = 10 } };
            // AddFieldFromRecog stores the value with its side and rectangle. For the address, the
            // value argument is empty and the text comes from the parsed binary info.
            Assert.True(card.AddFieldFromRecog(bin, KernelID.ICR_PHONE, WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO, "555-0100"));
            WSBinField addr = new WSBinField { Side = CARDSIDE.CS_FRONT };
            addr.FromKernelString("丸の内1-1\n千代田区\n東京都\n100-0001\njp", WRECOG_CharSet.PP_CHARSET_JAPANESE);
            Assert.True(card.AddFieldFromRecog(addr, KernelID.ICR_ADDRESS, WRECOG_CharSet.PP_CHARSET_JAPANESE, ""));
            // PackExtraInfo writes the sides and rectangles into the ExtraInfo field as XML. A
            // field's database string does not keep them, as the round trip below shows: the phone
            // comes back with no side link.
            card.PackExtraInfo();
            Assert.Contains("<left>7</left>", card[WCFieldID.ExtraInfo].ToString());

            WSCard loaded = new WSCard(CARD_USE_FOR.CUF_GET_FROM_DB);
            List<WCFieldID> ids = new List<WCFieldID>();
            card.GetAllFieldID(ref ids);
            // Each field is copied through its database string into a card made for reading.
            foreach (WCFieldID fid in ids)
            {
                WSField fld = new WSField(fid);
                fld.SetStringFromDB(card[fid].ToDBString());
                loaded.SetField(ref fld);
            }
            Assert.Equal(CARDSIDE.CS_NOLINK, loaded[WCFieldID.Office_TEL1].Side);
            // RestoreExtraInfo puts the side and rectangle back on the fields and then empties
            // ExtraInfo. The Japanese address comes back in the Japan format, with the postal mark
            // and the country name.
            loaded.RestoreExtraInfo();
            WSBinField restored = loaded[WCFieldID.Office_TEL1].GetBinInfo();
            Assert.Equal(CARDSIDE.CS_BACK, restored.Side);
            Assert.Equal(10, restored.Rectangle.bottom);
            Assert.Equal("〒100-0001 日本東京都千代田区丸の内1-1", loaded.GetFieldString(WCFieldID.Office_Address1));
            Assert.Equal("", loaded[WCFieldID.ExtraInfo].ToString());
        }
    }
}
