using System;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// Running clock of a device panel: Start sets the time shown and lets it advance once a
    /// second from there (the ticking is TimeControl's).
    /// </summary>
    public class Clock : TimeControl
    {
        /// <summary>
        /// 从给定时间开始走时
        /// </summary>
        public void Start(DateTime time)
        {
            IsOpenTimer = true;
            DTime = time;
        }
    }
}
