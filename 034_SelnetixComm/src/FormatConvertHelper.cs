/*
 * Converts between dates, times, passwords and card numbers and the byte layouts of device frames,
 * in two encodings. One writes each field as two ASCII decimal digits (ConvertToByteArray,
 * ConvertToDateV2, ConvertToTimeV2). The other packs each field into one byte whose hex digits are
 * the decimal digits (ConvertToByteArrayV2, ConvertToDate, ConvertToTimeSpan). The suffixes do not
 * line up: ConvertToByteArrayV2 output is what ConvertToDate reads, and ConvertToByteArray output
 * is what ConvertToDateV2 reads. Readers take a ref offset so a caller can parse a frame field by
 * field. Most failures are logged at Debug level and returned as null or MinValue.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Selnetix.Comm
{
    /// <summary>
    /// 格式化转换助手
    /// 用于各种格式转换相关Helper
    /// </summary>
    public static class FormatConvertHelper
    {
        #region 日期转字节数组  时间不转换时区
        /// <summary>
        /// 转换时间到字节数组
        /// </summary>
        /// <param name="date"></param>
        /// <param name="datetype"></param>
        /// <returns></returns>
        public static byte[] ConvertToByteArray(this DateTime date, DateTimeType type)
        {
            // Builds every layout from two-character ASCII buffers, each prefix extending the
            // previous one, then returns the one the type selects.
            try
            {
                string curSysY = string.Empty; //当前系统时间前2位
                //根据当前系统时间年份 获取对应的年份后2位
                //当前系统时间年份
                string tmpSysYear = DateTime.Now.Year.ToString();
                // Keeps all but the last two digits of the current year, e.g. "2024" gives "20". A
                // date in 2024 then yields year 24, written as the bytes '2','4'.
                for (int i = 0; i < tmpSysYear.Length - 2; i++)
                {
                    curSysY += tmpSysYear[i].ToString();
                }
                var asciiEncoding = System.Text.Encoding.ASCII;
                //年
                byte[] yBuffer = asciiEncoding.GetBytes((date.Year - int.Parse(curSysY) * 100).ToString().PadLeft(2, '0'));
                //月
                byte[] mBuffer = asciiEncoding.GetBytes(date.Month.ToString().PadLeft(2, '0'));
                //日
                byte[] dBuffer = asciiEncoding.GetBytes(date.Day.ToString().PadLeft(2, '0'));
                //时
                byte[] hBuffer = asciiEncoding.GetBytes(date.Hour.ToString().PadLeft(2, '0'));
                //分
                byte[] minBuffer = asciiEncoding.GetBytes(date.Minute.ToString().PadLeft(2, '0'));
                //秒
                byte[] sBuffer = asciiEncoding.GetBytes(date.Second.ToString().PadLeft(2, '0'));

                // Sizes are two ASCII bytes per field: for example, YMDHMS has six fields and so
                // 12 bytes.
                byte[] yArray = new byte[2];
                byte[] ymArray = new byte[4];
                byte[] hmArray = new byte[4];
                byte[] mdArray = new byte[4];
                byte[] ymdArray = new byte[6];
                byte[] hmsArray = new byte[6];
                byte[] ymdhArray = new byte[8];
                byte[] ymdhmArray = new byte[10];
                byte[] ymdhmsArray = new byte[12];

                //年
                Array.Copy(yBuffer, yArray, yBuffer.Length);

                //年月
                Array.Copy(yBuffer, ymArray, yBuffer.Length);
                Array.Copy(mBuffer, 0, ymArray, 2, yBuffer.Length);

                //年月日
                Array.Copy(ymArray, ymdArray, ymArray.Length);
                Array.Copy(dBuffer, 0, ymdArray, 4, dBuffer.Length);

                //年月日时
                Array.Copy(ymdArray, ymdhArray, ymdArray.Length);
                Array.Copy(hBuffer, 0, ymdhArray, 6, hBuffer.Length);

                //年月日时分
                Array.Copy(ymdhArray, ymdhmArray, ymdhArray.Length);
                Array.Copy(minBuffer, 0, ymdhmArray, 8, minBuffer.Length);

                //年月日时分秒
                Array.Copy(ymdhmArray, ymdhmsArray, ymdhmArray.Length);
                Array.Copy(sBuffer, 0, ymdhmsArray, 10, sBuffer.Length);

                //时分
                Array.Copy(hBuffer, hmArray, hBuffer.Length);
                Array.Copy(minBuffer, 0, hmArray, 2, minBuffer.Length);

                //月日
                Array.Copy(mBuffer, mdArray, mBuffer.Length);
                Array.Copy(dBuffer, 0, mdArray, 2, dBuffer.Length);

                //时分秒
                Array.Copy(hmArray, hmsArray, hmArray.Length);
                Array.Copy(sBuffer, 0, hmsArray, 4, sBuffer.Length);

                // Types without a case, such as H, fall to default and get all 12 bytes. Example:
                // 2024-03-05 14:07:09 with YMDHMS gives the ASCII text "240305140709".
                switch (type)
                {
                    case DateTimeType.Y:
                        return yArray;
                    case DateTimeType.YM:
                        return ymArray;
                    case DateTimeType.YMD:
                        return ymdArray;
                    case DateTimeType.MD:
                        return mdArray;
                    case DateTimeType.YMDH:
                        return ymdhArray;
                    case DateTimeType.YMDHM:
                        return ymdhmArray;
                    case DateTimeType.HM:
                        return hmArray;
                    case DateTimeType.HMS:
                        return hmsArray;
                    case DateTimeType.YMDHMS:
                    default:
                        return ymdhmsArray;
                }
            }
            catch (Exception ex)
            {
                // A year outside the current century gives more than two characters (1999 with a
                // 2024 clock gives "-101"). Array.Copy into the 2-byte array then throws, and the
                // method logs and returns null.
                Log.WriteLog(string.Format("转换时间到字节数组失败 原因：{0}", ex.Message), LogLevel.Debug);
                return null;
            }
        }


        //竖排（每个字节按十六进制表示十进制数字）
        public static byte[] ConvertToByteArrayV2(this DateTime date, DateTimeType type)
        {
            // Same century offset as the ASCII version, but each decimal field's text is parsed as
            // hex, so 24 becomes 0x24. Example: 2024-03-05 14:07:09 gives 0x24 0x03 0x05 0x14 0x07
            // 0x09. A year outside 0–99 makes Convert.ToByte throw, so the method returns null.
            try
            {
                string curSysY = string.Empty; //当前系统时间前2位
                //根据当前系统时间年份 获取对应的年份后2位
                //当前系统时间年份
                string tmpSysYear = DateTime.Now.Year.ToString();
                for (int i = 0; i < tmpSysYear.Length - 2; i++)
                {
                    curSysY += tmpSysYear[i].ToString();
                }
                //年
                byte yTmp = Convert.ToByte((date.Year - int.Parse(curSysY) * 100).ToString(), 16);
                //月
                byte mTmp = Convert.ToByte((date.Month).ToString(), 16);
                //日
                byte dTmp = Convert.ToByte((date.Day).ToString(), 16);
                //时
                byte hTmp = Convert.ToByte((date.Hour).ToString(), 16);
                //分
                byte minTmp = Convert.ToByte((date.Minute).ToString(), 16);
                //秒
                byte sTmp = Convert.ToByte((date.Second).ToString(), 16);

                //年
                byte[] yArray = new byte[] { yTmp };
                byte[] ymArray = new byte[] { yTmp, mTmp };
                byte[] hmArray = new byte[] { hTmp, minTmp };
                byte[] mdArray = new byte[] { mTmp, dTmp };
                byte[] ymdArray = new byte[] { yTmp, mTmp, dTmp};
                byte[] hmsArray = new byte[] { hTmp, minTmp, sTmp };
                byte[] ymdhArray = new byte[] { yTmp, mTmp, dTmp,hTmp };
                byte[] ymdhmArray = new byte[] { yTmp, mTmp, dTmp, hTmp, minTmp };
                byte[] ymdhmsArray = new byte[] { yTmp, mTmp, dTmp, hTmp, minTmp, sTmp };

                // Field order matches the ASCII version: unlisted types get all six bytes.
                switch (type)
                {
                    case DateTimeType.Y:
                        return yArray;
                    case DateTimeType.YM:
                        return ymArray;
                    case DateTimeType.YMD:
                        return ymdArray;
                    case DateTimeType.MD:
                        return mdArray;
                    case DateTimeType.YMDH:
                        return ymdhArray;
                    case DateTimeType.YMDHM:
                        return ymdhmArray;
                    case DateTimeType.HM:
                        return hmArray;
                    case DateTimeType.HMS:
                        return hmsArray;
                    case DateTimeType.YMDHMS:
                    default:
                        return ymdhmsArray;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("转换时间到字节数组失败 原因：{0}", ex.Message), LogLevel.Debug);
                return null;
            }
        }

        /// <summary>
        /// 转换时间到字节数组
        /// </summary>
        /// <param name="date"></param>
        /// <param name="datetype"></param>
        /// <returns></returns>
        public static byte[] ConvertToByteArray(this TimeSpan date, DateTimeType type)
        {
            // Only the Hours, Minutes and Seconds components are written, so whole days in the
            // TimeSpan are dropped. Example: 1.02:05:00 with HM gives "0205".
            try
            {
                //小时
                var asciiEncoding = System.Text.Encoding.ASCII;
                byte[] hBuffer = asciiEncoding.GetBytes(date.Hours.ToString().PadLeft(2, '0'));
                //分
                byte[] minBuffer = asciiEncoding.GetBytes(date.Minutes.ToString().PadLeft(2, '0'));
                //秒
                byte[] sBuffer = asciiEncoding.GetBytes(date.Seconds.ToString().PadLeft(2, '0'));
                //时
                byte[] hourBuffer = new byte[2];
                //时分
                byte[] hourMinBuffer = new byte[4];
                //时分秒
                byte[] hourMinSecBuffer = new byte[6];
                //时
                Array.Copy(hBuffer, hourBuffer, hBuffer.Length);
                //时分
                Array.Copy(hBuffer, hourMinBuffer, hBuffer.Length);
                Array.Copy(minBuffer, 0, hourMinBuffer, 2, minBuffer.Length);
                //时分秒
                Array.Copy(hourMinBuffer, hourMinSecBuffer, hourMinBuffer.Length);
                Array.Copy(sBuffer, 0, hourMinSecBuffer, 4, sBuffer.Length);
                // H gives 2 bytes and HM gives 4. HMS and any other type give 6.
                switch (type)
                {
                    case DateTimeType.H:
                        return hourBuffer;
                    case DateTimeType.HM:
                        return hourMinBuffer;
                    case DateTimeType.HMS:
                    default:
                        return hourMinSecBuffer;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("转换时间到字节数组失败 原因：{0}", ex.Message), LogLevel.Debug);
                return null;
            }
        }

        //广州道闸、停车柜： 1小时（60分钟） = 60（16进制）
        public static byte[] ConvertToByteArrayV2(this TimeSpan date, DateTimeType type)
        {
            // One hex-digit byte per field, so 1 h 30 min becomes 0x01 0x30 and sixty minutes
            // would be 0x60.
            try
            {
                //小时
                byte hTmp = Convert.ToByte((date.Hours).ToString(), 16);

                //分
                byte minTmp = Convert.ToByte((date.Minutes).ToString(), 16);
                //秒
                byte sTmp = Convert.ToByte((date.Seconds).ToString(), 16);
                //时
                byte[] hourBuffer = new byte[] { hTmp };
                //时分
                byte[] hourMinBuffer = new byte[]{ hTmp,minTmp};
                //时分秒
                byte[] hourMinSecBuffer = new byte[] { hTmp, minTmp, sTmp };
                switch (type)
                {
                    case DateTimeType.H:
                        return hourBuffer;
                    case DateTimeType.HM:
                        return hourMinBuffer;
                    case DateTimeType.HMS:
                    default:
                        return hourMinSecBuffer;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("转换时间到字节数组失败 原因：{0}", ex.Message), LogLevel.Debug);
                return null;
            }
        }
        #endregion


        #region 字节数组转日期 时间无时区转换
        /// <summary>
        /// 转换字节数组到时间
        /// </summary>
        /// <param name="dateBuffer"></param>
        /// <param name="datetype"></param>
        /// <returns></returns>
        public static DateTime ConvertToDate(this byte[] dateBuffer, DateTimeType type, ref int offset)
        {
            // Decodes one byte per field by taking its hex text as decimal digits and adding 2000
            // to the year. Example: 24 03 05 14 07 09 becomes "2024-3-5 14:7:9", which parses to
            // 2024-03-05 14:07:09.
            try
            {
                int readIndex = offset;
                DateTime dateTime = DateTime.Now;
                // The offset is advanced before the buffer is checked or read, so it moves by the
                // field count even when nothing is decoded or the parse fails.
                switch (type)
                {
                    case DateTimeType.Y:
                        offset += 1;
                        break;
                    case DateTimeType.YM:
                        offset += 2;
                        break;
                    case DateTimeType.YMD:
                        offset += 3;
                        break;
                    case DateTimeType.YMDH:
                        offset += 4;
                        break;
                    case DateTimeType.YMDHM:
                        offset += 5;
                        break;
                    case DateTimeType.YMDHMS:
                    // MD, H, HM, HMS and any other unlisted type are consumed and parsed as six
                    // YMDHMS bytes.
                    default:
                        offset += 6;
                        break;
                }
                int yearInt;
                // A null or empty buffer, or a year byte with a hex letter (0x1A gives "1A"),
                // skips decoding and returns the DateTime.Now set above. A readIndex past the end
                // throws and ends in MinValue.
                if (dateBuffer != null && dateBuffer.Length > 0 && int.TryParse(dateBuffer[readIndex].ToString("X"), out yearInt))
                {
                    int year = yearInt + 2000;
                    switch (type)
                    {
                        case DateTimeType.Y:
                            dateTime = new DateTime(year, 1, 1);
                            break;
                        case DateTimeType.YM:
                            string month = dateBuffer[readIndex + 1].ToString("X");
                            // A failed TryParse leaves dateTime at DateTime.MinValue, so an
                            // invalid month such as 0x13 returns MinValue after logging.
                            if (!DateTime.TryParse(string.Format("{0}-{1}-1 0:0:0", year, month), out dateTime))
                            {
                                Log.WriteLog(string.Format("转换字节数组到时间失败"), LogLevel.Debug);
                            }
                            break;
                        case DateTimeType.YMD:
                            month = dateBuffer[readIndex + 1].ToString("X");
                            string day = dateBuffer[readIndex + 2].ToString("X");
                            if (!DateTime.TryParse(string.Format("{0}-{1}-{2} 0:0:0", year, month, day), out dateTime))
                            {
                                Log.WriteLog(string.Format("转换字节数组到时间失败"), LogLevel.Debug);
                            }
                            break;
                        case DateTimeType.YMDH:
                            month = dateBuffer[readIndex + 1].ToString("X");
                            day = dateBuffer[readIndex + 2].ToString("X");
                            string hour = dateBuffer[readIndex + 3].ToString("X");
                            if (!DateTime.TryParse(string.Format("{0}-{1}-{2} {3}:0:0", year, month, day, hour), out dateTime))
                            {
                                Log.WriteLog(string.Format("转换字节数组到时间失败"), LogLevel.Debug);
                            }
                            break;
                        case DateTimeType.YMDHM:
                            month = dateBuffer[readIndex + 1].ToString("X");
                            day = dateBuffer[readIndex + 2].ToString("X");
                            hour = dateBuffer[readIndex + 3].ToString("X");
                            string min = dateBuffer[readIndex + 4].ToString("X");
                            if (!DateTime.TryParse(string.Format("{0}-{1}-{2} {3}:{4}:0", year, month, day, hour, min), out dateTime))
                            {
                                Log.WriteLog(string.Format("转换字节数组到时间失败"), LogLevel.Debug);
                            }
                            break;
                        case DateTimeType.YMDHMS:
                        default:
                            month = dateBuffer[readIndex + 1].ToString("X");
                            day = dateBuffer[readIndex + 2].ToString("X");
                            hour = dateBuffer[readIndex + 3].ToString("X");
                            min = dateBuffer[readIndex + 4].ToString("X");
                            string s = dateBuffer[readIndex + 5].ToString("X");
                            if (!DateTime.TryParse(string.Format("{0}-{1}-{2} {3}:{4}:{5}", year, month, day, hour, min, s), out dateTime))
                            {
                                Log.WriteLog(string.Format("转换字节数组到时间失败"), LogLevel.Debug);
                            }
                            break;
                    }
                }

                return dateTime;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("转换字节数组到时间失败 原因：{0}", ex.Message), LogLevel.Debug);
                // Reached mainly when readIndex + n runs past the buffer end; the offset has
                // already been advanced.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// 转换字节数组到时间
        /// </summary>
        /// <param name="date"></param>
        /// <param name="datetype"></param>
        /// <returns></returns>
        public static TimeSpan ConvertToTimeSpan(this byte[] dateBuffer, DateTimeType type, ref int offset)
        {
            // Reads at the current offset and advances by the number of fields actually read. A
            // null or empty buffer, or an unlisted type, returns Zero with the offset unchanged.
            try
            {
                var times = TimeSpan.Zero;
                if (dateBuffer != null && dateBuffer.Length > 0)
                {
                    switch (type)
                    {
                        case DateTimeType.H:
                            string h = dateBuffer[offset].ToString("X");
                            offset += 1;
                            // The TryParse result is ignored; on failure times becomes
                            // TimeSpan.Zero.
                            TimeSpan.TryParse(string.Format("{0}:00:00", h), out times);
                            break;
                        case DateTimeType.HM:
                            // 0xFF in hour or minute is read as 0, so FF 30 gives 0:30:00.
                            h = dateBuffer[offset] != 0xFF ? dateBuffer[offset].ToString("X") : "0";
                            string m = dateBuffer[offset + 1] != 0xFF ? dateBuffer[offset + 1].ToString("X") : "0";
                            offset += 2;
                            TimeSpan.TryParse(string.Format("{0}:{1}:00", h, m), out times);
                            break;
                        case DateTimeType.HMS:
                            h = dateBuffer[offset].ToString("X");
                            m = dateBuffer[offset + 1].ToString("X");
                            string s = dateBuffer[offset + 2].ToString("X");
                            offset += 3;
                            TimeSpan.TryParse(string.Format("{0}:{1}:{2}", h, m, s), out times);
                            break;
                        default:
                            break;
                    }
                }
                return times;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("转换字节数组到时间失败 原因：{0}", ex.Message), LogLevel.Debug);
                // An index past the buffer end lands here before the offset is advanced.
                return TimeSpan.MinValue;
            }
        }

        //广州道闸、停车柜：
        public static DateTime ConvertToDateV2(this byte[] dateBuffer, DateTimeType type, ref int offset)
        {
            try
            {
                // Reads ASCII digit pairs at the offset. A null or empty buffer returns MinValue
                // with the offset unchanged.
                if (dateBuffer != null && dateBuffer.Length > 0)
                {
                    int year = 0;
                    int month = 0;
                    int day = 0;
                    int hour = 0;
                    int min = 0;
                    int second = 0;
                    // H, HM, HMS, MD and unlisted types count as six fields.
                    int fields = type == DateTimeType.Y ? 1 : type == DateTimeType.YM ? 2 : type == DateTimeType.YMD ? 3 : type == DateTimeType.YMDH ? 4 : type == DateTimeType.YMDHM ? 5 : 6;

                    // Reads ASCII digit pairs for the fields of the type until the buffer runs out. Fields that are not
                    // present stay 0, and offset advances 2 bytes per field read.
                    if (offset + 2 <= dateBuffer.Length)
                    {
                        year = Int32.Parse(Encoding.ASCII.GetString(dateBuffer, offset, 2));
                        year += 2000;
                        offset += 2;
                    }

                    if (fields >= 2 && offset + 2 <= dateBuffer.Length)
                    {
                        month = Int32.Parse(Encoding.ASCII.GetString(dateBuffer, offset, 2));
                        offset += 2;
                    }

                    if (fields >= 3 && offset + 2 <= dateBuffer.Length)
                    {
                        day = Int32.Parse(Encoding.ASCII.GetString(dateBuffer, offset, 2));
                        offset += 2;
                    }

                    if (fields >= 4 && offset + 2 <= dateBuffer.Length)
                    {
                        hour = Int32.Parse(Encoding.ASCII.GetString(dateBuffer, offset, 2));
                        offset += 2;
                    }

                    if (fields >= 5 && offset + 2 <= dateBuffer.Length)
                    {
                        min =Int32.Parse(Encoding.ASCII.GetString(dateBuffer, offset, 2));
                        offset += 2;
                    }

                    if (fields >= 6 && offset + 2 <= dateBuffer.Length)
                    {
                        second = Int32.Parse(Encoding.ASCII.GetString(dateBuffer, offset, 2));
                        offset += 2;
                    }
                  
                    // Fields that were not read stay 0. A missing month or day, or a missing year
                    // (year 0), makes the DateTime constructor throw, so a truncated buffer ends
                    // in MinValue with the offset already moved past the pairs read.
                    switch (type)
                    {
                        case DateTimeType.Y:
                            return new DateTime(year, 1, 1);
                            
                        case DateTimeType.YM:
                            return new DateTime(year, month, 1);

                        case DateTimeType.YMD:
                            return new DateTime(year, month, day);

                        case DateTimeType.YMDH:
                            return new DateTime(year, month, day, hour, 0, 0);
                            
                        case DateTimeType.YMDHM:
                            return new DateTime(year, month, day, hour, min, 0);
                            
                        case DateTimeType.YMDHMS:
                        default:
                            return new DateTime(year, month, day, hour, min, second);

                    }
                }
                return DateTime.MinValue;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("转换字节数组到时间失败 原因：{0}", ex.Message), LogLevel.Debug);
                // Non-digit pairs make Int32.Parse throw here as well, after earlier fields have
                // advanced the offset.
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// 转换字节数组到时间
        /// </summary>
        /// <param name="date"></param>
        /// <param name="datetype"></param>
        /// <returns></returns>
        public static TimeSpan ConvertToTimeV2(this byte[] dateBuffer, DateTimeType type)
        {
            try
            {
                // readByte starts at 0 and is passed by ref to each ReadASCII call. Fields are
                // taken from the start of the buffer, and no outer offset exists.
                int readByte = 0;
                if (dateBuffer != null && dateBuffer.Length > 0)
                {
                    switch (type)
                    {
                        case DateTimeType.H:
                            string h = BaseParseUtility.ReadASCII(dateBuffer, ref readByte, 2);
                            // A pair containing a NUL character is read as 0, so unset fields do
                            // not break TimeSpan.Parse.
                            h = h.Contains("\0") ? "0" : h;
                            return TimeSpan.Parse(string.Format("{0}:00:00", h));

                        case DateTimeType.HM:
                            h = BaseParseUtility.ReadASCII(dateBuffer, ref readByte, 2);
                            string m = BaseParseUtility.ReadASCII(dateBuffer, ref readByte, 2);
                            h = h.Contains("\0") ? "0" : h;
                            m = m.Contains("\0") ? "0" : m;

                            return TimeSpan.Parse(string.Format("{0}:{1}:00", h, m));

                        case DateTimeType.HMS:
                        // Unlisted types are read as three pairs. Example: "083015" gives 8:30:15.
                        default:
                            h = BaseParseUtility.ReadASCII(dateBuffer, ref readByte, 2);
                            m = BaseParseUtility.ReadASCII(dateBuffer, ref readByte, 2);
                            string s = BaseParseUtility.ReadASCII(dateBuffer, ref readByte, 2);
                            h = h.Contains("\0") ? "0" : h;
                            m = m.Contains("\0") ? "0" : m;
                            s = s.Contains("\0") ? "0" : s;

                            return TimeSpan.Parse(string.Format("{0}:{1}:{2}", h, m, s));
                    }
                }
                return TimeSpan.MinValue;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("转换字节数组到时间失败 原因：{0}", ex.Message), LogLevel.Debug);
                // TimeSpan.Parse throws on text such as "8x", and that ends here as MinValue.
                return TimeSpan.MinValue;
            }
        }

        #endregion

        #region BCD与密码之间的转换
         /// <summary>
        /// 转换BCD到密码
        /// </summary>
        /// <param name="dateBuffer"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static UInt32 BCDToPassword(this byte[] dateBuffer, ref int offset, int length, string replaceStr = "")
        {
            // Each byte becomes two lowercase hex digits. replaceStr is removed in both cases, and
            // the rest is parsed as a decimal number. Example: 12 34 56 FF with "f" gives
            // "123456ff", then "123456", then 123456.
            if (dateBuffer != null && dateBuffer.Length > 0)
            {
                var pwd = 0x00u;
                string tmpPwd = string.Empty;
                var buffer = dateBuffer.ReadByteArray(ref offset, length);
                buffer.ToList().ForEach(o =>
                {
                    tmpPwd += Convert.ToString(o, 16).PadLeft(2, '0');
                }
                );
                if (!string.IsNullOrWhiteSpace(replaceStr))
                {
                    //替换掉指定字符（如f）
                    tmpPwd = tmpPwd.Replace(replaceStr.ToUpper(), "").Replace(replaceStr.ToLower(), "");
                }
                // On failure TryParse sets pwd to 0, so both branches return 0 for text with
                // letters or values above uint.MaxValue. For example, "123456ff" with no
                // replaceStr gives 0.
                if (UInt32.TryParse(tmpPwd, out pwd))
                {
                    return pwd;
                }
                else
                {
                    return pwd;
                }
            }
            return 0x00u;
        }

        /// <summary>
        /// 转换BCD到密码
        /// </summary>
        /// <param name="dateBuffer"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string BCDToPassword(this byte[] dateBuffer, ref int offset, int length)
        {
            string password = string.Empty;
            // Builds the same lowercase hex text and strips every f, including ones inside a byte
            // such as 0x1F. Example: 12 34 FF FF gives "1234".
            if (dateBuffer != null && dateBuffer.Length > 0)
            {
                var buffer = dateBuffer.ReadByteArray(ref offset, length);
                buffer.ToList().ForEach(o =>
                {
                    password += Convert.ToString(o, 16).PadLeft(2, '0');
                }
                );
                //去除"f"
                if (password.ToUpper() != "FFFFFFFF")
                {
                    password = password.Replace("F", "").Replace("f", "");
                }
                return password;
            }
            return password;
        }
        /// <summary>
        ///  转换密码到BCD
        /// </summary>
        /// <param name="dateBuffer"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static void PasswordToBCD(this Stream stream, uint password)
        {
            if (stream != null)
            {
                // The decimal digits are padded with F to eight characters, and each pair is
                // written as one byte. Example: 1234 gives 0x12 0x34 0xFF 0xFF. Digits past the
                // eighth are not written.
                byte[] buffer = new byte[4];
                string tmp = password.ToString().PadRight(8, 'F');
                buffer[0] = Convert.ToByte(tmp.Substring(0, 2), 16);
                buffer[1] = Convert.ToByte(tmp.Substring(2, 2), 16);
                buffer[2] = Convert.ToByte(tmp.Substring(4, 2), 16);
                buffer[3] = Convert.ToByte(tmp.Substring(6, 2), 16);
                stream.WriteByteArrayV2(buffer);
            }
        }

        /// <summary>
        ///  转换密码到BCD
        /// </summary>
        /// <param name="dateBuffer"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static void PasswordToBCD(this Stream stream, string password)
        {
            if (stream != null)
            {
                byte[] buffer = new byte[4];
                // A two-argument call binds to this overload rather than the one with an optional
                // length, because C# prefers the candidate with no omitted optional parameters.
                // Non-hex characters make Convert.ToByte throw out of the method.
                string tmp = password.PadRight(8, 'F');
                buffer[0] = Convert.ToByte(tmp.Substring(0, 2), 16);
                buffer[1] = Convert.ToByte(tmp.Substring(2, 2), 16);
                buffer[2] = Convert.ToByte(tmp.Substring(4, 2), 16);
                buffer[3] = Convert.ToByte(tmp.Substring(6, 2), 16);
                stream.WriteByteArrayV2(buffer);
            }
        }

        /// <summary>
        /// Pads on the right with '0' instead of F. Example: "1234" with length 4 gives 12 34 00
        /// 00, and characters past length*2 are dropped.
        /// </summary>
        public static void PasswordToBCD(this Stream stream, string password, int length = 4)
        {
            if (stream != null)
            {
                byte[] buffer = new byte[length];
                string tmp = password.PadRight(length * 2, '0');
                for (int i = 0; i < length; ++i)
                {
                    buffer[i] = Convert.ToByte(tmp.Substring(i * 2, 2), 16);
                }
                stream.WriteByteArrayV2(buffer);
            }
        }

        /// <summary>
        /// Pads on the left, so the digits are right-aligned. Example: "1234" with length 4 gives
        /// 00 00 12 34, while "123456" with length 2 keeps only the leading 0x12 0x34.
        /// </summary>
        public static void PasswordToBCDRev(this Stream stream, string password, int length = 4)
        {
            if (stream != null)
            {
                byte[] buffer = new byte[length];
                string tmp = password.PadLeft(length * 2, '0');
                for (int i = 0; i < length; ++i)
                {
                    buffer[i] = Convert.ToByte(tmp.Substring(i * 2, 2), 16);
                }
                stream.WriteByteArrayV2(buffer);
            }
        }
        #endregion

        #region 卡号与字节数组之间的转换
        /// <summary>
        /// 转换卡号到字节数组
        /// </summary>
        /// <param name="date"></param>
        /// <param name="datetype"></param>
        /// <returns></returns>
        public static void CardNoToByteArray(this Stream stream, string cardNo)
        {
            try
            {
                // The reversed GetBytes output is big-endian on a little-endian machine, and bytes
                // 3–7 are its low five bytes. Example: 123456789 (0x075BCD15) gives 00 07 5B CD
                // 15. Numbers of 2^40 or more lose their high bytes.
                if (stream != null)
                {
                    byte[] cardBuffer = new byte[5];
                    var byteCardNo = BitConverter.GetBytes(UInt64.Parse(cardNo));
                    Array.Reverse(byteCardNo);
                    Array.Copy(byteCardNo, 3, cardBuffer, 0, cardBuffer.Length);
                    stream.WriteByteArrayV2(cardBuffer);
                }
            }
            catch (Exception ex)
            {
                // Non-numeric or overflowing card text still writes five zero bytes, so the frame
                // length is kept.
                stream.WriteByteArrayV2(new byte[5]);
                Log.WriteLog(string.Format("CardNoToByteArray异常 卡号：{0} 原因：{1}", cardNo, ex.Message)
                    , LogLevel.Debug);
            }

        }
        /// <summary>
        /// 转换卡号到字节数组(波门专用，长度9，首字节为0)
        /// </summary>
        /// <param name="date"></param>
        /// <param name="datetype"></param>
        /// <returns></returns>
        public static void CardNoToByteArrayBM(this Stream stream, string cardNo)
        {
            try
            {
                if (stream != null)
                {
                    // Writes a zero byte, then all eight big-endian bytes. Example: 123456789
                    // gives 00 00 00 00 00 07 5B CD 15. Failure writes nine zeros.
                    byte[] cardBuffer = new byte[9];
                    var byteCardNo = BitConverter.GetBytes(UInt64.Parse(cardNo));
                    Array.Reverse(byteCardNo);
                    Array.Copy(byteCardNo, 0, cardBuffer, 1, byteCardNo.Length);
                    stream.WriteByteArrayV2(cardBuffer);
                }
            }
            catch (Exception ex)
            {
                stream.WriteByteArrayV2(new byte[9]);
                Log.WriteLog(string.Format("CardNoToByteArrayBM异常 卡号：{0} 原因：{1}", cardNo, ex.Message)
                    , LogLevel.Debug);
            }
        }

        /// <summary>
        /// 转换字节数组到卡号
        /// </summary>
        /// <param name="date"></param>
        /// <param name="datetype"></param>
        /// <returns></returns>
        public static string ByteArrayToCardNo(this byte[] dateBuffer, ref int offset, int length, string replaceStr = "")
        {
            if (dateBuffer != null && dateBuffer.Length > 0)
            {
                // Reverses the big-endian bytes and places them at the low end of an 8-byte
                // little-endian value. Example: 00 07 5B CD 15 with length 5 gives 123456789. A
                // length above 8 makes Array.Copy throw out of the method.
                byte[] cardbuffer = new byte[8];
                var buffer = dateBuffer.ReadByteArray(ref offset, length);
                Array.Reverse(buffer);
                Array.Copy(buffer, cardbuffer, buffer.Length);
                string strReul= BitConverter.ToUInt64(cardbuffer, 0).ToString();
                // Numbers longer than ten digits are returned as an empty string.
                return strReul.Length > 10 ? "" : strReul;
            }
            return string.Empty;
        }

        /// <summary>
        /// 转换字节数组到卡号
        /// </summary>
        /// <param name="date"></param>
        /// <param name="datetype"></param>
        /// <returns></returns>
        public static string ByteArrayToCardNoBM(this byte[] dateBuffer, ref int offset, int length, string replaceStr = "")
        {
            if (dateBuffer != null && dateBuffer.Length > 0)
            {
                // Only the first four bytes of the reversed buffer are kept, that is the last four
                // read. For the nine-byte CardNoToByteArrayBM layout of 123456789 this gives 07 5B
                // CD 15, which is 123456789. A length below 4 throws.
                byte[] cardbuffer = new byte[4];
                var buffer = dateBuffer.ReadByteArray(ref offset, length);
                Array.Reverse(buffer);
                Array.Copy(buffer, cardbuffer, cardbuffer.Length);
                string strReul = BitConverter.ToUInt32(cardbuffer, 0).ToString();
                return strReul.Length > 10 ? "" : strReul;
            }
            return string.Empty;
        }

        #endregion

        #region 字符串与时间格式相关
        public static DateTime ConvertDateTime(this string ts)
        {
            try
            {
                double result;
                // Takes the text as seconds since 1970-01-01. The epoch has Unspecified kind,
                // which ToLocalTime treats as UTC, so the result is local time. Example: "0" on a
                // UTC+8 machine gives 1970-01-01 08:00. Non-numeric text gives MinValue.
                if (Double.TryParse(ts, out result))
                {
                    DateTime timeTemp = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    return timeTemp.AddSeconds(result);
                }
                return DateTime.MinValue;
            }
            catch (Exception ex)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// 时间转换处理
        /// </summary>
        /// <param name="ts"></param>
        /// <returns></returns>
        public static DateTime ConvertDateTimeV2(this string ts)
        {
            try
            {
                double result;
                if (Double.TryParse(ts, out result))
                {
                    DateTime timeTemp = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    // The extra -8 h cancels the local shift only on a UTC+8 machine, where "0"
                    // gives 1970-01-01 00:00. On other zones the result is local time minus eight
                    // hours.
                    timeTemp = timeTemp.AddHours(-8);
                    return timeTemp.AddSeconds(result);
                }
                return DateTime.MinValue;
            }
            catch (Exception ex)
            {
                return DateTime.MinValue;
            }
        }

        public static double ConvertDateTimeZone(this DateTime dtime)
        {
            // Local and Unspecified values are converted to UTC first and then measured from the
            // 1970 epoch, which makes this the inverse of ConvertDateTime.
            long unixTicks = new DateTime(1970, 1, 1).Ticks;
            //计算到1970-1-1（UTC）之间的秒数
            double totalSeconds = (dtime.ToUniversalTime().Ticks - unixTicks) / TimeSpan.TicksPerSecond;
            return totalSeconds;
        }
        #endregion
    }
}
