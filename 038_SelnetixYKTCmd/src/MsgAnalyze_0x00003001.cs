/*
 * Sends one LED object for the UploadLED request. ToBytes writes msgDataList[0] with WriteClassEx.
 * ToBody reads it with ReadClassEx, passing BaseObject.InstanceCreator.CreateInstance<LED> as the
 * factory, and appends the result as the only entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00003001 : IMsgAnalyze
    {
        #region IMsgAnalyze Members
        public int MsgID
        {
            get
            {
                return (int)CmdYKT.UploadLED;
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
            // Any entry that is not an LED becomes null through the as cast before being written.
            LED led = msgDataList[0] as LED;
            BaseParseUtility.WriteClassEx(stream,led);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
           LED regMachine = BaseParseUtility.ReadClassEx<LED>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<LED>);
            msgDataList.Add(regMachine);
        }
      
        #endregion
    }
}
