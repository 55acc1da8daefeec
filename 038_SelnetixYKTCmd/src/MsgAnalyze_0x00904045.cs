/*
 * Encodes response 0x00904045 as a count-prefixed list of records of mixed types, followed by a
 * flag. Each record is written as its RecordModuleType tag and then the fields of the concrete
 * class that tag selects, so ToBody can read the tag first and choose which class to build.
 * ToBytes takes the list from slot 0 and the flag from slot 1. ToBody appends the decoded list and
 * then the flag in that same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00904045 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00904045; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Slot 0 must hold a List<BaseRecordHandle> and slot 1 a bool. The direct cast on the
            // flag throws if slot 1 holds another type.
            List<BaseRecordHandle> recordList = msgDataList[0] as List<BaseRecordHandle>;
            bool hadRemark = (bool)msgDataList[1];
            // This is the count of the whole list, written before any record, and the reader loops
            // exactly that many times.
            BaseParseUtility.WriteObject(stream, recordList.Count);
            recordList.ForEach(record =>
            {
                // The tag must come before the record body, because ToBody reads it first to
                // decide which class to read next.
                BaseParseUtility.WriteObject(stream, record.ModuleType);
                switch (record.ModuleType)
                {
                    case RecordModuleType.ReadCard:
                        // A ReadCard record can be either of two classes. Any record that is not a
                        // RecordReadCardFormatInfo is written as a RecordReadCardFormatInfoBM.
                        if(record is RecordReadCardFormatInfo)
                        {
                            BaseParseUtility.WriteClass(stream, record as RecordReadCardFormatInfo);
                        }
                        else
                        {
                            BaseParseUtility.WriteClass(stream, record as RecordReadCardFormatInfoBM);
                        }
                        break;
                    case RecordModuleType.GoOutSwitch:
                        BaseParseUtility.WriteClass(stream, record as RecordOutSwitchFormatInfo);
                        break;
                    case RecordModuleType.DoorSensor:
                        BaseParseUtility.WriteClass(stream, record as RecordDoorSensorFormatInfo);
                        break;
                    case RecordModuleType.SoftwareOperator:
                        BaseParseUtility.WriteClass(stream, record as RecordRemoteOpenDoorFormatInfo);
                        break;
                    case RecordModuleType.Alarm:
                        BaseParseUtility.WriteClass(stream, record as RecordAlarmFormatInfo);
                        break;
                    case RecordModuleType.System:
                        BaseParseUtility.WriteClass(stream, record as RecordSystemFormatInfo);
                        break;
                }
            });
            // The flag follows the last record, so it can only be read after every record has been
            // consumed.
            BaseParseUtility.WriteObject(stream, hadRemark);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<BaseRecordHandle> recordList = new List<BaseRecordHandle>();
            // The count comes from the data. A count of zero gives an empty list, and reading goes
            // straight on to the flag.
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for(int i = 0; i < count; i++)
            {
                BaseRecordHandle record = null;
                // The tag is read as an Int32 and cast to RecordModuleType before a class is
                // chosen.
                RecordModuleType type = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);
                switch (type)
                {
                    // Each case reads one concrete record class at offSet and advances it past
                    // that record's fields.
                    case RecordModuleType.ReadCard:
                        record = BaseParseUtility.ReadClass<RecordReadCardFormatInfo>(bytes, ref offSet);
                        break;
                    case RecordModuleType.GoOutSwitch:
                        record = BaseParseUtility.ReadClass<RecordOutSwitchFormatInfo>(bytes, ref offSet);
                        break;
                    case RecordModuleType.DoorSensor:
                        record = BaseParseUtility.ReadClass<RecordDoorSensorFormatInfo>(bytes, ref offSet);
                        break;
                    case RecordModuleType.SoftwareOperator:
                        record = BaseParseUtility.ReadClass<RecordRemoteOpenDoorFormatInfo>(bytes, ref offSet);
                        break;
                    case RecordModuleType.Alarm:
                        record = BaseParseUtility.ReadClass<RecordAlarmFormatInfo>(bytes, ref offSet);
                        break;
                    case RecordModuleType.System:
                        record = BaseParseUtility.ReadClass<RecordSystemFormatInfo>(bytes, ref offSet);
                        break;
                }
                // A tag outside the six cases leaves record null, and null entries are not added,
                // so the list can end up holding fewer items than count.
                if (record != null)
                {
                    recordList.Add(record);
                }
            }
            // This is read only after the loop, because ToBytes writes the flag after the last
            // record.
            bool hadRemark = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            // The list is appended first and the flag second, which are the slots ToBytes reads.
            msgDataList.Add(recordList);
            msgDataList.Add(hadRemark);
        }

        #endregion
    }
}
