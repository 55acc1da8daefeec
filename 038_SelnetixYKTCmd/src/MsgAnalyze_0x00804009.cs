/*
 * Carries a BaseObject followed by five settings objects: keyboard, interlocking, personnel count,
 * main engine and read-card sound information. ToBytes takes them from list slots 0 to 5 and
 * writes each in turn. ToBody reads them back in the same order through one shared offSet, then
 * appends them in slot order. Only the action goes through the Ex variants with an instance
 * creator; the five info objects use plain WriteClass and ReadClass<T>, and each write is matched
 * by a read of the same family.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804009 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00804009;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            BaseObject action = msgDataList[0] as BaseObject;
            // Each slot uses an `as` cast, so a wrong type in slots 1 to 5 becomes null here
            // rather than throwing.
            KeyboardInfo keyboardInfo = msgDataList[1] as KeyboardInfo;
            InterlockingInfo interlockingInfo = msgDataList[2] as InterlockingInfo;
            PersonnelCountInfo personnelCountInfo = msgDataList[3] as PersonnelCountInfo;
            MainEngineInfo mainEngineInfo = msgDataList[4] as MainEngineInfo;
            ReadCardSoundInfo readCardSoundInfo = msgDataList[5] as ReadCardSoundInfo;

            BaseParseUtility.WriteClassEx(stream, action);
            BaseParseUtility.WriteClass(stream, keyboardInfo);
            BaseParseUtility.WriteClass(stream, interlockingInfo);
            BaseParseUtility.WriteClass(stream, personnelCountInfo);
            BaseParseUtility.WriteClass(stream, mainEngineInfo);
            BaseParseUtility.WriteClass(stream, readCardSoundInfo);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject action = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The read order must mirror the write order in ToBytes, with keyboard first and
            // read-card sound last, because all reads advance the same offSet.
            KeyboardInfo keyboardInfo = BaseParseUtility.ReadClass<KeyboardInfo>(bytes, ref offSet);
            InterlockingInfo interlockingInfo = BaseParseUtility.ReadClass<InterlockingInfo>(bytes, ref offSet);
            PersonnelCountInfo personnelCountInfo = BaseParseUtility.ReadClass<PersonnelCountInfo>(bytes, ref offSet);
            MainEngineInfo mainEngineInfo = BaseParseUtility.ReadClass<MainEngineInfo>(bytes, ref offSet);
            ReadCardSoundInfo readCardSoundInfo = BaseParseUtility.ReadClass<ReadCardSoundInfo>(bytes, ref offSet);

            msgDataList.Add(action);
            msgDataList.Add(keyboardInfo);
            msgDataList.Add(interlockingInfo);
            msgDataList.Add(personnelCountInfo);
            msgDataList.Add(mainEngineInfo);
            msgDataList.Add(readCardSoundInfo);
        }
    }

}
