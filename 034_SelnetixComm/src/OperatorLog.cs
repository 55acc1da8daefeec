/*
 * Records one operator action. CreateTime is fixed at construction; WriteLog then sets Result,
 * measures milliseconds elapsed since construction, and trims DetailContent to 500 characters. It
 * then serializes the object with JsonHelper and appends it as one line through
 * Log.WriteOperatorLog, swallowing any error.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Selnetix.Comm
{
    [DataContract]
    public class OperatorLog
    {
        public OperatorLog()
        {
            this.CreateTime = DateTime.Now;
        }

        public void WriteLog(string result)
        {
            try
            {
                this.Result = result;
                // Example: a call 1.5 seconds after construction gives 1500; the cast drops
                // fractional milliseconds.
                this.Duration = (int)(DateTime.Now - this.CreateTime).TotalMilliseconds;
                if (DetailContent != null && DetailContent.Length > 500)
                {
                    this.DetailContent = this.DetailContent.Substring(0, 500);
                }

                var writeStr = JsonHelper.ToJson(this);
                Log.WriteOperatorLog(writeStr);
            }
            catch (Exception)
            {
            }
        }

        public DateTime CreateTime
        {
            get;
            private set;
        }

        /// <summary>
        /// CreateTime has no DataMember attribute; this millisecond-precision string is the marked
        /// form of the creation time.
        /// </summary>
        [DataMember(Order = 0, IsRequired = true)]
        public string CreateTimeDes
        {
            get
            {
                return this.CreateTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
        }

        [DataMember(Order = 1, IsRequired = true)]
        public int Duration { get; set; }

        [DataMember(Order = 2, IsRequired = false)]
        public int OperatorID { get; set; }

        [DataMember(Order = 3, IsRequired = false)]
        public string OperatorName { get; set; }

        [DataMember(Order = 4, IsRequired = true)]
        public int CMD { get; set; }

        [DataMember(Order = 5, IsRequired = true)]
        public string CMDType { get; set; }

        [DataMember(Order = 5, IsRequired = true)]
        public string Content { get; set; }

        [DataMember(Order = 6, IsRequired = false)]
        public string DetailContent { get; set; }

        [DataMember(Order = 7, IsRequired = true)]
        public string Result { get; set; }
    }
}
