/*
 * Holds one person's work record for a month. Year and Month are ints, while Days and every other
 * member are strings.
 */
namespace Selnetix.SmartSite.Struct
{
    public class LabourSaveWorkRequestItem
    {
        public string CardNo { get; set; }
        public string ClassID { get; set; }
        public string Days { get; set; }
        public string FName { get; set; }
        public string IDCard { get; set; }
        public int Month { get; set; }
        public string ProjectID { get; set; }
        public int Year { get; set; }
        public string phone { get; set; }
        public string sex { get; set; }
    }
}
