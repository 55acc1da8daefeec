/*
 * Serializes request message 0x00804012 as a BaseObject followed by a ReadCardSoundInfo, and
 * parses it back. ToBody consumes the bytes in the same order ToBytes writes them and leaves
 * offSet just past the second object.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804012 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804012;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            ReadCardSoundInfo softSwitch = msgDataList[1] as ReadCardSoundInfo;

            stream.WriteClassEx(obj);
            stream.WriteClass(softSwitch, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Reading the BaseObject first is required; swapping the two reads would start the
            // ReadCardSoundInfo at the wrong offset.
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            ReadCardSoundInfo softSwitch = bytes.ReadClass<ReadCardSoundInfo>(ref offSet, true);

            msgDataList.Add(obj);
            msgDataList.Add(softSwitch);
        }
        #endregion
    }
}
