/*
 * Defines small code sets for the clock adjustment direction, card removal, on/off use flags and
 * delete results. Each set counts up from 48 in member order.
 */
using System.ComponentModel;
using Selnetix.Comm;

namespace Selnetix.S7.Struct
{
    public enum TimeCheckMode
    {
        [Description("调快")]
        Fast = 48,
        [Description("调慢")]
        Slow = 49

    }

    /// <summary>
    /// 删除卡类型
    /// </summary>
    public enum RemoveCardType
    {
        [Description("删除全部主用户卡")]
        MainUser = 48,
        [Description("删除全部用户卡")]
        User = 49,
        [Description("全部次数卡")]
        NumOfTime = 50
    }

    /// <summary>
    /// 使用类型
    /// </summary>
    public enum UseType
    {
        /// <summary>
        /// CardInfo stores its holiday-limit setting with this type, as a single byte.
        /// </summary>
        [Description("不使用")] No = 48,
        [Description("使用")] Yes = 49
    }

    /// <summary>
    /// 删除类型
    /// </summary>
    public enum DeleteCardState
    {
        [Description("未找到该卡")]
        NotFound = 48,
        [Description("删除成功")]
        OK = 49
    }
}
