/*
 * Carries the fields of an authorization request, which AddAuthorize.Analyze fills from JSON and
 * ExcuteCmd reads.
 */
using Selnetix.Comm;
using System.Runtime.Serialization;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 授权参数
    /// </summary>
    public class AuthorizeParam
    {
        /// <summary>
        /// 授权对象类型
        /// </summary>
        [DataMember(Order = 0, IsRequired = true)]
        public int TypeID
        {
            // Cast to ObjectType; only Door is handled, and ID then names the door.
            get;
            set;
        }

        /// <summary>
        /// 编号
        /// </summary>
        [DataMember(Order = 1, IsRequired = true)]
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// 卡号
        /// </summary>
        [DataMember(Order = 2, IsRequired = true)]
        public string CardNo
        {
            get;
            set;
        }

        /// <summary>
        /// 人员编号
        /// </summary>
        [DataMember(Order = 3, IsRequired = true)]
        public int PersonnelID
        {
            // 0 asks for a new person from Name and CardNo; any other value names an existing
            // person.
            get;
            set;
        }

        /// <summary>
        /// 姓名
        /// </summary>
        [DataMember(Order = 4, IsRequired = true)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 密码
        /// </summary>
        [DataMember(Order = 5, IsRequired = true)]
        public uint Password
        {
            // Copied into the device parameters' Password when the record is built.
            get;
            set;
        }
    }
}
