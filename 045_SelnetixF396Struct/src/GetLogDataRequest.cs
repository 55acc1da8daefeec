/*
 * Query for log data: int packageId, newLog and clearMark, and a begin and end time kept as
 * strings. None of these values is checked or parsed here.
 */
namespace Selnetix.F396.Struct
{
    public class GetLogDataRequest
    {
        public int packageId
        {
            get;
            set;
        }
        public int newLog
        {
            get;
            set;
        }
        public string beginTime
        {
            get;
            set;
        }
        public string endTime
        {
            get;
            set;
        }
     
        public int clearMark
        {
            get;
            set;
        }
    }
}
