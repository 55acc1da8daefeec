/*
 * Request body listing personnel IDs, target devices and a validity time. Neither list is created
 * here, so both stay null until set, and ValidTime is kept as an unparsed string.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class AuthorizeRequest
    {
        /// <summary>
        /// 人员信息ID列表
        /// </summary>
        public List<int> PersonnelIDList
        {
            get;
            set;
        }
        /// <summary>
        /// 设备列表
        /// </summary>
        public List<IdentityGUID> DevList
        {
            get;
            set;
        }
        /// <summary>
        /// 有效时间
        /// </summary>
        public string ValidTime
        {
            get;
            set;
        }

    }
}
