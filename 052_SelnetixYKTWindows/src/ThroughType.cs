/*
 * Passage modes numbered 0 to 2, each with a display Description attribute; NormallyOpen is the
 * default.
 */
using System.ComponentModel;

namespace Selnetix.YKT.Windows
{
    public enum ThroughType
    {
        [Description("常开")]
        NormallyOpen = 0,
        [Description("禁行")]
        NormallyClose = 1,
        [Description("主卡管理")]
        ManagerCard = 2,
    }
}
