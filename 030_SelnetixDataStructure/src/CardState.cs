/*
 * Card lifecycle states numbered from 1, each with a display Description attribute; no member has
 * the default value 0.
 */
using System.ComponentModel;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 卡状态
    /// </summary>
    public enum CardState
    {
        [Description("未使用")]
        NoUse = 1,
        [Description("已使用")]
        Used = 2,
        [Description("挂失")]
        Loss = 3,
        [Description("黑名单")]
        Blacklist = 4,
    }
}
