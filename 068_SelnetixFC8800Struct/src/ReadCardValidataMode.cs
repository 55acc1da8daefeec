using System;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// Flag set whose values combine, for example ReadCard|Password is 3. It is written to the
    /// device as a single byte.
    /// </summary>
    [Flags()]
    public enum ReadCardValidataMode
    {
        /// <summary>
        /// 无有效授权
        /// </summary>
        Node = 0x00,
        /// <summary>
        /// 读卡有效
        /// </summary>
        ReadCard = 0x01,
        /// <summary>
        /// 密码有效
        /// </summary>
        Password = 0x02,
        /// <summary>
        /// 卡与密码有效
        /// </summary>
        ReadCardAndPwd = 0x04,

        /// <summary>
        /// 手动卡号和密码
        /// </summary>
        HMCardAndPwd = 0x08
    }
}
