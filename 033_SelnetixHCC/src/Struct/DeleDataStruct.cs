/*
 * Wraps the DataSet holding rows to be deleted.
 */
using System.Data;

namespace Selnetix.HCC.Struct
{
    public class DeleDataStruct
    {
        public DataSet ds { get; set; }
    }
}
