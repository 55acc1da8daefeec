/*
 * Carries one LED object for the UpdateLED request. ToBytes writes msgDataList[0] through
 * WriteClassEx<LED>. ToBody reads it back through ReadClassEx<LED> with the CreateInstance<LED>
 * factory and appends it as the only entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00003004 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdYKT.UpdateLED;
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
            // Only an LED instance survives the as cast; anything else is passed on as null.
            LED regMachine = msgDataList[0] as LED;
            BaseParseUtility.WriteClassEx<LED>(stream, regMachine);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            LED regMachine = BaseParseUtility.ReadClassEx<LED>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<LED>);
            msgDataList.Add(regMachine);
        }
      
        #endregion
    }
}
