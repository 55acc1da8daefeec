/*
 * Filter for card record queries by name, card number, device, door and a time range. The start
 * and end times are kept as raw strings, so parsing and format checks happen wherever the request
 * is used, and the constructor gives none of the filters a value.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class QueryCardRecordRequest
    {
        /// <summary>
        /// 刷卡记录
        /// </summary>
        public QueryCardRecordRequest()
        {
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get;
            set;
        }
        /// <summary>
        /// 设备标识
        /// </summary>
        public IdentityGUID DevTag
        {
            get;
            set;
        }
        /// <summary>
        /// 门标识
        /// </summary>
        public IdentityGUID DoorTag
        {
            get;
            set;
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime
        {
            get;
            set;
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime
        {
            get;
            set;
        }
    }
}
