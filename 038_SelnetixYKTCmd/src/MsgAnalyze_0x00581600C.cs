/*
 * Serializes and parses a request made of a company code string and an AlarmType value. ToBytes
 * writes the string, then the enum. ToBody reads the string, then the enum, and appends both to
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
    public class MsgAnalyze_0x00581600C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00581600C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///String compCode
        /// AlarmType type
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string compCode = (string)msgDataList[0];
            AlarmType type = (AlarmType)msgDataList[1];

            BaseParseUtility.WriteObject(stream,compCode);
            BaseParseUtility.WriteObject<AlarmType>(stream, type);
        }

        /// <summary>
        ///In
        //包含信息
        ///String compCode
        /// AlarmType type
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string compCode = BaseParseUtility.ReadString(bytes, ref offSet);
            // AlarmType is read as an unsigned 16-bit number, not with the 32-bit read used for
            // the other alarm enums here, so the writer must emit it in two bytes for offSet to
            // end in the right place.
            AlarmType type = (AlarmType)BaseParseUtility.ReadUInt16(bytes, ref offSet);

            msgDataList.Add(compCode);
            msgDataList.Add(type);

        }
        #endregion
    }
}
