using System;
using System.IO;
using System.Text;
using WSBKernel;
using WSBUtility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WSBKernel.Tests
{
    /// <summary>
    /// Sets the library up as a caller does before each test: an EnviObj with folders under a
    /// temporary folder, an XGlobalStorage handed to SetGlobalX, English names through
    /// WDisplayCard.AddField (each field's enum name, '_' as a space) and country names through
    /// XCountryCode.Add.
    /// </summary>
    public class TestEnv : IDisposable
    {
        protected EnviObj Env;
        protected XGlobalStorage Global;

        public TestEnv()
        {
            string root = Path.Combine(Path.GetTempPath(), "wsbk-" + Guid.NewGuid().ToString("N")) + "/";
            Env = new EnviObj { ProjectPath = root, PicPath = "pic/", TempPath = root + "temp/" };
            Directory.CreateDirectory(root + "pic");
            Directory.CreateDirectory(Env.TempPath);
            Global = new XGlobalStorage(Env);
            Global.ProductUICharSet = WCUI_CharSet.ENGLISH;
            XGlobalStorage.SetGlobalX(Global);
            foreach (MLG_WSBCARDFIELD.strID id in Enum.GetValues(typeof(MLG_WSBCARDFIELD.strID)))
                Global.DisplayCard.AddField(id, id.ToString().Replace('_', ' '));
            Global.CountryCode.Add(WCUI_CharSet.ENGLISH, "us", "USA");
            Global.CountryCode.Add(WCUI_CharSet.ENGLISH, "jp", "Japan");
            Global.CountryCode.Add(WCUI_CharSet.JAPANESE, "jp", "日本");
            Global.CountryCode.Add(WCUI_CharSet.CHINESE_TC, "tw", "台灣");
        }

        public void Dispose()
        {
            Directory.Delete(Env.ProjectPath, true);
        }

        /// <summary>
        /// A file of the checkout, from the tests' output folder.
        /// </summary>
        protected static string RepoPath(string relative)
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(TestEnv).Assembly.Location), "../../../..", relative));
        }

        /// <summary>
        /// A small JPEG-headed file, and the text beside it that the engine stand-in reads off it.
        /// </summary>
        protected string WriteImage(string name, params string[] fields)
        {
            string path = Env.ProjectPath + name;
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 });
            File.WriteAllText(path + ".txt", string.Join("\n", fields) + "\n", new UTF8Encoding(false));
            return path;
        }

        /// <summary>
        /// A front in English: first name, surname, company, position, phone, e-mail, web, address.
        /// </summary>
        protected string WriteFront()
        {
            return WriteImage("front.jpg", "5077\tJohn", "5076\tSmith", "5053\tAcme Corp", "5052\tSales Manager",
                "5055\t+1 217 555 0100", "5059\tjohn@acme.example", "5061\twww.acme.example",
                "5066\t1 Main St\\nSpringfield\\nIL\\n62701\\nus");
        }

        /// <summary>
        /// A back in Japanese: name, company, phone and address.
        /// </summary>
        protected string WriteBack()
        {
            return WriteImage("back.jpg", "5077\t太郎", "5076\t山田", "5053\tアクメ株式会社", "5055\t03-1234-5678",
                "5054\t丸の内1-1\\n千代田区\\n東京都\\n100-0001\\njp");
        }

        /// <summary>
        /// A field as recognition gives it: with its rectangle and side.
        /// </summary>
        protected static WSField SidedField(WCFieldID fid, string value, CARDSIDE side)
        {
            WSField fld = new WSField(fid, value);
            fld.SetBinData(new WSBinField { Side = side, Rectangle = new WSRect { left = 1, top = 2, right = 3, bottom = 4 } });
            return fld;
        }
    }
}
