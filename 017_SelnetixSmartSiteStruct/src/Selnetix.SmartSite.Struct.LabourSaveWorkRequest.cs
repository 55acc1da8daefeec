/*
 * Batches work records; items stays null until a list is assigned.
 */
using System.Collections.Generic;

namespace Selnetix.SmartSite.Struct
{
    public class LabourSaveWorkRequest
    {
        public List<LabourSaveWorkRequestItem> items { get; set; }
    }
}
