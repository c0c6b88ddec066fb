/*
 * Wraps a native card-recognition library through P/Invoke and turns its integer return codes into
 * this class's result enums. Each card method loads an image with SetCardImageFile and runs
 * ManualRecogSide or AutoRecogSide on it. It then reads every recognized field and character by
 * index into WSBinField objects and adds them to a WSCard. None of these calls pass a handle, so
 * recognition and the field getters act on whatever image the last SetCardImageFile gave the
 * library, and the order load, recognize, then read must hold for each side. Static helpers count
 * and index the WRECOG_CharSet values and map them to and from WCUI_CharSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Runtime.InteropServices;
using WSBUtility;

namespace WSBKernel
{
    /// <summary>
    /// Holds only the EnviObj given to the constructor; the charset helpers and GetAllCharSet are
    /// static and need no instance.
    /// </summary>
    public class WSKernel
    {   
        /// <summary>
        /// Set only by the constructor; supplies TempPath for the JPEG exports and is passed to
        /// WSLog.WriteLog by GetFieldNum.
        /// </summary>
        private EnviObj m_EnviObj;
        private string m_stLogPath;
        private string m_stSettingPath;

        /// <summary>
        /// Result of Open; the second number in each trailing comment is the native code that Open
        /// maps to that member.
        /// </summary>
        public enum ER_OPEN
        {
            ER_SUCESS, //0 success.
            ER_INTERNEL_ERROR, //1 其他 internal error.
            ER_LIBRARY_MISS,  //2 -1, libraries missing or format error.
            ER_OPENDB_FAIL,   //3 -4, open database fail
            ER_CHRSET_FAIL,   //4 -3, get character set fail.
            ER_ARALDY_LOAD, //5 -2, library already loaded.
        };

        /// <summary>
        /// Result of loading and recognizing card images; ER_PARAMETER_FAIL comes only from the
        /// card methods when no usable file name is given, never from a native code.
        /// </summary>
        public enum ER_REG
        {
            ER_SUCESS,              //0
            ER_FILE_NOT_EIXST,//1
            ER_FILE_FMT_ERROR, //2
            ER_INTERNEL_ERROR,//3
            ER_CHARSET_NOT_SUPPORT, //4
            ER_IMAET_NOT_SET,       //5
            ER_KERNEL_FAIL,         //6
            ER_SERIAL_ERROR,        //7
            ER_PARAMETER_FAIL
        };

        public enum ER_SCI
        {
            ER_SUCESS,              //0
            ER_INTERNEL_ERROR,      //1
            ER_FILE_NOT_EIXST,      //2
            ER_FILE_FMT_ERROR       //3
        };

        /// <summary>
        /// Result of SetSerialNumber: native 0 maps to ER_SUCESS, -9 to ER_INVALIDATE, -14 to
        /// ER_DECODE_FAIL, and any other code or exception to ER_INTERNEL_ERROR.
        /// </summary>
        public enum ER_SS
        {
            ER_SUCESS,              //0
            ER_INTERNEL_ERROR,      //1
            ER_DECODE_FAIL,         //2
            ER_INVALIDATE           //3
        };

        /// <summary>
        /// Passes the path as UTF-16 because of CharSet.Unicode; the image it loads becomes the
        /// input of the following recognition calls.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", CharSet = CharSet.Unicode, ExactSpelling = false)]
        static extern int WCard_SetCardImageFileW(string szImageFile);

        /// <summary>
        /// Fills the caller's array up to the given length and writes the available count through
        /// the pointer; GetAllCharSet treats -11 as too small an array.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        unsafe static extern int WCard_GetAllCharSet(ushort[] pwCharSetID, int nCharSetIDLength,ushort* pwCharSetNumber);

        /// <summary>
        /// Same two-output shape as WCard_GetAllCharSet, for the regions of one charset; bAutoMode
        /// is passed through unchanged.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        unsafe static extern int WCard_GetRegionByCharSetID(ushort wCharSetID, ushort[] pwRegionID, int nRegionIDLength, ushort* pwRegionNumber, bool bAutoMode);

        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        static extern int WCard_Open();

        /// <summary>
        /// No CharSet is given, so the default Ansi marshaling applies to the char array.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        static extern int WCard_SetSerialNumber(char[] szSerialNumber);

        /// <summary>
        /// Writes the field count through nField, the detected charset as a raw ushort into
        /// wCharSetGetting and the rotation angle into dwAngleGetting.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        unsafe static extern int WCard_AutoRecog(int* nField, IntPtr hUserDef,
            ushort wCharSetSetting,ref ushort wCharSetGetting,ref UInt64 dwAngleGetting);

      
        /// <summary>
        /// Recognizes with the caller's charset; when bForceAngle is true the given degree is
        /// passed along.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        unsafe static extern int WCard_ManualRecog(int* nField, IntPtr hUserDef,
            bool bForceAngle,ushort dwForceAngleDegree,ushort wCharSet);

        /// <summary>
        /// Reports through the pointer how many fields the last recognition produced.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        unsafe static extern int WCard_GetFieldNum(int* nField);

        /// <summary>
        /// Returns the character count of one field as its return value rather than through an
        /// output argument.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        static extern int WCard_GetCharNumByFieldIdx(ushort nFieldSeq);

        /// <summary>
        /// Writes the bounds of one character of one field into the four ref integers.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        static extern int WCard_GetCharRectByFieldIdx(ushort nFieldSeq,
            ushort nCharSeq, ref int nleft, ref int ntop, ref int nright, ref int nbottom);

        /// <summary>
        /// Writes the character into the StringBuilder; callers pass the builder's capacity as
        /// nLength.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int WCard_GetCharByFieldIdx(ushort nFieldSeq,
            ushort nCharSeq, System.Text.StringBuilder strChar, int nLength, ref int nLengthReq);

        /// <summary>
        /// The short type it writes is compared with KernelID values and cast to KernelID by the
        /// card methods.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        static extern int WCard_GetFieldTypeByIdx(ushort nFieldSeq, ref short pwType);

        [DllImport(@"\Object\WCardSDK.dll", SetLastError = true)]
        static extern int WCard_GetFieldRectByIdx(ushort nFieldSeq, 
            ref int nleft, ref int ntop, ref int nright, ref int nbottom);

        /// <summary>
        /// Writes the current image to a JPEG file; the card methods treat a return of 0 as success
        /// and always pass quality 100.
        /// </summary>
        [DllImport(@"\Object\WCardSDK.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int WCard_GetJPGImageFile(string pszFileName, UInt16 wQuility);

        /// <summary>
        /// Returns the field count of the last recognition, or 0 otherwise. Example: native -5 is
        /// logged, matches no case and falls through to return 0; native -12 is also logged and
        /// returns 0; any exception also ends at return 0.
        /// </summary>
        public unsafe int GetFieldNum()
        {
            try
            {
                int nField = 0;
                // Taking the address of a local needs no fixed statement, because the local lives
                // on the stack and cannot be moved by the garbage collector.
                int rtn = WCard_GetFieldNum(&nField);
                if (rtn != 0) WSLog.WriteLog(m_EnviObj, m_stLogPath, LOG_LEVEL.LOG_ERROR,
                    "Kernel.log", 0, "GetFieldNum rtn = {0}  ", rtn);
                switch (rtn)
                {
                    case -12:
                        return 0;  //未辨识
                    case 0:
                        return nField;
                }
            }catch(Exception)
            {

            }
            return 0;
        }

        /// <summary>
        /// The EnviObj is kept for the temp path and logging; nothing else is set here.
        /// </summary>
        public WSKernel(EnviObj obj)
        { m_EnviObj = obj; }

        /// <summary>
        /// Maps the load result: -6 to ER_FILE_NOT_EIXST, -5 and -7 to ER_FILE_FMT_ERROR, 0 to
        /// success and every other code to ER_INTERNEL_ERROR. Exceptions from the call, for example
        /// DllNotFoundException when the library cannot be loaded, also map to ER_INTERNEL_ERROR.
        /// </summary>
        private WSKernel.ER_REG  SetCardImageFile(string strJpgFileName)
        {
            try
            {
                int rtn = WCard_SetCardImageFileW(strJpgFileName);
                switch (rtn)
                {
                    case -6:
                        return WSKernel.ER_REG.ER_FILE_NOT_EIXST;
                    case -5:
                    case -7:
                        return WSKernel.ER_REG.ER_FILE_FMT_ERROR;
                    case 0:
                        return WSKernel.ER_REG.ER_SUCESS;
                    default:
                        return WSKernel.ER_REG.ER_INTERNEL_ERROR;
                }
            }
            catch (Exception)
            {            
                return WSKernel.ER_REG.ER_INTERNEL_ERROR;
            }          
        }
       
        /// <summary>
        /// Returns the charset count and may replace the caller's array. Example: with a 4-slot
        /// array and 10 charsets the first call returns -11 with nGetNum 10, the array is resized
        /// to 11 slots and the second call fills it. A null array throws at .Length, which the
        /// catch turns into 0.
        /// </summary>
        public static unsafe int GetAllCharSet(ref ushort[] aryCharSetID)
        {   
            try
            {
                ushort nGetNum = 0;
                int rtn = WCard_GetAllCharSet(aryCharSetID, aryCharSetID.Length, &nGetNum);
                // -11 is the too-small-array code; nGetNum from the first call gives the needed
                // size, and one extra slot is added.
                if (rtn == -11)
                {  
                    // The caller's array is enlarged, and it receives the second call's data.
                    Array.Resize<ushort>(ref aryCharSetID, nGetNum + 1);
                    rtn = WCard_GetAllCharSet(aryCharSetID, aryCharSetID.Length, &nGetNum);
                }
                // The count is returned whatever the retry's return code was.
                return nGetNum;
            }
            catch (Exception)
            { return 0; }
        }

        /// <summary>
        /// Same two-call sizing as GetAllCharSet, but returns 0 when the charset ID is reported as
        /// not existing (-10) or when an exception is thrown.
        /// </summary>
        public unsafe ushort GetRegionByCharSetID(ushort wCharSetID, ref ushort[] aryRegion, bool bAutoMode)
        {
            try
            {
                ushort nGetNum = 0;
                int rtn = WCard_GetRegionByCharSetID(wCharSetID, aryRegion, aryRegion.Length, &nGetNum, bAutoMode);
                if (rtn == -11)
                {//array too small
                    // As in GetAllCharSet, the caller's aryRegion is enlarged and filled by the retry.
                    Array.Resize<ushort>(ref aryRegion, nGetNum + 1);
                    rtn = WCard_GetRegionByCharSetID(wCharSetID, aryRegion, aryRegion.Length, &nGetNum, bAutoMode);
                }
                // Checked after any retry, so a -10 from either call yields 0.
                if (rtn == -10)
                {//charset id not exist
                    return 0;
                }
              
                return nGetNum;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Maps the open result: -1 to ER_LIBRARY_MISS, -2 to ER_ARALDY_LOAD, -3 to ER_CHRSET_FAIL,
        /// -4 to ER_OPENDB_FAIL, 0 to success; anything else or an exception gives
        /// ER_INTERNEL_ERROR.
        /// </summary>
        public WSKernel.ER_OPEN Open()
        {
            try{
                int rtn = WCard_Open();
                switch (rtn)
                {
                    case -2:
                        return WSKernel.ER_OPEN.ER_ARALDY_LOAD;
                    case -1:
                        return WSKernel.ER_OPEN.ER_LIBRARY_MISS;
                    case -3:
                        return WSKernel.ER_OPEN.ER_CHRSET_FAIL;
                    case -4:
                        return WSKernel.ER_OPEN.ER_OPENDB_FAIL;
                    case 0:
                        return WSKernel.ER_OPEN.ER_SUCESS;
                    default:
                        return WSKernel.ER_OPEN.ER_INTERNEL_ERROR;
                }
            }
            catch (Exception)
            {
                return WSKernel.ER_OPEN.ER_INTERNEL_ERROR;
            }
        }
        
        /// <summary>
        /// Passes the characters to the library and maps its code into ER_SS as listed on that
        /// enum.
        /// </summary>
        public WSKernel.ER_SS SetSerialNumber(char[] szSerialNumber)
        {
            try
            {
                int rtn = WCard_SetSerialNumber(szSerialNumber);
                switch (rtn)
                {
                    case 0:
                        return WSKernel.ER_SS.ER_SUCESS;
                    case -9:
                        return WSKernel.ER_SS.ER_INVALIDATE;
                    case -14:
                        return WSKernel.ER_SS.ER_DECODE_FAIL;
                    default:
                        return WSKernel.ER_SS.ER_INTERNEL_ERROR;
                }
            }
            catch (Exception)
            {
                return WSKernel.ER_SS.ER_INTERNEL_ERROR;
            }
        }

        /// <summary>
        /// Runs manual recognition on the loaded image. -9, -13 and -14 give ER_SERIAL_ERROR, -12
        /// ER_IMAET_NOT_SET, -10 ER_CHARSET_NOT_SUPPORT, and -5 to -8 plus any unlisted code fall
        /// into default as ER_KERNEL_FAIL. nFieldNum is written only on 0, so on failure the
        /// caller's value is left as it was.
        /// </summary>
        unsafe private WSKernel.ER_REG ManualRecogSide(ref int nFieldNum, WRECOG_CharSet wCharSetSetting, bool bForceAngle, ushort dwForceAngleDegress)
        {
        	try
        	{
	            // A zero pointer, the same value as IntPtr.Zero, is passed as the user-defined
	            // handle.
	            IntPtr hUserDef = new IntPtr(0);
	            int nField = 0;
	            //Forced to rotated.
	            //Angle est each char.
	            int rtn = WCard_ManualRecog(&nField, hUserDef, bForceAngle,
	                dwForceAngleDegress, (UInt16)wCharSetSetting);
	            switch (rtn)
	            {
	                case -14:
	                case -13:
	                case -9:
	                    {
	                        return WSKernel.ER_REG.ER_SERIAL_ERROR; //7
	                    }
	                case -12:
	                    {
	                        return WSKernel.ER_REG.ER_IMAET_NOT_SET;//5
	                    }
	                case -10:
	                    {
	                        return WSKernel.ER_REG.ER_CHARSET_NOT_SUPPORT;//4
	                    }
	                case -8:
	                case -7:
	                case -6:
	                case -5:
	                default:
	                    {
	                        return WSKernel.ER_REG.ER_KERNEL_FAIL; //6
	                    }
	                case 0:
	                    nFieldNum = nField;
	                    break;
	            }
	        }
        	catch(Exception)
        	{
        		return WSKernel.ER_REG.ER_INTERNEL_ERROR;
        	}
            // Reached only through the break of case 0, since every other case returns.
            return WSKernel.ER_REG.ER_SUCESS;//0
            
        }

        
        /// <summary>
        /// Runs automatic recognition with the same code mapping as ManualRecogSide. On success it
        /// also reports the detected charset, falling back to the requested one when the raw ID has
        /// no valid name, and the angle the library writes. On failure nFieldNum and
        /// wCharSetGetting keep their incoming values.
        /// </summary>
        unsafe private WSKernel.ER_REG AutoRecogSide(ref int nFieldNum, WRECOG_CharSet wCharSetSetting, ref WRECOG_CharSet wCharSetGetting, ref UInt64 dwAngleGetting)
        {
        	// The native signature takes a ushort by ref, so the detected ID is received here and
        	// converted to the enum only after success.
        	UInt16 wCharSetGettingU16 = 0;
        	try
        	{
	            IntPtr hUserDef = new IntPtr(0);//not define
	            int nField = 0;
	            int rtn = WCard_AutoRecog(&nField, hUserDef, (UInt16)wCharSetSetting, ref wCharSetGettingU16, ref dwAngleGetting);
	            switch (rtn)
	            {
	                case -14:
	                case -13:
	                case -9:
	                    {
	                        return WSKernel.ER_REG.ER_SERIAL_ERROR;//7
	                    }
	                case -12:
	                    {
	                        return WSKernel.ER_REG.ER_IMAET_NOT_SET;//5
	                    }
	                case -10:
	                    {
	                        return WSKernel.ER_REG.ER_CHARSET_NOT_SUPPORT;//4
	                    }
	                case -8:
	                case -7:
	                case -6:
	                case -5:
	                default:
	                    {
	                        return WSKernel.ER_REG.ER_KERNEL_FAIL;//6
	                    }
	                case 0: //sucess   
	                    nFieldNum = nField;
	                
	                    // Example: a raw ID whose enum name starts with "PP_" is kept as is; an ID
	                    // with no named member comes back as PP_NULL and the requested charset is
	                    // used instead.
	                    wCharSetGetting = CheckRowCharsetIDValidate(wCharSetGettingU16);

					 	if(wCharSetGetting == WRECOG_CharSet.PP_NULL)
							wCharSetGetting = wCharSetSetting;
	                    break;
	            }
	        }
	        catch(Exception)
        	{
        		return WSKernel.ER_REG.ER_INTERNEL_ERROR;
        	}
            return WSKernel.ER_REG.ER_SUCESS;//0
        }
        
        //要使用的App可以自行控制使用或不使用
        public WSKernel.ER_REG ManualRecogCard(string strFronFileName, string strBackFileName,
            WRECOG_CharSet wFrontCharSetSetting, WRECOG_CharSet wBackCharSetSetting, ref WSCard rCard)
        {
            // Reads one or two card images with manual recognition into rCard, adding fields from
            // the front first and then from the back. Any failed load or recognition returns at
            // once, so fields already added from the front stay in rCard. CardSideType is written
            // only at the end.
            CARD_SIDE_TYPE eCST = CARD_SIDE_TYPE.CST_NOCARD;

            // Both names empty gives ER_PARAMETER_FAIL; front only is single; back only is moved
            // into the front slot with the back charset; both names give double.
            if (strBackFileName == null || strBackFileName.Length == 0)
            {
                if (strFronFileName == null || strFronFileName.Length == 0)
                    return WSKernel.ER_REG.ER_PARAMETER_FAIL;
                //only front
                eCST = CARD_SIDE_TYPE.CST_SINGLE;//single card
            }
            else
            {
                if (strFronFileName == null || strFronFileName.Length == 0)
                {//only back
                    // After this swap the back block below sees a null name and is skipped, so the
                    // back image is read as the front side.
                    strFronFileName = strBackFileName;
                    strBackFileName = null;
                    wFrontCharSetSetting = wBackCharSetSetting;
                    eCST = CARD_SIDE_TYPE.CST_SINGLE;
                }
                else
                {
                    eCST = CARD_SIDE_TYPE.CST_DOUBLE;
                }
            }
            // A null card is replaced by a new one that is passed back through the ref parameter.
            if (rCard == null)
                rCard = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);


            //--------------------------------------------
            if (strFronFileName != null && strFronFileName.Length != 0)
            {
                // Must come before recognition, because ManualRecogSide works on the image loaded
                // here and would otherwise read the previous one.
                WSKernel.ER_REG eRR = SetCardImageFile(strFronFileName);
                if (eRR != WSKernel.ER_REG.ER_SUCESS)
                    return eRR;

                ushort wFieldIdx = 0;
                int nNumOfField = 0;
                // Recognition is called with bForceAngle true and an angle of 0.
                WSKernel.ER_REG rtn = ManualRecogSide(ref nNumOfField, wFrontCharSetSetting, true, 0);
                if (rtn != WSKernel.ER_REG.ER_SUCESS)
                    return rtn;

                // Fields are read by index from 0 to the count given by the recognition just run;
                // the index is a ushort compared against an int count.
                for (wFieldIdx = 0; wFieldIdx < nNumOfField; wFieldIdx++)
                {
                    short wType = 0;
                    // wType starts at 0 and keeps that value if the library writes nothing into
                    // it.
                    WCard_GetFieldTypeByIdx(wFieldIdx, ref wType);//Get field type
                    WSBinField BinField = new WSBinField();
                    WSRect rectField = new WSRect();
                    // The WSRect members can be passed by ref only because they are fields; ref
                    // cannot take a property.
                    WCard_GetFieldRectByIdx(wFieldIdx, ref rectField.left, ref rectField.top, ref rectField.right, ref rectField.bottom);
                    BinField.Rectangle = rectField;

                    // The count is cast to ushort in the loop bound, so it must be non-negative:
                    // -1 would become 65535.
                    int nCharNum = WCard_GetCharNumByFieldIdx(wFieldIdx);

                    string str = "";

                    for (ushort wCharIdx = 0; wCharIdx < (ushort)nCharNum; wCharIdx++)
                    {
                        WSRect rectChar = new WSRect();
                        WCard_GetCharRectByFieldIdx(wFieldIdx, wCharIdx, ref rectChar.left, ref rectChar.top, ref rectChar.right, ref rectChar.bottom);

                        // A fresh builder with capacity 30 is made for each character, and that
                        // capacity is the buffer length handed to the library.
                        System.Text.StringBuilder strChar = new StringBuilder(30);
                        int nLengthReq = 0;
                        WCard_GetCharByFieldIdx(wFieldIdx, wCharIdx, strChar, strChar.Capacity, ref nLengthReq);

                        // The full returned string is stored with the character's rectangle, but
                        // only its first character joins str. Example: if the characters of a
                        // field come back as "A", "" and "B", str becomes "AB", because the empty
                        // result adds nothing.
                        BinField.AddCharByIdx(strChar.ToString(), rectChar);
                        if (strChar.Length > 0 && strChar[0] != '\0')
                            str += strChar[0];
                    }
                    // Only address fields are parsed from the joined text; other types keep the
                    // per-character data added above.
                    if (wType == ((short)KernelID.ICR_ENG_ADDRESS) ||
                        wType == ((short)KernelID.ICR_ADDRESS))
                    {
                        // The address text is parsed with the charset the caller set for this
                        // side.
                        BinField.FromKernelString(str, wFrontCharSetSetting);
                    }
                    // The short is cast to KernelID even when it matches no named member.
                    rCard.AddFieldFromRecog(BinField, (KernelID)wType, wFrontCharSetSetting, str);
                }
                // Recorded only after every field of this side has been added.
                rCard.FrontRecogCharSet = wFrontCharSetSetting;
            }

            //--------------------------------------------
            if (strBackFileName != null && strBackFileName.Length != 0)
            {
                // Same sequence as the front with the back charset; BinField.Side is not assigned
                // on this path.
                WSKernel.ER_REG rtn2 = SetCardImageFile(strBackFileName);
                if (rtn2 != WSKernel.ER_REG.ER_SUCESS)
                    return rtn2;

                int nNumOfField2 = 0;
                rtn2 = ManualRecogSide(ref nNumOfField2, wBackCharSetSetting, true, 0);
                if (rtn2 != WSKernel.ER_REG.ER_SUCESS)
                    return rtn2;


                ushort wFieldIdx2 = 0;
                for (wFieldIdx2 = 0; wFieldIdx2 < nNumOfField2; wFieldIdx2++)
                {
                    short wType = 0;
                    WCard_GetFieldTypeByIdx(wFieldIdx2, ref wType);//Get field type
                    WSBinField BinField = new WSBinField();
                    WSRect rectField = new WSRect();
                    WCard_GetFieldRectByIdx(wFieldIdx2, ref rectField.left, ref rectField.top, ref rectField.right, ref rectField.bottom);
                    BinField.Rectangle = rectField;

                    int nCharNum = WCard_GetCharNumByFieldIdx(wFieldIdx2);

                    string str = "";
                    for (ushort wCharIdx = 0; wCharIdx < (ushort)nCharNum; wCharIdx++)
                    {
                        WSRect rectChar = new WSRect();
                        WCard_GetCharRectByFieldIdx(wFieldIdx2, wCharIdx, ref rectChar.left, ref rectChar.top, ref rectChar.right, ref rectChar.bottom);
                        System.Text.StringBuilder strChar = new StringBuilder(30);
                        int nLengthReq = 0;
                        WCard_GetCharByFieldIdx(wFieldIdx2, wCharIdx, strChar, strChar.Capacity, ref nLengthReq);

                        BinField.AddCharByIdx(strChar.ToString(), rectChar);
                        if (strChar.Length > 0 && strChar[0] != '\0')
                            str += strChar[0];
                    }
                    if (wType == ((short)KernelID.ICR_ENG_ADDRESS) ||
                        wType == ((short)KernelID.ICR_ADDRESS))
                    {
                        BinField.FromKernelString(str, wBackCharSetSetting);
                    }
                    rCard.AddFieldFromRecog(BinField, (KernelID)wType, wBackCharSetSetting, str);
                }
                rCard.BackRecogCharSet = wBackCharSetSetting;
            }
            // The side type is set only when every SetCardImageFile and recognition succeeded,
            // because those failures return early.
            rCard.CardSideType = eCST;
            return WSKernel.ER_REG.ER_SUCESS;
        }
        
        /// <summary>
        /// Recognizes one image automatically into rCard and returns the ER_REG code of the first
        /// failing step. On success it adds every field, exports the image as a JPEG into the temp
        /// path and hands that path to rCard.UpdateImage. The detected charset is recorded as
        /// FrontRecogCharSet.
        /// </summary>
        public WSKernel.ER_REG AutoRecogOnSideCard(string strFileName, WRECOG_CharSet wCharSet, ref WSCard rCard)//one side card only
        {
            if (strFileName == null || strFileName.Length == 0)
                return WSKernel.ER_REG.ER_PARAMETER_FAIL;

            if (rCard == null)
                rCard = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);

            WSKernel.ER_REG rtn = WSKernel.ER_REG.ER_SUCESS;
            // Always true here, because an empty or null name returned just above.
            if (strFileName != null && strFileName.Length != 0)
            {
                rtn = SetCardImageFile(strFileName);
                if (rtn == WSKernel.ER_REG.ER_SUCESS)
                {
                    int nNumberOfField = 0;

                    // Starts as the requested charset; AutoRecogSide replaces it with the detected
                    // one, and it is used for parsing and for each added field.
                    WRECOG_CharSet eSetted = wCharSet;
                    UInt64 dwRotateAngle = 0;

                    rtn = AutoRecogSide(ref nNumberOfField, wCharSet, ref eSetted, ref dwRotateAngle);
                    if (rtn == WSKernel.ER_REG.ER_SUCESS)
                    {//ok
                        for (ushort wFieldIdx = 0; wFieldIdx < nNumberOfField; wFieldIdx++)
                        {
                            short wType = 0;
                            WCard_GetFieldTypeByIdx(wFieldIdx, ref wType);

                            WSBinField BinField = new WSBinField();
                            WSRect rectField = new WSRect();
                            WCard_GetFieldRectByIdx(wFieldIdx, ref rectField.left, ref rectField.top, ref rectField.right, ref rectField.bottom);
                            BinField.Rectangle = rectField;
                            // Auto-recognized fields from this single image are marked as front.
                            BinField.Side = CARDSIDE.CS_FRONT;
                            int nCharNum = WCard_GetCharNumByFieldIdx(wFieldIdx);

                            string str = "";
                            for (ushort wCharIdx = 0; wCharIdx < (ushort)nCharNum; wCharIdx++)
                            {
                                WSRect rectChar = new WSRect();
                                WCard_GetCharRectByFieldIdx(wFieldIdx, wCharIdx, ref rectChar.left, ref rectChar.top, ref rectChar.right, ref rectChar.bottom);
                                System.Text.StringBuilder strChar = new StringBuilder(30);
                                int nLengthReq = 0;
                                WCard_GetCharByFieldIdx(wFieldIdx,
                                    wCharIdx, strChar, strChar.Capacity, ref nLengthReq);

                                BinField.AddCharByIdx(strChar.ToString(), rectChar);
                                if (strChar.Length > 0 && strChar[0] != '\0')
                                    str += strChar[0];
                            }

                            if (wType == ((short)KernelID.ICR_ENG_ADDRESS) ||
                                wType == ((short)KernelID.ICR_ADDRESS))
                            {
                                BinField.FromKernelString(str, eSetted);
                            }
                            rCard.AddFieldFromRecog(BinField, (KernelID)wType, eSetted, str);
                        }

                        // Joined with no separator, so TempPath must end with one. Example:
                        // TempPath "C:\Tmp\" and CardID 12 give "C:\Tmp\12_f.jpg".
                        string strFile = m_EnviObj.TempPath + rCard.CardID + "_f.jpg";
                        int saveImage = WCard_GetJPGImageFile(strFile, 100);
                        // On a failed export the card gets an empty path instead of the file name.
                        if (saveImage == 0)
                        {
                            rCard.UpdateImage(strFile, WSCard.CardImageType.CIT_FRONT);
                        }
                        else
                            rCard.UpdateImage("", WSCard.CardImageType.CIT_FRONT);
                        // The file is deleted right after UpdateImage returns; File.Delete throws
                        // nothing when the file is absent, so this also runs after a failed
                        // export.
                        System.IO.File.Delete(strFile);
                        rCard.FrontRecogCharSet = eSetted;                        
                    }                
                }
            }
			// Carries the load or recognition code, or success when both passed.
			return rtn;
        }

        /// <summary>
        /// Reads one or two images with automatic recognition. Front fields go straight into rCard;
        /// back fields go into a separate card that is merged into rCard. A front failure returns
        /// before the back is tried, and CardSideType takes its final value only when both sides
        /// succeed.
        /// </summary>
        public WSKernel.ER_REG AutoRecogCard(string strFronFileName, string strBackFileName,
            WRECOG_CharSet wFrontCharSetSetting, WRECOG_CharSet wBackCharSetSetting, ref WSCard rCard)
        {
            CARD_SIDE_TYPE eCST = CARD_SIDE_TYPE.CST_NOCARD;
            
            // Both names empty gives ER_PARAMETER_FAIL; one name gives single; both give double.
            if (strBackFileName == null || strBackFileName.Length == 0)
            {
                if (strFronFileName == null || strFronFileName.Length == 0)
                    return WSKernel.ER_REG.ER_PARAMETER_FAIL;
                //only front
                eCST = CARD_SIDE_TYPE.CST_SINGLE;
            }
            else
            {
                if (strFronFileName == null || strFronFileName.Length == 0)
                {//only back
                    // Unlike ManualRecogCard the names are not swapped; the front block is skipped
                    // and eFrontRR stays at success so the back still runs.
                    eCST = CARD_SIDE_TYPE.CST_SINGLE;
                }
                else
                {
                    eCST = CARD_SIDE_TYPE.CST_DOUBLE;
                }
            }

            if (rCard == null)
                rCard = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);

            // Set before any recognition, so an early failure return leaves the card marked
            // single.
            rCard.CardSideType = CARD_SIDE_TYPE.CST_SINGLE;//07/09 always set to single
            rCard.CardStauts = CARD_STATUS.CC_UNREAD;
            rCard.CreateType = CARD_CREATE_TYPE.CCT_RECOG;


            // Both start at success so a side with no file name cannot stop the method.
            WSKernel.ER_REG eFrontRR = WSKernel.ER_REG.ER_SUCESS;
            WSKernel.ER_REG eBackRR = WSKernel.ER_REG.ER_SUCESS;

       
            //--------------------------------------------

            if (strFronFileName != null && strFronFileName.Length != 0)
            {
                eFrontRR = SetCardImageFile(strFronFileName);
                if (eFrontRR == WSKernel.ER_REG.ER_SUCESS)
                {
                    int nNumberOfField = 0;

                    WRECOG_CharSet eSetted = wFrontCharSetSetting;
                    UInt64 dwRotateAngle = 0;

                    eFrontRR = AutoRecogSide(ref nNumberOfField, wFrontCharSetSetting, ref eSetted, ref dwRotateAngle);
                    if (eFrontRR == WSKernel.ER_REG.ER_SUCESS)
                    {//ok
                        for (ushort wFieldIdx = 0; wFieldIdx < nNumberOfField; wFieldIdx++)
                        {
                            short wType = 0;
                            WCard_GetFieldTypeByIdx(wFieldIdx, ref wType);

                            WSBinField BinField = new WSBinField();
                            WSRect rectField = new WSRect();
                            WCard_GetFieldRectByIdx(wFieldIdx, ref rectField.left, ref rectField.top, ref rectField.right, ref rectField.bottom);
                            BinField.Rectangle = rectField;
                            // Fields from the front image are marked front; the back loop marks
                            // its fields as back.
                            BinField.Side = CARDSIDE.CS_FRONT;
                            int nCharNum = WCard_GetCharNumByFieldIdx(wFieldIdx);

                            string str = "";
                            for (ushort wCharIdx = 0; wCharIdx < (ushort)nCharNum; wCharIdx++)
                            {
                                WSRect rectChar = new WSRect();
                                WCard_GetCharRectByFieldIdx(wFieldIdx, wCharIdx, ref rectChar.left, ref rectChar.top, ref rectChar.right, ref rectChar.bottom);
                                System.Text.StringBuilder strChar = new StringBuilder(30);
                                int nLengthReq = 0;
                                WCard_GetCharByFieldIdx(wFieldIdx,
                                    wCharIdx, strChar, strChar.Capacity, ref nLengthReq);

                                BinField.AddCharByIdx(strChar.ToString(), rectChar);
                                if (strChar.Length > 0 && strChar[0] != '\0')
                                    str += strChar[0];
                            }

                            if (wType == ((short)KernelID.ICR_ENG_ADDRESS) ||
                                wType == ((short)KernelID.ICR_ADDRESS))
                            {
                                BinField.FromKernelString(str, eSetted);
                            }

                            rCard.AddFieldFromRecog(BinField, (KernelID)wType, eSetted, str);

                        }


                        // Named from the card's ID with the suffix "f.jpg"; it exists only until
                        // the delete below.
                        string strFile = m_EnviObj.TempPath + rCard.CardID + "f.jpg";
                        int saveImage = WCard_GetJPGImageFile(strFile, 100);
                        if (saveImage == 0)
                        {
                            rCard.UpdateImage(strFile, WSCard.CardImageType.CIT_FRONT);
                        }
                        else rCard.UpdateImage("", WSCard.CardImageType.CIT_FRONT);
                        rCard.FrontRecogCharSet = eSetted;
                        System.IO.File.Delete(strFile);
                    }
                }
            }

            // A failed front returns here, before the back image is loaded.
            if (eFrontRR != WSKernel.ER_REG.ER_SUCESS)
                return eFrontRR;

            //---------------new recog
            //--------------------------------------------            
            if (strBackFileName != null && strBackFileName.Length != 0)
            {
                // A separate card collects the back fields, so they reach rCard only through
                // MergeCard after every back field has been read.
                WSCard rCardEx = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);
                rCardEx.CreateType = CARD_CREATE_TYPE.CCT_RECOG;
                rCardEx.CardStauts = CARD_STATUS.CC_UNREAD;
                rCardEx.CardSideType = CARD_SIDE_TYPE.CST_SINGLE;

                eBackRR = SetCardImageFile(strBackFileName);
                if (eBackRR == WSKernel.ER_REG.ER_SUCESS)
                {
                    int nNumberOfField = 0;

                    WRECOG_CharSet eSetted = wBackCharSetSetting;
                    UInt64 dwRotateAngle = 0;

                    eBackRR = AutoRecogSide(ref nNumberOfField, wBackCharSetSetting, ref eSetted, ref dwRotateAngle);
                    if (eBackRR == WSKernel.ER_REG.ER_SUCESS)
                    {//ok
                        for (ushort wFieldIdx = 0; wFieldIdx < nNumberOfField; wFieldIdx++)
                        {
                            short wType = 0;
                            WCard_GetFieldTypeByIdx(wFieldIdx, ref wType);

                            WSBinField BinField = new WSBinField();
                            WSRect rectField = new WSRect();
                            WCard_GetFieldRectByIdx(wFieldIdx, ref rectField.left, ref rectField.top, ref rectField.right, ref rectField.bottom);
                            BinField.Rectangle = rectField;
                            BinField.Side = CARDSIDE.CS_BACK;
                            int nCharNum = WCard_GetCharNumByFieldIdx(wFieldIdx);

                            string str = "";
                            for (ushort wCharIdx = 0; wCharIdx < (ushort)nCharNum; wCharIdx++)
                            {
                                WSRect rectChar = new WSRect();
                                WCard_GetCharRectByFieldIdx(wFieldIdx, wCharIdx, ref rectChar.left, ref rectChar.top, ref rectChar.right, ref rectChar.bottom);
                                System.Text.StringBuilder strChar = new StringBuilder(30);
                                int nLengthReq = 0;
                                WCard_GetCharByFieldIdx(wFieldIdx,
                                    wCharIdx, strChar, strChar.Capacity, ref nLengthReq);

                                BinField.AddCharByIdx(strChar.ToString(), rectChar);
                                if (strChar.Length > 0 && strChar[0] != '\0')
                                    str += strChar[0];
                            }

                            if (wType == ((short)KernelID.ICR_ENG_ADDRESS) ||
                                wType == ((short)KernelID.ICR_ADDRESS))
                            {
                                BinField.FromKernelString(str, eSetted);
                            }

                            rCardEx.AddFieldFromRecog(BinField, (KernelID)wType, eSetted, str);
                        }


                        // Merged before the image export, so UpdateImage and BackRecogCharSet act
                        // on the main card.
                        rCard.MergeCard(rCardEx);


                        // The back file takes its name from the separate card's ID with the suffix
                        // "B.jpg".
                        string strFile = m_EnviObj.TempPath + rCardEx.CardID + "B.jpg";
                        int saveImage = WCard_GetJPGImageFile(strFile, 100);
                        if (saveImage == 0)
                        {
                            rCard.UpdateImage(strFile, WSCard.CardImageType.CIT_BACK);
                        }
                        else rCard.UpdateImage("", WSCard.CardImageType.CIT_BACK);
                        rCard.BackRecogCharSet = eSetted;
                        System.IO.File.Delete(strFile);
                    }
                }
            }// end of Back is Not empty

            // When there was no back image eBackRR is still success, so the side type from the
            // name checks is applied.
            if (eBackRR != WSKernel.ER_REG.ER_SUCESS)
                return eBackRR;
            //---------------------------------------------
            else
            {
                rCard.CardSideType = eCST;
                return WSKernel.ER_REG.ER_SUCESS;
            }
        }

        /// <summary>
        /// Counts every member of WRECOG_CharSet, PP_NULL included.
        /// </summary>
        public static int GetRecogCharSetCount()
        {
            return Enum.GetValues(typeof(WRECOG_CharSet)).Length;
        }

        /// <summary>
        /// Indexes the members in the order Enum.GetValues returns them, sorted by underlying
        /// value, so index 0 is the lowest-valued member.
        /// </summary>
        public static WRECOG_CharSet GetRecogAt(int nIdx)
        {
            // Every index at or past the count, or negative, falls back to English.
            if (nIdx < 0 || nIdx >= GetRecogCharSetCount())
                return WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO;

            // The check above keeps the index inside the array, so GetValue cannot throw.
            return (WRECOG_CharSet)Enum.GetValues(typeof(WRECOG_CharSet)).GetValue(nIdx);
        }
        //---------------------
        // old codes from Recog_MulSet or CardCslOCR!
        public static WCUI_CharSet RegCharsetToUICharset(WRECOG_CharSet reg)
        {
            // English is the result for every value not listed below, PP_NULL included.
            WCUI_CharSet ui = WCUI_CharSet.ENGLISH;
            switch (reg)
            {
                case WRECOG_CharSet.PP_CHARSET_CHINESE_AUTO:
                case WRECOG_CharSet.PP_CHARSET_CHINESE_TAIWAN:
                case WRECOG_CharSet.PP_CHARSET_CHINESE_HK:
                    ui = WCUI_CharSet.CHINESE_TC;
                    break;
                case WRECOG_CharSet.PP_CHARSET_CHINESE_PRC:
                    ui = WCUI_CharSet.CHINESE_SC;
                    break;
                case WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO:
                    ui = WCUI_CharSet.ENGLISH;
                    break;
                case WRECOG_CharSet.PP_CHARSET_JAPANESE:
                    ui = WCUI_CharSet.JAPANESE;
                    break;
                case WRECOG_CharSet.PP_CHARSET_KOREAN:
                    ui = WCUI_CharSet.KOREAN;
                    break;
                case WRECOG_CharSet.PP_CHARSET_FRENCH_AUTO:
                    ui = WCUI_CharSet.FRENCH;
                    break;
                case WRECOG_CharSet.PP_CHARSET_GERMAN_AUTO:
                    ui = WCUI_CharSet.GERMAN;
                    break;
                case WRECOG_CharSet.PP_CHARSET_ITALIAN_AUTO:
                    ui = WCUI_CharSet.ITALIAN;
                    break;
                case WRECOG_CharSet.PP_CHARSET_SPANISH_AUTO:
                case WRECOG_CharSet.PP_CHARSET_SPANISH_MX:
                    ui = WCUI_CharSet.SPANISH;
                    break;
                case WRECOG_CharSet.PP_CHARSET_PORTUGUESE_AUTO:
                    ui = WCUI_CharSet.PORTUGUESE;
                    break;
                case WRECOG_CharSet.PP_CHARSET_PORTUGUESE_BRAZIL:
                    ui = WCUI_CharSet.PORTUGUESE_BZ;
                    break;
                case WRECOG_CharSet.PP_CHARSET_DUTCH_AUTO:
                    ui = WCUI_CharSet.DUTCH;
                    break;
                case WRECOG_CharSet.PP_CHARSET_DANISH_AUTO:
                    ui = WCUI_CharSet.DANISH;
                    break;
                case WRECOG_CharSet.PP_CHARSET_NORWEGIAN_AUTO:
                    ui = WCUI_CharSet.NORWEGIAN;
                    break;
                case WRECOG_CharSet.PP_CHARSET_SWEDISH_AUTO:
                    ui = WCUI_CharSet.SWEDISH;
                    break;
                case WRECOG_CharSet.PP_CHARSET_FINNISH_AUTO:
                    ui = WCUI_CharSet.FINNISH;
                    break;
                case WRECOG_CharSet.PP_CHARSET_RUSSIAN:
                    ui = WCUI_CharSet.RUSSIAN;
                    break;
                case WRECOG_CharSet.PP_CHARSET_POLISH_AUTO:
                    ui = WCUI_CharSet.POLISH;
                    break;
                case WRECOG_CharSet.PP_CHARSET_HUNGARIAN_AUTO:
                    ui = WCUI_CharSet.HUNGARIAN;
                    break;
                case WRECOG_CharSet.PP_CHARSET_TURKISH_AUTO:
                    ui = WCUI_CharSet.TURKISH;
                    break;
                case WRECOG_CharSet.PP_CHARSET_GREEK:
                    ui = WCUI_CharSet.GREECE;
                    break;
                case WRECOG_CharSet.PP_CHARSET_CZECH:
                    ui = WCUI_CharSet.CZECH;
                    break;
                case WRECOG_CharSet.PP_CHARSET_SLOVAK:
                    ui = WCUI_CharSet.SLOVAK;
                    break;
            }
            return ui;
        }

        public static WRECOG_CharSet UICharsetToRegCharset(WCUI_CharSet ui)
        {
            // English is the result for every UI value not listed below. The two mappings are not
            // inverse: CHINESE_AUTO and CHINESE_HK both map to CHINESE_TC, which maps back to
            // CHINESE_TAIWAN.
            WRECOG_CharSet reg = WRECOG_CharSet.PP_CHARSET_ENGLISH_AUTO;
            switch (ui)
            {
                // CROATIAN shares the Czech mapping, so it does not convert back to itself.
                case WCUI_CharSet.CHINESE_SC:
                    reg = WRECOG_CharSet.PP_CHARSET_CHINESE_PRC;
                    break;
                case WCUI_CharSet.CHINESE_TC:
                    reg = WRECOG_CharSet.PP_CHARSET_CHINESE_TAIWAN;
                    break;
                case WCUI_CharSet.CZECH:
                case WCUI_CharSet.CROATIAN:
                    reg = WRECOG_CharSet.PP_CHARSET_CZECH;
                    break;
                case WCUI_CharSet.DANISH:
                    reg = WRECOG_CharSet.PP_CHARSET_DANISH_AUTO;
                    break;
                case WCUI_CharSet.GERMAN:
                    reg = WRECOG_CharSet.PP_CHARSET_GERMAN_AUTO;
                    break;
                case WCUI_CharSet.GREECE:
                    reg = WRECOG_CharSet.PP_CHARSET_GREEK;
                    break;
                case WCUI_CharSet.SPANISH:
                    reg = WRECOG_CharSet.PP_CHARSET_SPANISH_AUTO;
                    break;
                case WCUI_CharSet.FINNISH:
                    reg = WRECOG_CharSet.PP_CHARSET_FINNISH_AUTO;
                    break;
                case WCUI_CharSet.FRENCH:
                    reg = WRECOG_CharSet.PP_CHARSET_FRENCH_AUTO;
                    break;
                case WCUI_CharSet.HUNGARIAN:
                    reg = WRECOG_CharSet.PP_CHARSET_HUNGARIAN_AUTO;
                    break;
                case WCUI_CharSet.ITALIAN:
                    reg = WRECOG_CharSet.PP_CHARSET_ITALIAN_AUTO;
                    break;
                case WCUI_CharSet.JAPANESE:
                    reg = WRECOG_CharSet.PP_CHARSET_JAPANESE;
                    break;
                case WCUI_CharSet.KOREAN:
                    reg = WRECOG_CharSet.PP_CHARSET_KOREAN;
                    break;
                case WCUI_CharSet.DUTCH:
                    reg = WRECOG_CharSet.PP_CHARSET_DUTCH_AUTO;
                    break;
                case WCUI_CharSet.NORWEGIAN:
                    reg = WRECOG_CharSet.PP_CHARSET_NORWEGIAN_AUTO;
                    break;
                case WCUI_CharSet.POLISH:
                    reg = WRECOG_CharSet.PP_CHARSET_POLISH_AUTO;
                    break;
                case WCUI_CharSet.PORTUGUESE_BZ:
                    reg = WRECOG_CharSet.PP_CHARSET_PORTUGUESE_BRAZIL;
                    break;
                case WCUI_CharSet.PORTUGUESE:
                    reg = WRECOG_CharSet.PP_CHARSET_PORTUGUESE_AUTO;
                    break;
                case WCUI_CharSet.RUSSIAN:
                    reg = WRECOG_CharSet.PP_CHARSET_RUSSIAN;
                    break;
                case WCUI_CharSet.SLOVAK:
                    reg = WRECOG_CharSet.PP_CHARSET_SLOVAK;
                    break;
                case WCUI_CharSet.SWEDISH:
                    reg = WRECOG_CharSet.PP_CHARSET_SWEDISH_AUTO;
                    break;
                case WCUI_CharSet.TURKISH:
                    reg = WRECOG_CharSet.PP_CHARSET_TURKISH_AUTO;
                    break;
            }
            return reg;
        }

        //------------------
        public static WRECOG_CharSet CheckRowCharsetIDValidate(ushort uuCharSetID)
        {
            // Casting any ushort into the enum succeeds even with no named member, and ToString
            // then gives the decimal digits instead of a name.
            WRECOG_CharSet enumCharsetID = (WRECOG_CharSet)uuCharSetID;

            string strEnumName = enumCharsetID.ToString();
            // A valid name needs at least four characters; the first three must then be "PP_".
            // Example: an unnamed value 9999 gives "9999", whose prefix "999" fails, so PP_NULL
            // comes back.
            if (strEnumName.Length > 3)
            {
                string strPrefix = strEnumName.Remove(3);//取得該值得第一個『_』前之字串
                if (strPrefix.CompareTo("PP_") == 0)
                    return enumCharsetID;
            }
            // PP_NULL is also what a valid PP_NULL input returns, so callers cannot tell the two
            // apart.
            return WRECOG_CharSet.PP_NULL;
        }
    }
    
}
