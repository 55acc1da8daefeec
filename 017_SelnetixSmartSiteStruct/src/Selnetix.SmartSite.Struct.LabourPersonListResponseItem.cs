/*
 * Describes one person with idCard, idPhoto, name, sex and psnType strings, plus a faces list of
 * strings that is null unless set.
 */
using System.Collections.Generic;

namespace Selnetix.SmartSite.Struct
{
    public class LabourPersonListResponseItem
    {
        public List<string> faces { get; set; }
        public string idCard { get; set; }
        public string idPhoto { get; set; }
        public string name { get; set; }
        public string psnType { get; set; }
        public string sex { get; set; }
    }
}
