/*
 * Converts between unsigned integers and BCD bit strings by looking up digits in a ten-row
 * DataTable of code columns. GetBcdTable rebuilds that table on every call. Both the encoder and
 * the decoder select rows with DataTable.Select filters and use the BCDType member's name as the
 * column name, so those names must match the column headers.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace Selnetix.Comm.Helper
{
    /// <summary>
    /// BCD码帮助类
    /// </summary>
    public static class BCDHelper
    {
        /// <summary>
        /// 获取BCD帮助表
        /// </summary>
        /// <returns></returns>
        private static DataTable GetBcdTable()
        {
            DataTable table = new DataTable()
            {
                Columns = { "十进制数","码8421","码5421","码2421","余3码","余3循环码" },
                Rows = {
                    new object[]{"0","0000","0000","0000","0011","0010"},
                    new object[]{"1","0001","0001","0001","0100","0110"},
                    new object[]{"2","0010","0010","0010","0101","0111"},
                    new object[]{"3","0011","0011","0011","0110","0101"},
                    new object[]{"4","0100","0100","0100","0111","0100"},
                    new object[]{"5","0101","1000","1011","1000","1100"},
                    new object[]{"6","0110","1001","1100","1001","1101"},
                    new object[]{"7","0111","1010","1101","1010","1111"},
                    new object[]{"8","1000","1011","1110","1011","1110"},
                    new object[]{"9","1001","1100","1111","1100","1010"}
                }
            };

            return table;
        }


        /// <summary>
        /// BCD解码（对8421码，5421码，242码，余3码有效，注意字符参数值必须是标准的BCD码，不能是其他形式）
        /// </summary>
        /// <param name="p_Value">待解码的BCD格式的值（注意字符参数值必须是标准的BCD码，不能是其他形式）</param>
        /// <param name="p_BcdType">BCD码类型</param>
        /// <returns></returns>
        public static ulong GetBcdDecode(string p_Value, BCDType p_BcdType)
        {
            DataTable table = GetBcdTable();
            ulong reseultValue = 0;
            StringBuilder tmpValue = new StringBuilder();
            // Input is read as four-character groups. A length not divisible by 4 returns 0, and
            // so does any group missing from the chosen column. An empty string passes this check
            // but then fails in Convert.ToUInt64 with a FormatException.
            if (p_Value.Length%4==0)
            {
                int countLength = p_Value.Length / 4;
                string pValue = p_Value.ToString();
                for (int i = 0; i != countLength; i++)
                {
                    var tmpResult = table.Select(p_BcdType.ToString() + "=" + pValue.Substring(i * 4, 4));
                    if (tmpResult.Length==0)
                    {
                        return 0;
                    }
                    // Decoded digits are concatenated as text and parsed once at the end. With
                    // 8421, "00010010" yields "1" and then "2", giving 12.
                    tmpValue.Append(tmpResult[0]["十进制数"].ToString());
                }
                reseultValue = Convert.ToUInt64(tmpValue.ToString());
                return reseultValue;
            }

            return 0;
        }

        /// <summary>
        /// BCD编码(对8421码，5421码，242码，余3码有效)
        /// </summary>
        /// <param name="p_Value">待编码的二进制值</param>
        /// <param name="p_BcdType">BCD码类型</param>
        /// <returns></returns>
        public static string GetBcdEncode(ulong p_Value, BCDType p_BcdType)
        {
            DataTable table = GetBcdTable();
            StringBuilder sbValue = new StringBuilder();
            string pValue = p_Value.ToString();
            // Each decimal digit of the value is replaced by its four-bit code. In 8421, 12 gives
            // "0001" + "0010" = "00010010", and 0 gives a single group.
            for (int i = 0; i != pValue.Length; i++)
            {
                var queryInfo = table.Select("十进制数=" + pValue[i].ToString());
                if (queryInfo.Length==0)
                {
                    return "";
                }
                sbValue.Append(queryInfo[0][p_BcdType.ToString()].ToString());
            }
            return sbValue.ToString();
        }
    }
}
