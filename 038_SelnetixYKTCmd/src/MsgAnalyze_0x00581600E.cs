/*
 * Encodes and decodes a request made of a BaseObject and a KeyboardInfo. ToBytes writes
 * msgDataList[0], then msgDataList[1]. ToBody reads the two in that order, each starting at the
 * offSet the previous read left, and appends them to msgDataList.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00581600E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00581600E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        /// KeyboardInfo info
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            KeyboardInfo info = msgDataList[1] as KeyboardInfo;

            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
            BaseParseUtility.WriteClass<KeyboardInfo>(stream, info, true);
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        /// KeyboardInfo info
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));
            // Uses ReadClass with the same true flag that ToBytes passes to WriteClass, while the
            // BaseObject goes through the Ex variants with a creator delegate.
            KeyboardInfo info = BaseParseUtility.ReadClass<KeyboardInfo>(bytes, ref offSet, true);

            // Results are appended, so their indices match ToBytes only when the list starts
            // empty.
            msgDataList.Add(obj);
            msgDataList.Add(info);

        }
        #endregion
    }
}
