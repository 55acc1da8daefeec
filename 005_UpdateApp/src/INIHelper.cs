using System.Text;
using System.Runtime.InteropServices;

namespace UpdateApp
{
    /// <summary>
    /// Wraps the Win32 profile calls for INI files. The path is passed straight to them.
    /// </summary>
    public static class INIHelper
    {
        #region DLL
        /// <summary>
        /// 读取(kernel32.dll)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defVal"></param>
        /// <param name="retVal"></param>
        /// <param name="size"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32")]
        private extern static int GetPrivateProfileString(string section, string key, string defVal, System.Text.StringBuilder retVal, int size, string filePath);
        /// <summary>
        /// 写入(kernel32.dll)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32")]
        private extern static long WritePrivateProfileString(string section, string key, string val, string filePath);
        #endregion

        #region Function
        /// <summary>
        /// 读取值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="skey"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string IniReadValue(string section, string skey, string path)
        {
            //每次从ini中读取多少字节
            System.Text.StringBuilder temp = new System.Text.StringBuilder(500);
            //section=配置节点名称，key=键名 temp=上面，path=路径
            GetPrivateProfileString(section, skey, "", temp, 500, path);
            // The 500-char buffer includes the terminator, so longer values come back cut to 499
            // chars. A missing section or key gives "", which looks the same as a stored empty
            // value.
            return temp.ToString();
        }

        /// <summary>
        /// 写入值
        /// </summary>
        /// <param name="section">配置节点名称</param>
        /// <param name="key">键名</param>
        /// <param name="value">键值</param>
        /// <param name="path">路径</param>
        public static void IniWrite(string section, string key, string value, string path)
        {
            // The result is ignored, so a failed write is not reported. Per Win32, a null value
            // deletes the key.
            WritePrivateProfileString(section, key, value, path);
        }

        #endregion

    }
}
