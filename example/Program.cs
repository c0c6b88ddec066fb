using System;
using System.IO;
using WSBKernel;
using WSBUtility;

namespace WSBExample
{
    /// <summary>
    /// Recognises the card named on the command line (a front image and an optional back image)
    /// and prints it: WSBKernel used as a caller uses it.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: WSBExample.exe FRONT_IMAGE [BACK_IMAGE]");
                return 2;
            }

            // The project, picture and temp folders, under a folder of its own.
            string root = Path.Combine(Path.GetTempPath(), "wsbexample-" + Guid.NewGuid().ToString("N")) + "/";
            EnviObj env = new EnviObj { ProjectPath = root, PicPath = "pic/", TempPath = root + "temp/" };
            Directory.CreateDirectory(root + env.PicPath);
            Directory.CreateDirectory(env.TempPath);
            XGlobalStorage.SetGlobalX(new XGlobalStorage(env));

            // English names for the fields it prints, and the countries of its sample.
            WDisplayCard display = XGlobalStorage.GetGlobalX().DisplayCard;
            display.AddField(MLG_WSBCARDFIELD.strID.Name, "Name");
            display.AddField(MLG_WSBCARDFIELD.strID.Company, "Company");
            display.AddField(MLG_WSBCARDFIELD.strID.Position, "Title");
            display.AddField(MLG_WSBCARDFIELD.strID.Office_TEL, "Phone");
            display.AddField(MLG_WSBCARDFIELD.strID.Office_Address, "Address");
            display.AddField(MLG_WSBCARDFIELD.strID.Office_Email, "E-mail");
            display.AddField(MLG_WSBCARDFIELD.strID.Office_Web, "Web");
            display.AddField(MLG_WSBCARDFIELD.strID.CategoryID, "Categories");
            display.AddField(MLG_WSBCARDFIELD.strID.Mdy_Time, "Modified");
            display.AddField(MLG_WSBCARDFIELD.strID.Crt_Time, "Created");
            XCountryCode countries = XGlobalStorage.GetGlobalX().CountryCode;
            countries.Add(WCUI_CharSet.ENGLISH, "us", "USA");
            countries.Add(WCUI_CharSet.JAPANESE, "jp", "日本");

            WSKernel kernel = new WSKernel(env);
            Console.WriteLine("Open: " + kernel.Open());
            WSCard card = null;
            WSKernel.ER_REG result = kernel.AutoRecogCard(args[0], args.Length > 1 ? args[1] : null,
                WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO, WRECOG_CharSet.PP_CHARSET_JAPANESE, ref card);
            Console.WriteLine("Recognition: " + result);
            if (result != WSKernel.ER_REG.ER_SUCESS)
                return 1;

            Console.WriteLine(card.ToText());
            Console.WriteLine("Side type: " + card.CardSideType);
            Console.WriteLine("Front image: " + card.Front_Pic);
            Console.WriteLine("Back image: " + card.Back_Pic);
            return 0;
        }
    }
}
