/*
 * Handles a request that carries a BaseObject plus five settings: keyboard, interlocking,
 * personnel count, main engine and read-card sound. ToBytes takes the six values from msgDataList
 * indices 0 to 5 and writes them in that order. ToBody reads them back in exactly that order from
 * bytes, advancing offSet after each, and appends them to msgDataList. The fields sit back to back
 * with nothing marking where each begins, so reordering or inserting one on only one side shifts
 * every later read.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816009 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x005816009; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        /// KeyboardInfo keyboard
        ///InterlockingInfo interlocking
        ///PersonnelCountInfo personnelCount
        ///MainEngineInfo mainEngine
        ///ReadCardSoundInfo readCardSound
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;

            // Each as-cast yields null instead of throwing when a slot holds another type, so a
            // misplaced item reaches WriteClass as null; a list shorter than six items throws
            // ArgumentOutOfRangeException.
            KeyboardInfo keyboard = msgDataList[1] as KeyboardInfo;
            InterlockingInfo interlocking = msgDataList[2] as InterlockingInfo;
            PersonnelCountInfo personnelCount = msgDataList[3] as PersonnelCountInfo;
            MainEngineInfo mainEngine = msgDataList[4] as MainEngineInfo;
            ReadCardSoundInfo readCardSound = msgDataList[5] as ReadCardSoundInfo;

            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
            // Each WriteClass here and each matching ReadClass in ToBody passes true; keep the
            // flags paired when editing either side.
            BaseParseUtility.WriteClass<KeyboardInfo>(stream, keyboard, true);
            BaseParseUtility.WriteClass<InterlockingInfo>(stream, interlocking, true);
            BaseParseUtility.WriteClass<PersonnelCountInfo>(stream, personnelCount, true);
            BaseParseUtility.WriteClass<MainEngineInfo>(stream, mainEngine, true);
            BaseParseUtility.WriteClass<ReadCardSoundInfo>(stream, readCardSound, true);
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        /// KeyboardInfo keyboard
        ///InterlockingInfo interlocking
        ///PersonnelCountInfo personnelCount
        ///MainEngineInfo mainEngine
        ///ReadCardSoundInfo readCardSound
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));
            KeyboardInfo keyboard = BaseParseUtility.ReadClass<KeyboardInfo>(bytes, ref offSet, true);
            InterlockingInfo interlocking = BaseParseUtility.ReadClass<InterlockingInfo>(bytes, ref offSet, true);
            PersonnelCountInfo personnelCount = BaseParseUtility.ReadClass<PersonnelCountInfo>(bytes, ref offSet, true);
            MainEngineInfo mainEngine = BaseParseUtility.ReadClass<MainEngineInfo>(bytes, ref offSet, true);
            ReadCardSoundInfo readCardSound = BaseParseUtility.ReadClass<ReadCardSoundInfo>(bytes, ref offSet, true);

            // Results are appended, so the caller's list should start empty for them to occupy
            // indices 0 to 5, as ToBytes expects.
            msgDataList.Add(obj);
            msgDataList.Add(keyboard);
            msgDataList.Add(interlocking);
            msgDataList.Add(personnelCount);
            msgDataList.Add(mainEngine);
            msgDataList.Add(readCardSound);

        }
        #endregion
    }
}
