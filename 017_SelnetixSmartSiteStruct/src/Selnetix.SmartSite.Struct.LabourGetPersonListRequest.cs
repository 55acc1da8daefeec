/*
 * Holds a single string, LT, for a person-list query.
 */
namespace Selnetix.SmartSite.Struct
{
    public class LabourGetPersonListRequest
    {
        public string LT { get; set; }
    }
}
