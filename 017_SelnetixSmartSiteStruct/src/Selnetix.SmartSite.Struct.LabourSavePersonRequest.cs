/*
 * Holds one person's details as strings: ID card and photo, name, sex, phone, nation, culture and
 * address, plus LT and PE.
 */
namespace Selnetix.SmartSite.Struct
{
    public class LabourSavePersonRequest
    {
        public string IDCard { get; set; }
        public string IDPhoto { get; set; }
        public string LT { get; set; }
        public string PE { get; set; }
        public string address { get; set; }
        public string culture { get; set; }
        public string name { get; set; }
        public string nation { get; set; }
        public string phone { get; set; }
        public string sex { get; set; }
    }
}
