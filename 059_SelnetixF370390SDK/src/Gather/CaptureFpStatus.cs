/*
 * Names the fingerprint capture stages; the zero default is CapFp_Init.
 */
namespace Selnetix.F370_390.SDK.Gather
{
    enum CaptureFpStatus
    {
        CapFp_Init,
        CapFp_WaitPressFinger,
        CapFp_GoodFpCaptured,
        CapFp_PromptTakeoffFinger,
        CapFp_Finish,
    }
}
