/*
 * Serializes and parses a request made of a BaseObject and a BHCommDoor. ToBytes writes
 * msgDataList[0] and msgDataList[1] with WriteClassEx. ToBody reverses this with ReadClassEx,
 * reading in the same order, and adds the two results to msgDataList.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816017 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x005816017; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        /// BHCommDoor door
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            BHCommDoor door = msgDataList[1] as BHCommDoor;

            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
            // The door follows the BaseObject directly in the stream, so ToBody must read the
            // object first.
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, door);
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        /// BHCommDoor door
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));
            // The creator delegate is called with BHCommDoor as its type argument, matching the
            // declared variable.
            BHCommDoor door = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BHCommDoor>(p));

            msgDataList.Add(obj);
            msgDataList.Add(door);

        }
        #endregion
    }
}
