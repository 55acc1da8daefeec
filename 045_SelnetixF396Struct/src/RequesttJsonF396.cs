/*
 * Request envelope: the constructor takes the command name, and data holds any payload object,
 * null until set.
 */
using System.Runtime.Serialization;

namespace Selnetix.F396.Struct
{
    public class RequesttJsonF396
    {
        public RequesttJsonF396(string m_cmd)
        {
            cmd=m_cmd;
        }
        [DataMember(Order = 0, IsRequired = true)]
        public string cmd
        {
            get;
            set;
        }

        [DataMember(Order = 2, IsRequired = false)]
        public object data
        {
            get;
            set;
        }
       
    }
}
