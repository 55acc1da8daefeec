using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.S7.Protocol;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Xunit;
using static Selnetix.Tests.DataStructureTests;

namespace Selnetix.Tests
{
    /// <summary>054 OS_S7ServerHandler as DeviceServerManager joins it, against a fake S7 on 127.0.0.1 that reads each request body with 025's reply analyzer of the same data and does what it asks.</summary>
    [Collection("YKTServiceConfig")]
    public class S7JobTests
    {
        /// <summary>
        /// Takes the one connection the handler makes and cuts its stream by the length byte (DeviceReplyTests.FakeDevice cuts 7E..7E frames, which S7 frames are not).
        /// It holds a time, the cards downloaded to it and the last urgent state; a request it cannot read is refused with 0x70 (ParamsError).
        /// </summary>
        sealed class FakeS7 : IDisposable
        {
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            TcpClient client;
            public DateTimeInfo Time = new DateTimeInfo { DTime = new DateTime(2020, 1, 1) };
            public readonly List<Tuple<int, byte[]>> Cards = new List<Tuple<int, byte[]>>();
            public UrgentType? Urgent;

            public FakeS7() { listener.Start(); }
            public ushort Port => (ushort)((IPEndPoint)listener.LocalEndpoint).Port;

            // Request: A4 19, length (the bytes after it), 74, DID, 3 password bytes, MsgID, body, XOR, SUM.
            public void Serve() => listener.AcceptTcpClientAsync().ContinueWith(t =>
            {
                client = t.Result;
                var s = client.GetStream();
                byte[] head = new byte[3], rest;
                while (Fill(s, head) && Fill(s, rest = new byte[head[2]]))
                    foreach (byte[] reply in Act(rest[5], rest.Skip(6).Take(rest.Length - 8).ToArray()).Select(r => Frame(r.Item1, r.Item2)))
                        s.Write(reply, 0, reply.Length);
            });

            static bool Fill(NetworkStream s, byte[] buffer)
            {
                for (int n = 0, r; n < buffer.Length; n += r)
                    if ((r = s.Read(buffer, n, buffer.Length - n)) <= 0) return false;
                return true;
            }

            /// <summary>A reply frame as ProtocolTests' S7 reply: A9 16, body length + 5, 74, DID, MsgID, body, XOR, SUM.</summary>
            static byte[] Frame(int id, byte[] body) => ProtocolTests.Sealed(new byte[] { 0xA9, 0x16, (byte)(body.Length + 5), 0x74, 0x20, (byte)id }, body);

            static List<object> Read(int replyId, byte[] body)
            {
                var data = new List<object>();
                int offSet = 0;
                IMsgAnalyze parser;
                if (MsgParserManagerS7.SingleInstance.TryGetMsgParser(MsgType.Response, replyId, out parser))
                    try { parser.ToBody(data, body, ref offSet); } catch (Exception) { } // a body too short for the reply's layout
                return data;
            }

            static IEnumerable<Tuple<int, byte[]>> Reply(int id, byte[] body) => new[] { Tuple.Create(id, body) };

            IEnumerable<Tuple<int, byte[]>> Act(int id, byte[] body)
            {
                switch (id)
                {
                    case 0x1C: // set time, answered with the time then held (0x1D)
                        var time = Read(0x1D, body).OfType<DateTimeInfo>().FirstOrDefault(t => t.Month > 0);
                        if (time == null) break;
                        Time = time;
                        return Reply(0x1D, Time.Write());
                    case 0x1D: // refused with no time held
                        if (Time == null) break;
                        return Reply(0x1D, Time.Write());
                    case 0x20: case 0x21: case 0x22: // a card kept as sent, echoed
                        if (!Read(id, body).OfType<CardInfo>().Any(c => c.CardNo.Length == 10)) break;
                        Cards.Add(Tuple.Create(id, body));
                        return Reply(id, body);
                    case 0x24: // every card as its own reply, then 0x25 with the count
                        return Cards.Concat(Reply(0x25, Encoding.ASCII.GetBytes(Cards.Count.ToString()))).ToList();
                    case 0x75:
                        var urgent = Read(0x75, body).OfType<UrgentType>().ToList();
                        if (urgent.Count == 0) break;
                        Urgent = urgent[0];
                        return Reply(0x75, body);
                    default:
                        return Enumerable.Empty<Tuple<int, byte[]>>();
                }
                return Reply(0x70, new byte[] { (byte)ResultCode_S7.ParamsError });
            }

            public void Dispose() { client?.Close(); listener.Stop(); }
        }

