/*
 * Carries message 0xF005 of type YKT_Tcp: two BaseObjects in Ex class form from slots 0 and 1,
 * encoded one after the other and decoded in that order onto the end of the list.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F005 : IMsgAnalyze
    {
        public int MsgID { get { return 0xF005; } }

        public MsgType MsgType { get { return MsgType.YKT_Tcp; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Both slots use as, so either value may reach WriteClassEx as null if it is not a
            // BaseObject.
            BaseObject baseObject = msgDataList[0] as BaseObject;
            BaseObject ykt = msgDataList[1] as BaseObject;
            BaseParseUtility.WriteClassEx(stream, baseObject);
            BaseParseUtility.WriteClassEx(stream, ykt);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject baseObject = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            BaseObject ykt = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            msgDataList.Add(baseObject);
            msgDataList.Add(ykt);
        }
    }

}
