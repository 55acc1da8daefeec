/*
 * Fixed-layout per-user week pass-time record for native calls.
 */
using System.Runtime.InteropServices;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// USER_WEEK_PASS_TIME结构
    /// </summary>
    public struct USER_WEEK_PASS_TIME
    {
        public int Size;
        public uint UserId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public byte[] WeekPassTime;
        public byte Reserved;



        public void Init()
        {
            // 16 is the struct's byte count: 4 + 4 + 7 + 1.
            this.Size = 16;
            this.UserId = 0;

            this.WeekPassTime = new byte[7];
        }
    }

}
