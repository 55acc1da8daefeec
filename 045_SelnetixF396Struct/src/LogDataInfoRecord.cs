/*
 * Holds one log entry, kept mostly as text with no parsing, plus a float temperature and a base-64
 * photo string. Create copies a LogDataInfo field by field, and Read and Write carry the eight
 * fields in one fixed order that forms the binary layout.
 */
using System.IO;
using Selnetix.Comm;

namespace Selnetix.F396.Struct
{
    public class LogDataInfoRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// 人员编号
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 考勤时间
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// 认证方式
        /// </summary>
        public string VerifyMode { get; set; }

        /// <summary>
        /// 进出状态
        /// </summary>
        public string IoMode { get; set; }

        /// <summary>
        /// 内外机标识
        /// </summary>
        public string InOut { get; set; }

        /// <summary>
        /// 开门方式
        /// </summary>
        public string DoorMode { get; set; }

        /// <summary>
        /// 温度
        /// </summary>
        public float Temperature { get; set; }

        /// <summary>
        /// 验证照片数据(base-64编码)
        /// </summary>
        public string LogPhoto { get; set; }

        public void Read(byte[] buffer, ref int offSet)
        {
            UserId = BaseParseUtility.ReadString(buffer, ref offSet);
            Time = BaseParseUtility.ReadString(buffer, ref offSet);
            VerifyMode = BaseParseUtility.ReadString(buffer, ref offSet);
            IoMode = BaseParseUtility.ReadString(buffer, ref offSet);
            InOut = BaseParseUtility.ReadString(buffer, ref offSet);
            DoorMode = BaseParseUtility.ReadString(buffer, ref offSet);
            // Temperature is the one non-string field: it is read with ReadSingle between DoorMode
            // and LogPhoto, and Write passes the float to WriteObject at the same position.
            Temperature = BaseParseUtility.ReadSingle(buffer, ref offSet);
            LogPhoto = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        public byte[] Write()
        {
            var stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, UserId);
            BaseParseUtility.WriteObject(stream, Time);
            BaseParseUtility.WriteObject(stream, VerifyMode);
            BaseParseUtility.WriteObject(stream, IoMode);
            BaseParseUtility.WriteObject(stream, InOut);
            BaseParseUtility.WriteObject(stream, DoorMode);
            BaseParseUtility.WriteObject(stream, Temperature);
            BaseParseUtility.WriteObject(stream, LogPhoto);
            return stream.ToArray();
        }

        /// <summary>
        /// Copies each LogDataInfo field as is; nothing is converted, so Time and the mode fields
        /// keep whatever text the source held, and a null logDataInfo throws on the first access.
        /// </summary>
        public static LogDataInfoRecord Create(LogDataInfo logDataInfo)
        {
            var record = new LogDataInfoRecord();
            record.UserId = logDataInfo.userId;
            record.Time = logDataInfo.time;
            record.VerifyMode = logDataInfo.verifyMode;
            record.IoMode = logDataInfo.ioMode;
            record.InOut = logDataInfo.inOut;
            record.DoorMode = logDataInfo.doorMode;
            record.Temperature = logDataInfo.temperature;
            record.LogPhoto = logDataInfo.logPhoto;
            return record;
        }
    }
}
