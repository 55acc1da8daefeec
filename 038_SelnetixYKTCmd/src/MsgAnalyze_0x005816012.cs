/*
 * Converts a request made of a BaseObject and a ReadCardSoundInfo to bytes and back. ToBytes takes
 * them from msgDataList indices 0 and 1 and writes them in that order. ToBody reads them back in
 * the same order from bytes, advancing offSet, and appends them to msgDataList.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816012 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x005816012; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        /// ReadCardSoundInfo info
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            // A slot holding another type becomes null here rather than raising an exception.
            ReadCardSoundInfo info = msgDataList[1] as ReadCardSoundInfo;

            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
            BaseParseUtility.WriteClass<ReadCardSoundInfo>(stream, info, true);
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        /// ReadCardSoundInfo info
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));
            // Starts reading at the offset where the BaseObject ended, with the same true flag
            // used on the write side.
            ReadCardSoundInfo info = BaseParseUtility.ReadClass<ReadCardSoundInfo>(bytes, ref offSet, true);

            msgDataList.Add(obj);
            msgDataList.Add(info);

        }
        #endregion
    }
}
