using System;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 延迟授权记录: 由 SDK 命令 0x1011 排入 DelayAuthorizeHelper, 到 BeginTime 时把门禁控制器 SN
    /// 的所有门授权给 PersonnelName 指定人员的已绑定卡, 有效期至 BeginTime 加 Hours 小时。
    /// </summary>
    public class DelayAuthorizeRecord
    {
        /// <summary>
        /// 参数顺序与 0x1011 报文数据一致: 人员名称, 控制器 SN, 开始时间, 时长
        /// </summary>
        public DelayAuthorizeRecord(string personnelName, string sn, DateTime beginTime, int hours)
        {
            SN = sn;
            PersonnelName = personnelName;
            BeginTime = beginTime;
            Hours = hours;
        }

        /// <summary>
        /// 门禁控制器 SN
        /// </summary>
        public string SN { get; private set; }

        /// <summary>
        /// 人员名称
        /// </summary>
        public string PersonnelName { get; private set; }

        /// <summary>
        /// 授权开始时间
        /// </summary>
        public DateTime BeginTime { get; private set; }

        /// <summary>
        /// 授权时长(小时)
        /// </summary>
        public int Hours { get; private set; }
    }
}
