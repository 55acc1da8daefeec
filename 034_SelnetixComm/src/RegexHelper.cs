/*
 * Validates MAC and IPv4 address strings with regular expressions; both methods return false for
 * null, empty or whitespace-only input instead of throwing.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
namespace Selnetix.Comm
{
    /// <summary>
    /// 正则表达式工具类
    /// </summary>
    public static class RegexHelper
    {


        public static bool CheckMAC(string validMac)
        {
            if (!string.IsNullOrWhiteSpace(validMac))
            {
                //mac地址验证
                string pattern = "^([0-9A-F][0-9A-F]{0}" +
                "[0-9A-F][0-9A-F]{0}" +
                "[0-9A-F][0-9A-F]{0}" +
                "[0-9A-F][0-9A-F]{0}" +
                "[0-9A-F][0-9A-F]{0}" +
                "[0-9A-F][0-9A-F])$";
                // The {0} placeholders become the separator, so one style is required: six
                // uppercase hex pairs joined only by colons or only by dashes; lowercase hex and
                // mixed or missing separators fail.
                if (validMac.Contains(":"))
                {
                    return new Regex(string.Format(pattern, ":")).IsMatch(validMac);
                }
                else
                {
                    return new Regex(string.Format(pattern, "-")).IsMatch(validMac);
                }
            }
            return false;
        }


        //验证ip地址是否合理，查看自己的ip地址：cmd->ipconfig/all
        //ipAddress 是传入的参数，就是需要验证的字符串
        public static bool CheckIPAddress(string ipAddress)
        {
            if (!string.IsNullOrWhiteSpace(ipAddress))
            {
                //正则验证，查看某个是否匹配
                Regex regex = new Regex(@"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\." +
        @"){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$");
                bool isMatch = regex.IsMatch(ipAddress.Trim());

                return isMatch;
            }
            return false;
        }
    }

}
