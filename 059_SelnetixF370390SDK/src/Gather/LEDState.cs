/*
 * Names LED states; ON is zero, so an unset value reads as ON.
 */
namespace Selnetix.F370_390.SDK.Gather
{
    public enum LEDState
    {
        ON = 0,
        OFF = 1
    }
}
