/*
 * Handles response 0x00496003, whose ToBytes and ToBody are empty. Nothing is written to the
 * stream, offSet is left where it was, and msgDataList gets no entries.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.F396.Struct;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    //添加、更新 人员记录
    public class MsgAnalyze_0x00496003 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00496003;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Response; }
        }
    }

}
