/*
 * Declares no members, so an instance carries no data.
 */
namespace Selnetix.SmartSite.Struct
{
    public class UssOpenRequest
    {
    }
}
