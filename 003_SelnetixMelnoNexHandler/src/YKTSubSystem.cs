using System;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.MelnoNex.Handler
{
    /// <summary>
    /// 子系统: 门的上级对象(设备), 由它呼叫其下的门。
    /// </summary>
    public interface YKTSubSystem
    {
        /// <summary>
        /// 呼叫下级对象, 完成后回调结果码
        /// </summary>
        /// <param name="identity">下级对象(门)标识</param>
        /// <param name="resultAction">结果回调</param>
        void CallObject(IdentityGUID identity, Action<YKTResultCode> resultAction);
    }
}
