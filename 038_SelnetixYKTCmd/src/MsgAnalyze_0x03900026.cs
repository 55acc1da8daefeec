/*
 * Encodes a Request whose body is a single string taken from msgDataList[0]. ToBody reads that
 * string back with ReadString and appends it, so the list holds the same one element on both
 * sides.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.F370_390.SDK;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取特征码
    /// </summary>
    public class MsgAnalyze_0x03900026 : Selnetix.Comm.IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00390026;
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
            // This direct cast throws InvalidCastException when msgDataList[0] is not a string,
            // unlike the as casts used for object payloads; a null element passes through as null.
            strSN2 = (string)msgDataList[0];
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, strSN2);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string strSN2 = string.Empty;
            strSN2 = Selnetix.Comm.BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(strSN2);
        }
    }
}
