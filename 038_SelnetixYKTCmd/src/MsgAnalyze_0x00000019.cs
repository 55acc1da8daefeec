/*
 * Sends the grade ID list for GetYKTGradesIDs. ToBytes writes the List<int> from msgDataList[0]
 * with the generic list writer, and ToBody reads a List<int> back and appends it as the sole
 * entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000019 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdData.GetYKTGradesIDs;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // An entry of another type, for example an int array, becomes null through the as
            // cast.
            List<int> listGradesIDs=msgDataList[0] as List<int>;
            BaseParseUtility.WriteObject<List<int>, int>(stream, listGradesIDs);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<int> list = BaseParseUtility.ReadObject<List<int>,int>(bytes, ref offSet);
            msgDataList.Add(list);
        }
      
        #endregion
    }
}
