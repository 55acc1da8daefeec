/*
 * One package of log results: packageId, allLogCount, logsCount and the logs list, which the
 * constructor creates empty. logsCount is set separately and is not tied to logs.Count.
 */
using System.Collections.Generic;

namespace Selnetix.F396.Struct
{
    public class GetLogDataResponse
    {
        public GetLogDataResponse()
        {
           this.logs=new List<LogDataInfo>();
        }
        public int packageId
        {
            get;
            set;
        }
        public int allLogCount
        {
            get;
            set;
        }
        public int logsCount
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
