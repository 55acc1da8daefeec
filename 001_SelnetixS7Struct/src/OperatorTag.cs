/*
 * Lists operation codes for bulk deletes and resets. The values are not consecutive, so each code
 * must be matched exactly rather than derived from another.
 */
using System.ComponentModel;
using Selnetix.Comm;

namespace Selnetix.S7.Struct
{
    public enum OperatorTag
    {
        /// <summary>
        /// 删除用户信息
        /// </summary>
        [Description("删除全部用户卡")] AllUserCard = 0x2A,
        /// <summary>
        /// 删除记录
        /// </summary>
        [Description("全部通行记录")] AllCardRecord = 0x38,
        [Description("某日前通行记录")] DayBeforeCardRecord = 0x39,
        /// <summary>
        /// 设置出厂设置
        /// </summary>
        [Description("重置系统默认参数")] ResetSysParam = 0x5E,
        [Description("恢复出厂设置")] ResetFactory = 0x5F
    }
}
