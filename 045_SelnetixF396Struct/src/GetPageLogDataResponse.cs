/*
 * Like GetLogDataResponse without packageId or logsCount: just allLogCount and a logs list the
 * constructor creates empty.
 */
using System.Collections.Generic;

namespace Selnetix.F396.Struct
{
    public class GetPageLogDataResponse
    {
        public GetPageLogDataResponse()
        {
            this.logs = new List<LogDataInfo>();
        }
        public int allLogCount
        {
            get;
            set;
        }
        public List<LogDataInfo> logs
        {
            get;
            set;
        }
    }
}
