/*
 * Serializes request message 0x00804010 as a BaseObject followed by a PersonnelCountInfo, and
 * parses it back into msgDataList. The reads in ToBody must follow the write order in ToBytes,
 * because each read starts at the offSet the previous one left.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804010 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804010;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            PersonnelCountInfo softSwitch = msgDataList[1] as PersonnelCountInfo;

            stream.WriteClassEx(obj);
            // The second argument true is passed here and again in ToBody's ReadClass, so the two
            // calls stay paired.
            stream.WriteClass(softSwitch, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            PersonnelCountInfo softSwitch = bytes.ReadClass<PersonnelCountInfo>(ref offSet, true);

            msgDataList.Add(obj);
            msgDataList.Add(softSwitch);
        }
        #endregion
    }
}
