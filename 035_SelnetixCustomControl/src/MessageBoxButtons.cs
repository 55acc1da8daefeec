/*
 * Flags enum of message-box buttons: single buttons are distinct powers of two and the combined
 * members are bitwise ORs of them.
 */
using System;

namespace Selnetix.CustomControl
{
    [Flags]
    public enum MessageBoxButtons
    {
        OK = 1,
        Cancel = 2,
        OKCancel = MessageBoxButtons.OK | MessageBoxButtons.Cancel,
        Yes = 4, 
        NO = 8,
        YesNO = MessageBoxButtons.Yes | MessageBoxButtons.NO,
        /// <summary>
        /// Evaluates to 4 | 8 | 2 = 14; check for one button with HasFlag or a mask.
        /// </summary>
        YesNOCancel = MessageBoxButtons.Yes | MessageBoxButtons.NO | MessageBoxButtons.Cancel
    }
}
