using System.ComponentModel;
namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 校时模式
    /// </summary>
    public enum TimeCheckMode
    {
        /// <summary>
        /// 调慢
        /// </summary>
        [Description("调慢")]
        Slow,
        /// <summary>
        /// 调快
        /// </summary>
        [Description("调快")]
        Fast 
    }
}
