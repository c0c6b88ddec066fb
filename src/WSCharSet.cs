/*
 * Describes a recognition character set with a display name, its own ID, and automatic and manual
 * recognition ID arrays.
 */
using WSBUtility;

namespace  WSBKernel
{
    public class WSCharSet
    {
        public string Name { get; set; }
        public override string ToString()
        {
            return Name;
        }
        public WRECOG_CharSet uID;
        public WRECOG_CharSet[] aryAutoRegID;
        public WRECOG_CharSet[] aryManulRegID;
    }
}
