/*
 * Card sender sources: SerialPort is 0, the default, and Keyboard is 1.
 */
namespace Selnetix.YKT.Windows
{
    public enum CardSenderType
    {
        SerialPort = 0,
        Keyboard = 1,
    }
}
