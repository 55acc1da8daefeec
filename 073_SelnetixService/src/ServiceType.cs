/*
 * The XmlEnum attribute makes the value serialize as "YKT".
 */
using System.Xml.Serialization;

namespace Selnetix.Service
{
    public enum ServiceType
    {
        [XmlEnum(Name = "YKT")]
        YKT
    }
}
