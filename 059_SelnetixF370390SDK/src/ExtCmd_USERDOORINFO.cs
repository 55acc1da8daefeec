/*
 * Extended USERDOORINFO command: the common header followed by one user's door settings, which are
 * a 7-byte week pass-time array and a start date and an end date.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// 扩展命令 USERDOORINFO
    /// </summary>
    public struct ExtCmd_USERDOORINFO
    {
        public ExtCmdStructHeader CmdHeader;

        public UInt32 UserID;

        public byte Reserved;

        [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 7)]
        public byte[] WeekPassTime;

        public Int16 StartYear;

        public byte StartMonth;

        public byte StartDay;

        public Int16 EndYear;

        public byte EndMonth;

        public byte EndDay;

        public void Init(string asCmdCode, UInt32 anUserID)
        {
            CmdHeader = new ExtCmdStructHeader();
            // Version 2 and size 20, which is the byte count of the fields after the header: 4 + 1
            // + 7 + (2 + 1 + 1) × 2 = 20. The pass times and both dates start as zeros.
            CmdHeader.Init(asCmdCode, 2, 20);

            UserID = anUserID;

            Reserved = 0;

            WeekPassTime = new byte[7];

            StartYear = 0;

            StartMonth = 0;

            StartDay = 0;

            EndYear = 0;

            EndMonth = 0;

            EndDay = 0;
        }
    }
}
