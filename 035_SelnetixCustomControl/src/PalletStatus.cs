/*
 * Status values covering normal, warning, and no service or database connection.
 */
namespace Selnetix.CustomControl
{

    public enum PalletStatus
    {
        Unknown,
        Normal,
        NoConnectService,
        Warning,
        NoConnectDB
    }
}
