/*
 * Describes one person entirely in strings: ID card and photo, name, sex, project and class ids,
 * plus LT, PE and Flag.
 */
namespace Selnetix.SmartSite.Struct
{
    public class LabourGetPersonListResponseItem
    {
        public string ClassID { get; set; }
        public string Flag { get; set; }
        public string IDCard { get; set; }
        public string IDPhoto { get; set; }
        public string LT { get; set; }
        public string Name { get; set; }
        public string PE { get; set; }
        public string Phone { get; set; }
        public string ProjectID { get; set; }
        public string Sex { get; set; }
        /// <summary>
        /// phone and Phone are two separate properties because C# names are case-sensitive.
        /// </summary>
        public string phone { get; set; }
    }
}
