using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Xunit;
using static Selnetix.Tests.DeviceReplyTests;

namespace Selnetix.Tests
{
    /// <summary>054's BH804 and BM604 authorization read (0x7A, 051 MsgHandler_804035's job) against a fake BM device on 127.0.0.1, as DeviceServerManager joins it.</summary>
    [Collection("YKTServiceConfig")]
    public class AuthorizeReadTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AuthorizationRead_GivesEveryBatchOnce_AtTheClosingReply(bool bm604)
        {
            MJNetDevice device = bm604 ? new BM604 { Model = "BM604", SerialNumber = "00000000002", Name = "BM604" } : (MJNetDevice)NewBH804();
            using (var fake = new FakeDevice(Selnetix.BM.Protocol.MessageBagBM.DecipheringTranslate))
            {
                var h = Join<BH804ServerHandler>(device, fake); // as 051 MsgHandler_804035 finds a BH804 or a BM604
                try
                {
                    var cards = new[] { "12345678", "87654321" }.Select(n => new AuthorizeCardInfoBM { CardNo = n, TermOfValidity = new DateTime(2030, 1, 1) }).ToList();
                    // Read authorizations (0x07 0x03 0x00) is answered by two 0x107A batches (a count, then its cards) and the closing 0x107B (the count),
                    // back to back: the callbacks of one order run one at a time, in arrival order (032 Communicator).
                    fake.Answer = raw => raw[25] != 0x07 || raw[26] != 0x03 || raw[27] != 0x00 ? null
                        : BMFrame(h, 0x107A, OrderOf(raw), new byte[] { 0, 0, 0, 1 }.Concat(Body(cards[0])).ToArray())
                            .Concat(BMFrame(h, 0x107A, OrderOf(raw), new byte[] { 0, 0, 0, 1 }.Concat(Body(cards[1])).ToArray()))
                            .Concat(BMFrame(h, 0x107B, OrderOf(raw), new byte[] { 0, 0, 0, 2 })).ToArray();
                    var got = new BlockingCollection<Tuple<YKTResultCode, string[]>>();
                    h.Msg0xBL804058Handler(AreaType.All, (code, list) => got.Add(Tuple.Create(code, list?.Select(c => c.CardNo).ToArray())));
                    // One callback, so 051 answers the client's one callback (0x904035) once, with both batches.
                    Tuple<YKTResultCode, string[]> r;
                    Assert.True(got.TryTake(out r, 5000), "no callback");
                    Assert.Equal(YKTResultCode.OK, r.Item1);
                    Assert.Equal(new[] { "12345678", "87654321" }, r.Item2);
                    Assert.False(got.TryTake(out r, 1000), "a second callback");
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        [Fact]
        public void AuthorizationCapacity_IsAnsweredWithTheReplyThatCarriesIt()
        {
            // 051 MsgHandler_804033 answers 0x804033 with the controller's AuthorizeCapacityInfo (Msg0xBL804056Handler).
            var processor = ServiceCommandTests.Processor(0x804033);
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_804033>(processor);
            // Its reply cannot be sent under Mono (WPF), so the reply ID is read from its code (ldc.i4): 0x904033, the reply whose analyzer carries the capacity.
            byte[] il = processor.GetType().GetMethod("ProcessMessageBag").GetMethodBody().GetILAsByteArray();
            Assert.Contains(Enumerable.Range(0, il.Length - 4), i => il[i] == 0x20 && BitConverter.ToInt32(il, i + 1) == 0x904033);
            var info = new AuthorizeCapacityInfo { SortAreaCapacity = 30000, SortAreaCurrentCount = 12, NoSortAreaCapacity = 2000 };
            var reply = (AuthorizeCapacityInfo)ServiceCommandTests.RoundTrip(0x904033, YKTResultCode.OK, info).MessageData.Single();
            Assert.Equal(30000u, reply.SortAreaCapacity);
            Assert.Equal(12u, reply.SortAreaCurrentCount);
        }
    }
}
