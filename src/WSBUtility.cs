using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace WSBUtility
{
    /// <summary>
    /// The folders a caller gives the library. Callers join them to file names by plain
    /// concatenation, so each ends with its separator.
    /// </summary>
    public class EnviObj
    {
        public string TempPath { get; set; }
        public string ProjectPath { get; set; }
        public string PicPath { get; set; }
    }

    public enum LOG_LEVEL
    {
        LOG_ERROR
    }

    public class WSLog
    {
        /// <summary>
        /// Appends one time-stamped line to strFileName in strLogPath, or in the TempPath of env
        /// when strLogPath is empty. A failure to write is swallowed.
        /// </summary>
        public static void WriteLog(EnviObj env, string strLogPath, LOG_LEVEL level, string strFileName,
            int nCode, string strFormat, params object[] args)
        {
            try
            {
                string strFolder = String.IsNullOrEmpty(strLogPath) ? env.TempPath : strLogPath;
                File.AppendAllText(strFolder + strFileName, DateTime.Now.ToString("s") + " " + level + " " + nCode
                    + " " + String.Format(strFormat, args) + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }

    public class WSUtility
    {
        /// <summary>
        /// A new card ID of 32 hex digits, unique and safe in a file name.
        /// </summary>
        public static string GetWCID()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// True when the text holds a CJK ideograph, kana or Hangul.
        /// </summary>
        public static bool IsBelongAsia(string str)
        {
            if (String.IsNullOrEmpty(str))
                return false;
            foreach (char c in str)
            {
                if ((c >= 0x3040 && c <= 0x30FF) || (c >= 0x31F0 && c <= 0x31FF) || (c >= 0xFF66 && c <= 0xFF9F)  // kana
                    || (c >= 0x3400 && c <= 0x4DBF) || (c >= 0x4E00 && c <= 0x9FFF) || (c >= 0xF900 && c <= 0xFAFF)  // CJK
                    || (c >= 0x1100 && c <= 0x11FF) || (c >= 0x3130 && c <= 0x318F) || (c >= 0xAC00 && c <= 0xD7AF)) // Hangul
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A deep copy through the binary formatter.
        /// </summary>
        public static T Clone<T>(T source)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
