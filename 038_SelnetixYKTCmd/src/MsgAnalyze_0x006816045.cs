/*
 * Encodes a list of record-handling entries whose concrete class varies per entry, followed by a
 * filter flag. ToBytes writes the count, then for each entry its ModuleType tag and the entry
 * serialized as the class that tag selects, then the bool from slot 1. ToBody reads the same
 * sequence and uses each tag to choose which class to rebuild, so a tag must always precede its
 * body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816045 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 直接设置 记录处理信息 （传入：记录处理信息集合（具体业务类（下列的6个模块类之一）创建为 BaseRecordHandle 基类） 与 是否设置过滤之前记录条数 ）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816045; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Slot 0 must be a List<BaseRecordHandle>. A list typed by a derived class gives null
            // here, and infos.Count then throws.
            List<BaseRecordHandle> infos = msgDataList[0] as List<BaseRecordHandle>;
            bool isFilter = (bool)msgDataList[1];

            BaseParseUtility.WriteObject(stream, infos.Count);
            infos.ForEach(c =>
            {
                BaseParseUtility.WriteObject(stream, c.ModuleType);

                // The switch picks the concrete class to serialize. ToBody uses the same
                // ModuleType-to-class pairing, and the two must stay in step, or later entries are
                // read from the wrong offset.
                switch (c.ModuleType)
                {
                    case RecordModuleType.ReadCard:
                        BaseParseUtility.WriteClass(stream, c as RecordReadCardFormatInfo, true);
                        break;
                    case RecordModuleType.GoOutSwitch:
                        BaseParseUtility.WriteClass(stream, c as RecordOutSwitchFormatInfo, true);
                        break;
                    case RecordModuleType.DoorSensor:
                        BaseParseUtility.WriteClass(stream, c as RecordDoorSensorFormatInfo, true);
                        break;
                    case RecordModuleType.SoftwareOperator:
                        BaseParseUtility.WriteClass(stream, c as RecordRemoteOpenDoorFormatInfo, true);
                        break;
                    case RecordModuleType.Alarm:
                        BaseParseUtility.WriteClass(stream, c as RecordAlarmFormatInfo, true);
                        break;
                    case RecordModuleType.System:
                        BaseParseUtility.WriteClass(stream, c as RecordSystemFormatInfo, true);
                        break;
                    // An unmatched ModuleType writes only its tag and no body. ToBody mirrors this
                    // by reading no body for that tag.
                    default:
                        break;
                }
            });

            // The flag is written after all entries, so the reader finds it only once every entry
            // has been consumed.
            BaseParseUtility.WriteObject(stream, isFilter);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<BaseRecordHandle> infos = new List<BaseRecordHandle>();

            int infoCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < infoCount; i++)
            {
                // info starts null so that an entry whose tag matches no case is skipped instead
                // of added.
                BaseRecordHandle info = null;

                // The tag is read as Int32 and cast to RecordModuleType. An undefined value still
                // casts and simply falls through the switch.
                RecordModuleType moduleType = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);
                switch (moduleType)
                {
                    case RecordModuleType.ReadCard:
                        info = BaseParseUtility.ReadClass<RecordReadCardFormatInfo>(bytes, ref offSet, true);
                        break;
                    case RecordModuleType.GoOutSwitch:
                        info = BaseParseUtility.ReadClass<RecordOutSwitchFormatInfo>(bytes, ref offSet, true);
                        break;
                    case RecordModuleType.DoorSensor:
                        info = BaseParseUtility.ReadClass<RecordDoorSensorFormatInfo>(bytes, ref offSet, true);
                        break;
                    case RecordModuleType.SoftwareOperator:
                        info = BaseParseUtility.ReadClass<RecordRemoteOpenDoorFormatInfo>(bytes, ref offSet, true);
                        break;
                    case RecordModuleType.Alarm:
                        info = BaseParseUtility.ReadClass<RecordAlarmFormatInfo>(bytes, ref offSet, true);
                        break;
                    case RecordModuleType.System:
                        info = BaseParseUtility.ReadClass<RecordSystemFormatInfo>(bytes, ref offSet, true);
                        break;
                }

                // Example: with the tags ReadCard, an unknown value and Alarm, three tags are read
                // but only two entries are added, so the decoded list can be shorter than
                // infoCount.
                if (null != info)
                {
                    infos.Add(info);
                }
            }

            bool isFilter = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            msgDataList.Add(infos);
            msgDataList.Add(isFilter);
        }
        #endregion
    }
}
