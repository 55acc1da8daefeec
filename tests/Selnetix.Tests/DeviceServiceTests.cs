using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.YKT.Devices;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>Device handlers (054).</summary>
    public class DeviceServiceTests
    {
        [Fact]
        public void F390CardEnrollData_BuiltByGetCard_DecodesBackToCardNo()
        {
            byte[] data = F370_390_Util.getCard("4294967295"); // what F372/F392 upload as BACKUP_CARD
            // Uses the full 32-bit range: the card number is uint.MaxValue, and the encoded record
            // is 40 bytes long.
            Assert.Equal(40, data.Length);
            Assert.Equal("4294967295", new F390ServerHandler(new F390CommDevice()).showCardorPasswd(data));
        }
    }
}
