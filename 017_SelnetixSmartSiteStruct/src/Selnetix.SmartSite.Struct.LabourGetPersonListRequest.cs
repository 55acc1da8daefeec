using Selnetix.Comm;

namespace Selnetix.SmartSite.Struct
{
    /// <summary>
    /// Person-list query filtered by the LT field.
    /// </summary>
    public class LabourGetPersonListRequest : IStructSerializable
    {
        public string LT { get; set; }
    }
}
