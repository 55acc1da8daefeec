/*
 * Carries the card number from a card read as an unsigned 32-bit value.
 */
using System;

namespace Selnetix.YKT.Devices
{
    public  class ReadCardEventArgs:EventArgs
    {
        public ReadCardEventArgs(uint cardNo)
        {
            this.CardNo = cardNo;
        }
        public uint CardNo { get; set; }
    }
}
