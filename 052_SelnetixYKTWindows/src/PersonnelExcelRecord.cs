/*
 * A plain holder for one record: six settable string properties, with no checks or conversion.
 */
namespace Selnetix.YKT.Windows
{
    public class PersonnelExcelRecord
    {
        public string ID { get; set; }
        public string Sex { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public string Address { get; set; }
        public string CardNo { get; set; }
    }
}
