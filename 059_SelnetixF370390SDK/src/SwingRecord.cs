/*
 * Plain data holder for one card swipe: machine and personnel numbers, verification mode and time,
 * with no serialization of its own.
 */
using System;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// 射频卡记录
    /// </summary>
    public class SwingRecord
    {
        public int MachineID { get; set; }

        public int PersonnelID { get; set; }

        /// <summary>
        /// 验证方式
        /// </summary>
        public VerifyMode Mode { get; set; }

        public DateTime DTime { get; set; }
    }
}
