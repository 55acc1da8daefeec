/*
 * Handles the request for message ID 0x0039000B: a file name string, an int file length and a byte
 * array of content. ToBytes writes them in that order from list indexes 0 to 2, and ToBody reads
 * them back in the same order.
 */
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using Selnetix.Comm;

using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.HCC;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd 
{
    /// <summary>
    /// 声音转文本完成请求
    /// </summary>
    public class MsgAnalyze_0x0390000B: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x0039000B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string fileName = string.Empty;
            fileName = (string)msgDataList[0]; 

            int fileLength = 0;
            // fileLength is sent exactly as given, as its own field. Nothing here derives it from
            // fileContent, so the caller keeps the two in step.
            fileLength = (int)msgDataList[1]; 

            byte[] fileContent = null;
            // This is a reference cast, so a null at index 2 passes it without throwing; a
            // non-array element throws InvalidCastException.
            fileContent = (byte[])msgDataList[2]; 

            BaseParseUtility.WriteObject(stream, fileName);
            BaseParseUtility.WriteObject(stream, fileLength);
            BaseParseUtility.WriteObject(stream, fileContent);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string fileName = string.Empty;
            fileName = BaseParseUtility.ReadString(bytes, ref offSet); 

            int fileLength = 0;
            fileLength = BaseParseUtility.ReadInt32(bytes, ref offSet); 

            byte[] fileContent = null;
            // The content is read after the name and length, and the three values are appended as
            // name, length, content.
            fileContent = BaseParseUtility.ReadByteArray(bytes, ref offSet); 
            msgDataList.Add(fileName);
            msgDataList.Add(fileLength);
            msgDataList.Add(fileContent);
        }

        #endregion
    }

}
