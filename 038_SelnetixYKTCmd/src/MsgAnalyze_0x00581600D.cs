/*
 * Carries a single BaseObject. ToBytes writes msgDataList[0] to the stream with WriteClassEx.
 * ToBody reads the object back from bytes at offSet, with ReadClassEx moving offSet past it, then
 * appends it to msgDataList.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00581600D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00581600D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The as-cast gives null when the slot holds something other than a BaseObject, and
            // that null is passed on to WriteClassEx.
            BaseObject obj = msgDataList[0] as BaseObject;

            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));

            msgDataList.Add(obj);

        }
        #endregion
    }
}
