using System.Text;
using System.Runtime.InteropServices;

namespace Selnetix.Comm
{
    /// <summary>
    /// Ini功能访问助手
    /// </summary>
    public static class INIHelper
    {
        /// <summary>
        /// 读Ini键值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="def"></param>
        /// <param name="retVal"></param>
        /// <param name="size"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string defVal,
            System.Text.StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// 写Ini键值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// 根据Inni获取对应键值ValueByKey
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="key"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string IniReadValue(string section, string skey, string path)
        {
            // Values longer than 499 characters are truncated. A missing key returns "".
            StringBuilder temp = new System.Text.StringBuilder(500);
            INIHelper.GetPrivateProfileString(section, skey, "", temp, 500, path);
            return temp.ToString();
        }

        /// <summary>
        /// 根据Ini文件写入指定的Key和Value
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="path"></param>
        public static void IniWrite(string section, string key, string value,string path)
        {
            // The result is ignored. A null key deletes the entry, and a null section deletes the
            // whole section (Win32 behaviour).
            INIHelper.WritePrivateProfileString(section, key, value, path);
        }
    }
}
