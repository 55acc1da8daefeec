/*
 * Encodes a Request body of a string, a DevToPersonnelRecord list and an Int32, in that fixed
 * order. ToBytes reads the three values from msgDataList positions 0 to 2 and writes them out.
 * ToBody decodes them in the same sequence with a shared offSet and appends them in the same
 * positions, so encoding and decoding give back the same three-element layout.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.F370_390.SDK;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 批量添加用户
    /// </summary>
    public class MsgAnalyze_0x03900028 : Selnetix.Comm.IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00390028;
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
            List<DevToPersonnelRecord> recordList = null;
            int addCardMethod = -1;
            strSN2 = (string)msgDataList[0];
            recordList = msgDataList[1] as List<DevToPersonnelRecord>;
            // msgDataList[2] must be a boxed int; unboxing a null or a value of another type
            // throws at this line, before the stream is written.
            addCardMethod = (int)msgDataList[2];
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, strSN2);
            Selnetix.Comm.BaseParseUtility.WriteClassList<List<DevToPersonnelRecord>, DevToPersonnelRecord>(stream, recordList);
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, addCardMethod);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string strSN2 = string.Empty;
            List<DevToPersonnelRecord> recordList = null;
            int addCardMethod = -1;

            strSN2 = Selnetix.Comm.BaseParseUtility.ReadString(bytes, ref offSet);
            recordList = Selnetix.Comm.BaseParseUtility.ReadClassList<List<DevToPersonnelRecord>, DevToPersonnelRecord>(bytes, ref offSet);
            // This read depends on the string and the list having been read first, because each
            // read moves offSet to the start of the next field.
            addCardMethod = Selnetix.Comm.BaseParseUtility.ReadInt32(bytes, ref offSet);
            // The appends happen only after every read has succeeded, so a failed read adds
            // nothing to msgDataList.
            msgDataList.Add(strSN2);
            msgDataList.Add(recordList);
            msgDataList.Add(addCardMethod);
        }
    }
}
