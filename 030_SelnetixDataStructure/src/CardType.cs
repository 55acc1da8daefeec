/*
 * Card technology kinds; Unknown is 0, so it is the default value, and it is the only member
 * without a Description attribute.
 */
using System.ComponentModel;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 卡类型
    /// </summary>
    public enum CardType
    {
        Unknown = 0,
        [Description("IC卡")]
        IC = 1,
        [Description("ID卡")]
        ID = 2,
        [Description("CPU卡")]
        CPU = 3,
        [Description("国密卡")]
        SM1 = 4,
        [Description("身份证")]
        IDCard = 5,
    }
}
