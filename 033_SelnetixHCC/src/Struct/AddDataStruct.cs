/*
 * Wraps the DataSet holding rows to be inserted.
 */
using System.Data;

namespace Selnetix.HCC.Struct
{
    public class AddDataStruct
    {
        public DataSet ds { get; set; }
    }
}
