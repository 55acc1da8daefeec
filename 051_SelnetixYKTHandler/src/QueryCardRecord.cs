/*
 * Result holder for card swipe records: RecordList starts empty and AllCount is a separate
 * integer, so a caller can return one page while reporting the full total.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class QueryCardRecord
    {
        public QueryCardRecord()
        {
            RecordList = new List<CardRecord_Http>();
        }
        /// <summary>
        ///总数
        /// </summary>
        public int AllCount
        {
            get;
            set;
        }
        /// <summary>
        ///记录列表
        /// </summary>
        public List<CardRecord_Http> RecordList
        {
            get;
            set;
        }
    }
}
