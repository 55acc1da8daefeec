/*
 * Event data that carries the card number a reader read, as an unsigned 32-bit value.
 */
using System;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 读卡器读到的卡号(服务推送 0xF00E)
    /// </summary>
    public class ReadCardEventArgs : EventArgs
    {
        public ReadCardEventArgs(uint cardNo)
        {
            this.CardNo = cardNo;
        }

        public uint CardNo { get; set; }
    }
}
