/*
 * Carries an old and a new password as one serializable pair. Write appends OldPwd and then NewPwd
 * to a memory stream and returns its bytes. Read takes them back from a buffer in that same order,
 * starting at offSet and leaving it past both strings.
 */
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 管理员密码
    /// </summary>
    public class AdminPwd : IStructSerializable
    {
        /// <summary>
        /// 获取或设置老密码
        /// </summary>
        public string OldPwd { get; set; }

        /// <summary>
        /// 获取或设置新密码
        /// </summary>
        public string NewPwd { get; set; }

        #region IStructSerializable 成员

        /// <summary>
        /// 从流中读取数据
        /// </summary>
        /// <param name="buffer">流数据</param>
        /// <param name="offSet">0</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // The read order must match the write order in Write; swapping these two lines would
            // swap the two passwords.
            OldPwd = BaseParseUtility.ReadString(buffer, ref offSet);
            NewPwd = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// 把数据写入数据流中
        /// </summary>
        /// <returns>字节数据流</returns>
        public byte[] Write()
        {
            MemoryStream outStream = new MemoryStream();

            BaseParseUtility.WriteObject(outStream, OldPwd);
            BaseParseUtility.WriteObject(outStream, NewPwd);

            return outStream.ToArray();
        }

        #endregion
    }
}
