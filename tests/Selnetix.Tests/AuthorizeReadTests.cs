using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Xunit;
using static Selnetix.Tests.DeviceReplyTests;

namespace Selnetix.Tests
{
    /// <summary>054's BH804 authorization read (0x7A, 051 MsgHandler_804035's job) against a fake BM device on 127.0.0.1, as DeviceServerManager joins it.</summary>
    [Collection("YKTServiceConfig")]
    public class AuthorizeReadTests
    {
        [Fact]
        public void BH804AuthorizationRead_GivesBackTheCardTheDeviceAnswers()
        {
            var device = NewBH804();
            using (var fake = new FakeDevice(Selnetix.BM.Protocol.MessageBagBM.DecipheringTranslate))
            {
                var h = Join<BH804ServerHandler>(device, fake);
                try
                {
                    var card = new AuthorizeCardInfoBM { CardNo = "12345678", TermOfValidity = new DateTime(2030, 1, 1) };
                    // Read authorizations (0x07 0x03 0x00) is answered by one 0x107A batch (a count, then its cards) and, a little later, the closing 0x107B (the count).
                    fake.Answer = raw =>
                    {
                        if (raw[25] != 0x07 || raw[26] != 0x03 || raw[27] != 0x00) return null;
                        System.Threading.Tasks.Task.Delay(300).ContinueWith(t => fake.Send(BMFrame(h, 0x107B, OrderOf(raw), new byte[] { 0, 0, 0, 1 })));
                        return BMFrame(h, 0x107A, OrderOf(raw), new byte[] { 0, 0, 0, 1 }.Concat(Body(card)).ToArray());
                    };
                    var got = new BlockingCollection<Tuple<YKTResultCode, string[]>>();
                    h.Msg0xBL804058Handler(AreaType.All, (code, list) => got.Add(Tuple.Create(code, list?.Select(c => c.CardNo).ToArray())));
                    Tuple<YKTResultCode, string[]> r;
                    foreach (var reply in new[] { "0x107A", "0x107B" })
                    {
                        Assert.True(got.TryTake(out r, 5000), "no callback for " + reply);
                        Assert.Equal(YKTResultCode.OK, r.Item1);
                        Assert.Equal(new[] { "12345678" }, r.Item2);
                    }
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }
    }
}
