/*
 * Carries the LED handler that raised an LED-related event to its subscribers.
 */
using System;

namespace Selnetix.YKT.Devices
{
    #region LED相关
    public class LEDEventArgs : EventArgs
    {
        public LEDEventArgs(LEDHandler handler)
        {
            this.LEDHandler = handler;
        }
        public LEDHandler LEDHandler { get; set; }       
    }
    #endregion
}
