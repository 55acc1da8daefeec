/*
 * Carries the paging, filter and sort values that HCCHanlder.QueryDataToHtml sends, and turns them
 * to and from bytes. Read and Write share one order: page index, page size, condition, sort text.
 * Here the condition reaches the service unchanged, with no project code filter placed in front of
 * it.
 */
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.HCC.Struct
{
    public class QueryDataToHtmlStruct : IStructSerializable
    {
        public int pageIndex { get; set; }
        public int pageSize { get; set; }
        public string condition { get; set; }
        public string sortText { get; set; }

        #region IStructConvert 成员

        public void Read(byte[] buffer, ref int offSet)
        {
            this.pageIndex = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.pageSize = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.condition = BaseParseUtility.ReadString(buffer, ref offSet);
            this.sortText = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();

            BaseParseUtility.WriteObject(stream, this.pageIndex);
            BaseParseUtility.WriteObject(stream, this.pageSize);
            BaseParseUtility.WriteObject(stream, this.condition);
            BaseParseUtility.WriteObject(stream, this.sortText);

            return stream.ToArray();
        }

        #endregion
    }
}
