/*
 * Encodes and decodes a request carrying a BaseObject and a list of HolidayInfo. ToBytes writes
 * the object, then the list, from msgDataList positions 0 and 1. ToBody reads the same two fields
 * in the same order, each read starting where the previous one left offSet, and appends them to
 * msgDataList.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816008 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x005816008; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        /// List<HolidayInfo>
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            List<HolidayInfo> infoList = msgDataList[1] as List<HolidayInfo>;
             
            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
            BaseParseUtility.WriteClassList<List<HolidayInfo>, HolidayInfo>(stream, infoList);
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        /// List<HolidayInfo>
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The lambda hands instance creation to BaseObject.InstanceCreator, with whatever
            // argument ReadClassEx supplies.
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));
            List<HolidayInfo> list = BaseParseUtility.ReadClassList<List<HolidayInfo>, HolidayInfo>(bytes, ref offSet);


            msgDataList.Add(obj);
            msgDataList.Add(list);

        }
        #endregion
    }
}
