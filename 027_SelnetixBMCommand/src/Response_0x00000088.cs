/*
 * Decodes a batch of event records whose layout depends on a module type held outside this class.
 * ToBody reads a signed 32-bit record count, then for each record skips a 32-bit value and reads
 * one structure whose type is chosen by Request_0x00000088.ModuleType. The results are collected
 * as BaseRecordHandle objects. Because the structure type comes from that member rather than from
 * the body, it must hold the module type of the request being answered when ToBody runs.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000088 : IMsgAnalyze
    {
        public int MsgID { get { return 4232; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            BaseRecordHandle baseRecordHandle = null;
            List<BaseRecordHandle> baseRecordHandles = new List<BaseRecordHandle>();

            // A count of zero or less skips the loop and adds an empty list.
            int recordCount = BaseParseUtility.ReadInt32Rev(bodyByteArray, ref offSet);

            for (int i = 0; i < recordCount; i++)
            {
                // This leading 32-bit value of each record is read only to move offSet past it;
                // its value is not kept.
                BaseParseUtility.ReadInt32Rev(bodyByteArray, ref offSet);     
                // Each of the six named module types maps to its own record structure; for
                // example, with ModuleType set to DoorSensor, every record in the batch is read as
                // RecordDoorSensorFormatInfo.
                switch (Request_0x00000088.ModuleType)
                {
                    case RecordModuleType.ReadCard:
                        baseRecordHandle = BaseParseUtility.ReadClassV2<RecordReadCardFormatInfoBM>(bodyByteArray, ref offSet);
                        break;
                    case RecordModuleType.GoOutSwitch:
                        baseRecordHandle = BaseParseUtility.ReadClassV2<RecordOutSwitchFormatInfo>(bodyByteArray, ref offSet);
                        break;
                    case RecordModuleType.DoorSensor:
                        baseRecordHandle = BaseParseUtility.ReadClassV2<RecordDoorSensorFormatInfo>(bodyByteArray, ref offSet);
                        break; 
                    case RecordModuleType.SoftwareOperator:
                        baseRecordHandle = BaseParseUtility.ReadClassV2<RecordRemoteOpenDoorFormatInfo>(bodyByteArray, ref offSet);
                        break;
                    case RecordModuleType.Alarm:
                        baseRecordHandle = BaseParseUtility.ReadClassV2<RecordAlarmFormatInfo>(bodyByteArray, ref offSet);
                        break;
                    case RecordModuleType.System:
                        baseRecordHandle = BaseParseUtility.ReadClassV2<RecordSystemFormatInfo>(bodyByteArray, ref offSet);
                        break;
                }

                if (baseRecordHandle != null)
                {
                    baseRecordHandles.Add(baseRecordHandle);
                }
            }

            // The list holds the concrete record objects typed as BaseRecordHandle, so callers
            // cast each one to the structure that matches the module type to reach its fields.
            paramDatas.Add(baseRecordHandles);
        }

        /// <summary>
        /// 业务数据 --> 包
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="paramDatas"></param> 
        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {

        }
    }
}
