/*
 * Card adding choices: Auto is 0, the default, and ManualInput is 1.
 */
namespace Selnetix.YKT.Windows
{
    public enum CardAddType
    {
        Auto = 0,
        ManualInput = 1,
    }
}
