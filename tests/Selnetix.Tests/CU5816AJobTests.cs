using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Xunit;
using static Selnetix.Tests.DeviceReplyTests;

namespace Selnetix.Tests
{
    /// <summary>054's CU5816A jobs whose FC8864 bodies 071 writes and reads, against a fake CU5816A on 127.0.0.1 as DeviceServerManager joins it.</summary>
    [Collection("YKTServiceConfig")]
    public class CU5816AJobTests
    {
        static readonly AuthorizeCardInfo64 Card1 = new AuthorizeCardInfo64 { CardNo = "12345678", TermOfValidity = new DateTime(2030, 1, 1) },
            Card2 = new AuthorizeCardInfo64 { CardNo = "87654321", TermOfValidity = new DateTime(2030, 1, 1) };

        /// <summary>A reversed count, then the cards, as 0x105A, 0x105D and 0x1061 carry them.</summary>
        static byte[] Cards(params AuthorizeCardInfo64[] cards) => new byte[] { 0, 0, 0, (byte)cards.Length }.Concat(cards.SelectMany(c => Body(c))).ToArray();

        /// <summary>Joins a fake CU5816A answering through answer(handler, raw request), runs the job, and removes the device.</summary>
        static void WithCU5816A(Func<CU5816AServerHandler, byte[], byte[]> answer, Action<CU5816AServerHandler, FakeDevice> job)
        {
            var device = NewCU5816A();
            using (var fake = new FakeDevice(MessageBagFC8864.DecipheringTranslate))
            {
                var h = Join<CU5816AServerHandler>(device, fake, 16);
                try { fake.Answer = raw => answer(h, raw); job(h, fake); }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        static byte[] Ok(CU5816AServerHandler h, byte[] raw) => FC8864Frame(h, 0x10FF, OrderOf(raw), new byte[0]);

        /// <summary>The body of the request with msgID's command triple that the fake device received (between the head and the sum).</summary>
        static byte[] BodyOf(FakeDevice fake, int msgID, object data)
        {
            byte[] raw = Received(fake, MessageBagFC8864.DecipheringTranslate, new MessageBagFC8864(msgID) { MessageData = { data } }.ToBytes());
            return raw.Skip(32).Take(raw.Length - 34).ToArray();
        }

        [Fact]
        public void AreaRead_OfTwoParts_CallsBackOnceWithEveryCard() => WithCU5816A(
            // The area read (90, 'G' 3 0) is answered by two 0x105A parts and the closing 0x105B (a count), back to back.
            (h, raw) => raw[25] != (byte)'G' || raw[26] != 3 || raw[27] != 0 ? null
                : FC8864Frame(h, 0x105A, OrderOf(raw), Cards(Card1)).Concat(FC8864Frame(h, 0x105A, OrderOf(raw), Cards(Card2)))
                    .Concat(FC8864Frame(h, 0x105B, OrderOf(raw), new byte[] { 0, 0, 0, 2 })).ToArray(),
            (h, fake) =>
            {
                var got = new BlockingCollection<Tuple<YKTResultCode, string[]>>();
                h.Msg0xCU5816034Handler(AreaType.All, (code, list) => got.Add(Tuple.Create(code, list?.Select(c => c.CardNo).ToArray())));
                // One callback, so 051 MsgHandler_5816A035 answers the client's one callback (0x6816035) once, with both parts.
                Tuple<YKTResultCode, string[]> r;
                Assert.True(got.TryTake(out r, 5000), "no callback");
                Assert.Equal(YKTResultCode.OK, r.Item1);
                Assert.Equal(new[] { "12345678", "87654321" }, r.Item2);
                Assert.False(got.TryTake(out r, 1000), "a second callback");
            });

        [Fact]
        public void SortedDownload_ReportsTheCardTheDeviceRefuses() => WithCU5816A(
            // Start (95), cards (96) and end (98) are 'G' 7 0/1/2; the cards are answered by 0x1061 refusing Card2.
            (h, raw) => raw[25] != (byte)'G' || raw[26] != 7 ? null : raw[27] == 1 ? FC8864Frame(h, 0x1061, OrderOf(raw), Cards(Card2)) : Ok(h, raw),
            (h, fake) =>
            {
                var refused = new BlockingCollection<string[]>();
                h.Msg0xCU5816038Handler(new List<AuthorizeCardInfo64> { Card2, Card1 }, (code, batch, errors) => refused.Add(errors.Select(c => c.CardNo).ToArray()), code => { });
                string[] r;
                Assert.True(refused.TryTake(out r, 5000), "no frame result");
                Assert.Equal(new[] { "87654321" }, r);
            });

        [Fact]
        public void RunInfoRead_AnsweredWithoutRunInfo_StillCallsBack() => WithCU5816A(
            // The device answers the run-info read with its general reply, which carries no data item.
            Ok,
            (h, fake) =>
            {
                var got = new BlockingCollection<Tuple<YKTResultCode, RunInfo>>();
                h.Msg0xCU5816005Handler((code, info) => got.Add(Tuple.Create(code, info)));
                Tuple<YKTResultCode, RunInfo> r;
                Assert.True(got.TryTake(out r, 5000), "no callback");
                Assert.Null(r.Item2);
            });

        [Fact]
        public void ValidTimeRead_AnsweredWithoutData_StillCallsBack() => WithCU5816A(
            // The device answers the valid-time read (0x19) with its general reply, which carries no data item.
            Ok,
            (h, fake) =>
            {
                var device = NewCU5816A();
                var got = new BlockingCollection<object>();
                h.Msg0xCU5816015Handler(device, (code, d) => got.Add(d));
                object r;
                Assert.True(got.TryTake(out r, 5000), "no callback");
                Assert.Same(device, r);
            });

        [Fact]
        public void HolidayClear_TheDeviceDoesNotAnswer_CallsBackWithAnError() => WithCU5816A(
            (h, raw) => null,
            (h, fake) =>
            {
                // TcpClientFC8864 queues a timeout on the WPF dispatcher, which the service has and Mono has not; here it runs in place, and
                // as with the dispatcher's queue, a callback that throws (others name LanguageManager, which Mono cannot load) does not stop the next.
                var dispatch = TcpClientFC8864.AsyncProcessCommMethod;
                TcpClientFC8864.AsyncProcessCommMethod = (method, args) => { try { method.DynamicInvoke(args); } catch (System.Reflection.TargetInvocationException) { } };
                try
                {
                    var got = new BlockingCollection<YKTResultCode>();
                    h.Msg0xCU5816008Handler(got.Add);
                    YKTResultCode r;
                    // ServerComHandlerFC8864 times a request out after 12 s, checked every 5 s.
                    Assert.True(got.TryTake(out r, 25000), "no callback");
                    Assert.NotEqual(YKTResultCode.OK, r);
                }
                finally { TcpClientFC8864.AsyncProcessCommMethod = dispatch; }
            });

        [Fact]
        public void PortStatusRead_DecodesTheStatus_AndAsksTheUnlockTimes() => WithCU5816A(
            // 41 ('A' 14 0) is answered by 0x1029: three 9-byte state fields, the alarm byte, the monitor byte last.
            (h, raw) => raw[25] == (byte)'A' && raw[26] == 14 ? FC8864Frame(h, 0x1029, OrderOf(raw), new byte[28].Concat(new byte[] { 1 }).ToArray()) : null,
            (h, fake) =>
            {
                var status = DataAhead(h.CmdHandler.TcpClient, 0x1029, b => b.MessageData.FirstOrDefault());
                h.Msg0xCU5816048Handler((code, info, times) => { });
                object data;
                Assert.True(status.TryTake(out data, 5000), "no 0x1029 bag");
                Assert.True(Assert.IsType<PortStatusInfo64>(data).Monitor); // the type the handler reads at MessageData[0]
                // With the status read, the handler goes on to the unlock times (63, 'C' 6 0); their reply's callback names LanguageManager, which Mono cannot load.
                BodyOf(fake, 63, null);
            });

        [Fact]
        public void PasswordSet_CarriesTheNewPassword() => WithCU5816A(
            (h, raw) => raw[25] == (byte)'A' && raw[26] == 3 ? Ok(h, raw) : null,
            (h, fake) =>
            {
                var got = new BlockingCollection<YKTResultCode>();
                h.Msg0xCU5816002Handler("12345678", got.Add);
                YKTResultCode r;
                Assert.True(got.TryTake(out r, 5000), "no callback");
                Assert.Equal(YKTResultCode.OK, r);
                Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, BodyOf(fake, 2, "0"));
            });

        [Fact]
        public void FirstSetUp_RequestsCarryThePasswordTheRecordModeAndTheKeyboardFlag() => WithCU5816A(
            Ok,
            (h, fake) =>
            {
                // Msg0xCU5816047Handler names LanguageManager, whose class Mono cannot load (061 references PresentationFramework), so its
                // requests 2, 8 and 10 are built and sent here as it builds and sends them (CU5816AServerHandler.RecordGatheringAndDeviceSetup.cs:294-296, 322-324, 343-345).
                foreach (var bag in new[] { new MessageBagFC8864(2, h.SN, h.Password) { MessageData = { "FFFFFFFF" } },
                    new MessageBagFC8864(8, h.SN, h.Password) { MessageData = { SaveRecordMode.NoLoop } }, new MessageBagFC8864(10, h.SN, h.Password) { MessageData = { true } } })
                    Assert.NotNull(h.CmdHandler.SendMessageBagWait(bag, 5000, true));
                Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, BodyOf(fake, 2, "0"));
                Assert.Equal(new[] { (byte)SaveRecordMode.NoLoop }, BodyOf(fake, 8, SaveRecordMode.Loop));
                Assert.Equal(new byte[] { 1 }, BodyOf(fake, 10, false));
            });
    }
}
