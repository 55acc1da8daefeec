/*
 * Enums for the fingerprint device: LED selectors, product types, and PisErrorCode, which holds
 * both configuration limits and result codes. Because limits and codes share one enum, some
 * members share a number, such as PISFP_FAIL and PISFP_MIN_THRESHOLD, both 1.
 */
namespace Selnetix.F370_390.SDK.Gather
{
    public enum PISFP
    {
        /// <summary>
        /// Starts at 0 and each member counts up by one, so CHKLED is 4.
        /// </summary>
        ALLLED = 0,
        OKLED,
        NOLED,
        BKLED,
        CHKLED,
    };

    public enum ProductType
    {
        PRODUCT_MIN = 1,
        PRODUCT_TAIWAN = 2,
        PRODUCT_SHANGHAI_FDT = 3,
        PRODUCT_COTO = 4,
        PRODUCT_HYSOON = 5,
        PRODUCT_WFS = 6,
    };

    public enum PisErrorCode
    {
        /// <summary>
        /// Limits and defaults, not results: the default threshold of 44 lies in the 1 to 100
        /// range, and the default rotation equals its minimum, 45.
        /// </summary>
        PISFP_MIN_THRESHOLD = 1,
        PISFP_MAX_THRESHOLD = 100,
        PISFP_DEFAULT_THRESHOLD = 44,
        PISFP_MIN_ROTATION_RANGE = 45,
        PISFP_MAX_ROTATION_RANGE = 180,
        PISFP_DEFAULT_ROTATION_RANGE = 45,
        PISFP_MAX_DEVICE_COUNTS = 4,
        PISFP_MAX_CONTEXT_COUNTS = 4,
        PISFP_MIN_RAW_IMAGE_RESOLUTION = 125,
        PISFP_MAX_RAW_IMAGE_RESOLUTION = 1000,
        PISFP_ENROLL_TIMES = 3,

        /// <summary>
        /// Result codes: 0 is success and 1 is failure, and the negative codes are grouped by
        /// hundreds.
        /// </summary>
        PISFP_OK = 0,
        PISFP_FAIL = 1,
        PISFP_ERR_INVALID_CONTEXT = -101,
        PISFP_ERR_NOT_CONNECT_DEV = -102,
        PISFP_ERR_FUNC_PARAMETER = -103,
        PISFP_ERR_SYSTEM_MEMORY_ALLOC = -104,
        PISFP_ERR_TEMPLATE_ARRAY_OVER = -105,
        PISFP_ERR_CONTEXT_OVER = -106,
        PISFP_ERR_UNKNOWN = -107,
        PISFP_ERR_DEV_STOP = -201,
        PISFP_ERR_DEV_BUSY = -202,
        PISFP_ERR_DEV_CONTROL = -203,
        PISFP_ERR_PRO_FUNC = -301,
    };
}
