/*
 * Records one person passing a gate: card number, name, ID card, both photos and status, plus the
 * strings LT, PE, MARK and STN.
 */
namespace Selnetix.SmartSite.Struct
{
    public class LabourSaveGateRequest
    {
        public string CardNo { get; set; }
        public string FName { get; set; }
        public string IDCard { get; set; }
        public string IDPhoto { get; set; }
        public string LT { get; set; }
        public string MARK { get; set; }
        public string PE { get; set; }
        public string Photo { get; set; }
        public string STN { get; set; }
        public string Status { get; set; }
    }
}
