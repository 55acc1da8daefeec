/*
 * Two request records for fetching logs: GetPageLogDataRecord selects a time range plus a page
 * position, and GetLogDataRecord selects a package, a log kind and a time range. Each class's
 * Write emits its properties in the same order its Read consumes them, which fixes the binary
 * layout. GetLogDataRecord can also be turned into a GetLogDataRequest whose dates are day-only
 * strings.
 */
using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.F396.Struct
{
    /// <summary>
    /// Binary layout is BeginTime, EndTime, Page, PageCount; Read advances offSet past all four, so
    /// a caller can read the next structure right after.
    /// </summary>
    public class GetPageLogDataRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime BeginTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 起始页
        /// </summary>
        public int Page { get; set; }
        /// <summary>
        /// 分页数
        /// </summary>
        public int PageCount { get; set; }

        public void Read(byte[] buffer, ref int offSet)
        {
            BeginTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            EndTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            Page = BaseParseUtility.ReadInt32(buffer, ref offSet);
            PageCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        public byte[] Write()
        {
            var stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, BeginTime);
            BaseParseUtility.WriteObject(stream, EndTime);
            BaseParseUtility.WriteObject(stream, Page);
            BaseParseUtility.WriteObject(stream, PageCount);
            return stream.ToArray();
        }
    }

    public class GetLogDataRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// 打包信息ID
        /// </summary>
        public int PackageId { get; set; }

        /// <summary>
        /// 日志文件种类（0: 新记录 1:旧记录）
        /// </summary>
        public LogType NewLog { get; set; }

        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// NewLog travels as a 32-bit integer and is cast back, with no check that it names a
        /// LogType member.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            PackageId = BaseParseUtility.ReadInt32(buffer, ref offSet);
            NewLog = (LogType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            BeginTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            EndTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
        }

        public byte[] Write()
        {
            var stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, PackageId);
            BaseParseUtility.WriteObject(stream, NewLog);
            BaseParseUtility.WriteObject(stream, BeginTime);
            BaseParseUtility.WriteObject(stream, EndTime);
            return stream.ToArray();
        }

        /// <summary>
        /// An instance method, unlike the static Create converters in the other records: it builds
        /// the request from this record's current values.
        /// </summary>
        public GetLogDataRequest Create()
        {
            var requestPara = new GetLogDataRequest();
            requestPara.packageId = PackageId;
            requestPara.newLog = (int)NewLog;
            // The yyyyMMdd pattern keeps only the calendar day, so two times on the same day give
            // the same eight-digit text and the time of day is lost.
            requestPara.beginTime = BeginTime.ToString(@"yyyyMMdd");
            requestPara.endTime = EndTime.ToString(@"yyyyMMdd");

            return requestPara;
        }
    }
}
