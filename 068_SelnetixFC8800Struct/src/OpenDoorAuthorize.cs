using System;


namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 开门授权
    /// </summary>
    [Flags()]
    public enum OpenDoorAuthorize
    {
        /// <summary>
        /// 无权限
        /// </summary>
        None = 0x00,
        /// <summary>
        /// 门1有权限
        /// </summary>
        Door1 = 0x01,
        /// <summary>
        /// 门2有权限
        /// </summary>
        Door2 = 0x02,
        /// <summary>
        /// 门3有权限
        /// </summary>
        Door3 = 0x04,
        /// <summary>
        /// 门4有权限
        /// </summary>
        Door4 = 0x08
    }
}
