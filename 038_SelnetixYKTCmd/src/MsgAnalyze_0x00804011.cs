/*
 * Converts request message 0x00804011 between msgDataList and bytes: a BaseObject then a
 * MainEngineInfo held in the variable softSwitch. ToBody reads both in write order, advancing
 * offSet, and appends them at indexes 0 and 1.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804011 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804011;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            // A wrong type at index 1 becomes null through as rather than throwing, and that null
            // is handed on to WriteClass.
            MainEngineInfo softSwitch = msgDataList[1] as MainEngineInfo;

            stream.WriteClassEx(obj);
            stream.WriteClass(softSwitch, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            MainEngineInfo softSwitch = bytes.ReadClass<MainEngineInfo>(ref offSet, true);

            msgDataList.Add(obj);
            msgDataList.Add(softSwitch);
        }
        #endregion
    }
}
