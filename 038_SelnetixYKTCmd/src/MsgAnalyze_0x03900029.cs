/*
 * Encodes a Request body of two strings, taken from msgDataList[0] and msgDataList[1] and written
 * one after the other. ToBody reads them with ReadString in the same order; each call moves offSet
 * past the string before it. The two strings are then appended in that order.
 */
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 设置访客权限类型
    /// </summary>
    public class MsgAnalyze_0x03900029 : Selnetix.Comm.IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00390029;
            }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Request;
            }
        }


        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            string strSN2 = string.Empty;
            string visitorTypeSN = string.Empty;
            strSN2 = (string)msgDataList[0];
            // Both elements must be strings or null; any other type makes a cast throw before
            // anything is written to the stream.
            visitorTypeSN = (string)msgDataList[1];
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, strSN2);
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, visitorTypeSN);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string strSN2 = string.Empty;
            string visitorTypeSN = string.Empty;
            strSN2 = Selnetix.Comm.BaseParseUtility.ReadString(bytes, ref offSet);
            visitorTypeSN = Selnetix.Comm.BaseParseUtility.ReadString(bytes, ref offSet);
            // Appending only after both reads keeps msgDataList unchanged if either ReadString
            // throws.
            msgDataList.Add(strSN2);
            msgDataList.Add(visitorTypeSN);
        }
    }
}
