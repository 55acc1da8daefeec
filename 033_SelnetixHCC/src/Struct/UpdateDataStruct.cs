/*
 * Wraps the DataSet holding rows to be updated.
 */
using System.Data;

namespace Selnetix.HCC.Struct
{
    public class UpdateDataStruct
    {
        public DataSet ds { get; set; }
    }
}
