/*
 * Plain holder for a device's name, versions, buffer length, capacity limits and current counts:
 * the same 21 values as DevBaseInfoRecordF396. DevBaseInfoRecordF396.Create copies each one across
 * by matching name. This class has no logic and raises no change notices.
 */
namespace Selnetix.F396.Struct
{
    public class DeviceBaseInfo
    {
        public string name
        {
            get;
            set;
        }
        public string firmware
        {
            get;
            set;
        }
        public string fpVer
        {
            get;
            set;
        }
        public string faceVer
        {
            get;
            set;
        }
        public string pvVer
        {
            get;
            set;
        }
        /// <summary>
        /// Copied to MaxBufferLen, which the record writes as the first int after the five version
        /// strings.
        /// </summary>
        public int maxBufferLen
        {
            get;
            set;
        }
        /// <summary>
        /// Limits and counts are independent plain ints; nothing here checks that a count stays
        /// within its matching limit.
        /// </summary>
        public int userLimit
        {
            get;
            set;
        }
        public int fpLimit
        {
            get;
            set;
        }
        public int faceLimit
        {
            get;
            set;
        }
        public int pwdLimit
        {
            get;
            set;
        }
        public int cardLimit
        {
            get;
            set;
        }
        public int logLimit
        {
            get;
            set;
        }
        public int userCount
        {
            get;
            set;
        }
        public int managerCount
        {
            get;
            set;
        }
        public int fpCount
        {
            get;
            set;
        }
        public int faceCount
        {
            get;
            set;
        }
        public int pwdCount
        {
            get;
            set;
        }
        public int cardCount
        {
            get;
            set;
        }
        public int logCount
        {
            get;
            set;
        }
        /// <summary>
        /// allLogCount is a separate field from logCount, and no relation between the two is
        /// enforced here.
        /// </summary>
        public int allLogCount
        {
            get;
            set;
        }
        public string deviceId
        {
            get;
            set;
        }
    }
}
