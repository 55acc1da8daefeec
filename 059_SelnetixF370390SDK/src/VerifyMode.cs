/*
 * Numbers the kinds of verification and door events that the LOG_ members name, backed by int.
 */
namespace Selnetix.F370_390.SDK
{
    public enum VerifyMode : int
    {
         LOG_FPVERIFY = 1,
        LOG_PASSVERIFY = 2,
        LOG_CARDVERIFY = 3,
        LOG_FPPASS_VERIFY = 4,
        LOG_FPCARD_VERIFY = 5,
        LOG_PASSFP_VERIFY = 6,
        LOG_CARDFP_VERIFY = 7,
        LOG_OPEN_DOOR = 10,
        LOG_CLOSE_DOOR = 11,
        LOG_OPEN_HAND = 12,
        LOG_OPEN_THREAT = 13,
        LOG_PROG_OPEN = 14,
        LOG_PROG_CLOSE = 15,
        LOG_OPEN_IREGAL = 16,
        LOG_CLOSE_IREGAL = 17,
        LOG_OPEN_COVER = 18,
        LOG_CLOSE_COVER = 19,
        LOG_FACEVERIFY = 20,
        LOG_FACECARDVERIFY = 21,
        LOG_FACEPASSVERIFY = 22,
        LOG_CARDFACEVERIFY = 23,
        LOG_PASSFACEVERIFY = 24,
        LOG_FPVERIFY2 = 33,
        LOG_FACEVERIFYV2 = 52,
        /// <summary>
        /// LOG_Palmvein is 0x70000000, and FP_FC is 20 shifted left 24 bits, which is 0x14000000.
        /// Both are far above the small codes and still fit in a positive int.
        /// </summary>
        LOG_Palmvein = 0x70000000 ,
        FP_FC = 20 << 24,
    }
}
