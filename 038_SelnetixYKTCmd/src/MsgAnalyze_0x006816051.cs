/*
 * Sends a single BHCommDoor as the request body with the Ex class writer, and reads it back with
 * ReadClassEx, which is given the InstanceCreator factory for BHCommDoor. The decoded door is the
 * only value appended.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816051 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 设置门状态为自动门
        /// </summary>
        public int MsgID
        {
            get { return 0x006816051; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            BHCommDoor door = msgDataList[0] as BHCommDoor;

            BaseParseUtility.WriteClassEx(stream, door);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //获取设置结果
            BHCommDoor door = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(door);
        }
        #endregion
    }
}