        static void WithS7(Action<OS_S7ServerHandler, FakeS7> job)
        {
            LogicTests.Install("Selnetix.S7.Command");
            var device = new CU_S7 { Name = "S7", SerialNumber = "000000000001" };
            using (var fake = new FakeS7())
            {
                var h = DeviceReplyTests.Join<OS_S7ServerHandler>(device, fake.Port, fake.Serve, 1);
                try { job(h, fake); }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        [Fact]
        public void TimeSet0x1C_IsTheTimeTheDeviceThenHolds() => WithS7((h, fake) =>
        {
            // MsgHandler_0001 (0x60201) passes the client's S7CommInfo on.
            var set = new DateTime(2024, 5, 6, 7, 8, 9);
            var r = Wait<Tuple<YKTResultCode, S7CommInfo>>(done => h.Msg0x0000001CHandler(new S7CommInfo { StartTime = set }, (c, info) => done(Tuple.Create(c, info))));
            Assert.Equal(YKTResultCode.OK, r.Item1);
            Assert.Equal(set, fake.Time.DTime);
            Assert.Equal(set, r.Item2.StartTime); // the time the device answers with
        });

        [Fact]
        public void CardsDownloadedAs0x20To0x22_AreTheCardsTheDeviceAnswersInARead0x24() => WithS7((h, fake) =>
        {
            // MsgHandler_0004 (0x60204) sends a main user card with 0x20, a user card with 0x21, a card with a number of times with 0x22.
            var main = new CardAuthorize { CardNo = "1234567801", Name = "Main" };
            var user = new CardAuthorize { CardNo = "1234567802", Name = "User", AuthorizeParams = new S7AuthorizeParamsInfo { HolidayLimit = (int)UseType.Yes, PermissionLimit = 3, ValidityTime = new DateTime(2030, 1, 2, 3, 4, 5) } };
            var times = new CardAuthorize { CardNo = "1234567803", Name = "Times", AuthorizeParams = new S7AuthorizeParamsInfo { HolidayLimit = (int)UseType.No, PermissionLimit = 5, NumOfTime = 7 } };
            Assert.Equal(YKTResultCode.OK, Wait<YKTResultCode>(done => h.Msg0x00000020Handler(main, done)));
            Assert.Equal(YKTResultCode.OK, Wait<YKTResultCode>(done => h.Msg0x00000021Handler(user, done)));
            Assert.Equal(YKTResultCode.OK, Wait<YKTResultCode>(done => h.Msg0x00000022Handler(times, done)));

            // S7Authorize.Query (MsgHandler_0005, 0x60205) reads every card: "??????????".
            var read = Wait<Tuple<YKTResultCode, List<CardInfo>>>(done => h.Msg0x00000024Handler(new S7CommInfo { CardNo1 = "??????????" }, (c, list, finish) => done(Tuple.Create(c, list))));
            Assert.Equal(YKTResultCode.OK, read.Item1);
            var cards = read.Item2;
            Assert.Equal(new[] { main, user, times }.Select(a => a.CardNo + a.Name), cards.Select(c => c.CardNo + c.Name.TrimEnd('\0')));
            Assert.Equal(new[] { UserCardTypeS7.Main, UserCardTypeS7.User, UserCardTypeS7.NumOfTime }, cards.Select(c => c.CardType).ToArray());
            Assert.Equal(new object[] { UseType.Yes, (byte)3, new DateTime(2030, 1, 2, 3, 4, 5) }, new object[] { cards[1].UseHolidayLimit, cards[1].PassAuthority, cards[1].ValidityTime });
            Assert.Equal(new object[] { UseType.No, (byte)5, (byte)7 }, new object[] { cards[2].UseHolidayLimit, cards[2].PassAuthority, cards[2].NumOfTime });
        });

        [Fact]
        public void RemoteOpen0x75_CarriesItsOpenType() => WithS7((h, fake) =>
        {
            // S7MenuHandle.OnUrgentOpenDoor sends State 50 (0x60222, MsgHandler_0022).
            Assert.Equal(YKTResultCode.OK, Wait<YKTResultCode>(done => h.Msg0x00000075Handler(new S7CommInfo { State = 50 }, done)));
            Assert.Equal(UrgentType.Open, fake.Urgent);
        });

        [Fact]
        public void HeartbeatRefusedWith0x70_StartsTheKeepAliveTimerAgain() => WithS7((h, fake) =>
        {
            // OnKeepAlive stops the timer, sends 0x1D and starts the timer again in its callback; 025 boxes the 0x70 code as a byte.
            fake.Time = null;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var timer = (System.Timers.Timer)typeof(BaseDeviceServerHandler).GetField("m_keepAliveTime", flags).GetValue(h);
            typeof(OS_S7ServerHandler).GetMethod("OnKeepAlive", flags).Invoke(h, null);
            Assert.True(SpinWait.SpinUntil(() => timer.Enabled, 3000));
        });
    }
}
