/*
 * Exposes Windows StrCmpLogicalW, which compares strings treating runs of digits as numbers.
 */
using System.Runtime.InteropServices;

namespace Selnetix.Comm
{
    public class OrderByHelper
    {

        #region API
        [DllImport("Shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string psz1, string psz2);
        #endregion
    }

}
