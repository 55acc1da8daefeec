using System;
using System.Linq;
using System.Text;
using Selnetix.BM.Protocol;
using Selnetix.Communication;
using Selnetix.F396.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.MelnoNex.Protocol;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>047 F396, 056 BM (FC8800 family), 066 MelnoNex: a request bag's frame, and a device frame read back by the protocol's own communicator.</summary>
    public class DeviceProtocolTests
    {
        /// <summary>Feeds a frame to the communicator's packager; the bag it raised, or null if the frame was refused.</summary>
        static TBag Receive<THead, TBag>(Communicator<THead, TBag> c, byte[] frame)
            where THead : MessageBagHead where TBag : MessageBag<THead>, new()
        {
            TBag got = null;
            c.ShouldFireMessageBagReceivedOnMainThread = null;
            c.MessageBagReceived += (s, e) => got = e.MessageBag;
            try { c.MessagePackager.PackageMessage(frame); } finally { c.Close(); }
            return got;
        }

        // BM: PC frames are 7E, SN(16), password(4 BCD), order(4), type/cmd/param, length(4), body, sum, 7E, numbers high byte first; device frames put the order first.
        const string SN = "BM60412345678901";
        static readonly PersonnelCountInfo Count = new PersonnelCountInfo { TotalCountUpperLimit = 0x7E, DoorUpperLimit4 = 0x7F7E0102, DoorCount2 = 7 };

        static byte[] BMRequest()
        {
            var bag = new MessageBagBM(0x1C, SN, "12345678") { OrderID = 0x01020304 };
            bag.MessageData.Add(Count);
            return bag.ToBytes();
        }

        /// <summary>Device frame answering the request with reply 0x101D (31 0A 8C) and the request's body, sum recomputed, escaped.</summary>
        static byte[] BMReply(byte[] raw, byte param = 0x8C)
        {
            var f = new byte[] { 0x7E }.Concat(raw.Skip(21).Take(4)).Concat(raw.Skip(1).Take(20))
                .Concat(new byte[] { 0x31, 0x0A, param }).Concat(raw.Skip(28)).ToArray();
            f[f.Length - 2] = (byte)f.Skip(1).Take(f.Length - 3).Sum(b => b);
            return MessageBagBM.EncryptTranslate(f);
        }

        [Fact]
        public void BM_RequestIsEscapedSumFrame_AndReplyWithItsBodyReadsBack()
        {
            byte[] frame = BMRequest(), raw = MessageBagBM.DecipheringTranslate(frame);
            Assert.DoesNotContain((byte)0x7E, frame.Skip(1).Take(frame.Length - 2));
            Assert.Equal(raw.Length + 3, frame.Length); // the body's 7E, 7F, 7E each went out as two bytes
            Assert.Equal(SN, Encoding.ASCII.GetString(raw, 1, 16));
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78, 1, 2, 3, 4, 0x01, 0x0A, 0x0C }, raw.Skip(17).Take(11));
            Assert.Equal(Enumerable.Reverse(BitConverter.GetBytes(raw.Length - 34)), raw.Skip(28).Take(4));
            Assert.Equal((byte)raw.Skip(1).Take(raw.Length - 3).Sum(b => b), raw[raw.Length - 2]);
            Assert.Equal(0x7E, raw[raw.Length - 1]);

            var bag = Receive(new TcpClientBM("127.0.0.1", 1), BMReply(raw));
            Assert.NotNull(bag);
            Assert.Equal(0x101D, bag.Head.MsgID);
            Assert.Equal(0x01020304, bag.OrderID);
            Assert.Equal(SN, bag.Head.SN);
            Assert.Equal("12345678", bag.Head.Password);
            Assert.Equivalent(Count, Assert.Single(bag.MessageData), strict: true);
        }

        [Fact]
        public void BM_SmokeAlarmSetGoesOutAs0B_AndA8BHeadReadsAsTheRead()
        {
            // 0x1A sets the smoke alarm (01 0A 0B); 0x1B reads it (01 0A 8B), as every set/read pair.
            var set = new MessageBagBM(0x1A, SN, "12345678");
            set.MessageData.Add(SmogAlarmType.Close);
            Assert.Equal(new byte[] { 0x01, 0x0A, 0x0B }, MessageBagBM.DecipheringTranslate(set.ToBytes()).Skip(25).Take(3));
            var head = new byte[32];
            head[0] = 0x7E; head[25] = 0x01; head[26] = 0x0A; head[27] = 0x8B;
            Assert.Equal(0x1B, MessageHeadBM.ParseHead(head).MsgID);
        }

        [Fact]
        public void BM_ClientManager_ClientDropsWithNoConnectSubscriber_RaisesDisConnected()
        {
            int port = CommunicationTests.FreePort();
            var manager = new TcpClientManagerBM();
            var dropped = new System.Threading.ManualResetEventSlim();
            manager.TcpClientConnected += (s, e) => e.TcpClient.Set(); // the base event starts the reads; BHTcpClientConnected has no subscriber
            manager.BHTcpClientDisConnected += (s, e) => dropped.Set();
            Assert.True(manager.StartListen("127.0.0.1", port, out string err), err);
            try
            {
                new System.Net.Sockets.TcpClient("127.0.0.1", port).Close();
                Assert.True(dropped.Wait(5000), "BHTcpClientDisConnected not raised");
            }
            finally { manager.ClearTcpClient(); manager.StopListen(out _); }
        }

        // F396: a 32-byte head (body length, token, password, 20 reserved) and a JSON body; no check code.
        static byte[] F396Reply(string json) => BitConverter.GetBytes(Encoding.UTF8.GetByteCount(json)).Concat(new byte[28]).Concat(Encoding.UTF8.GetBytes(json)).ToArray();

        [Fact]
        public void F396_RequestHead_AndJsonReplyGivesCmdAndResultCode()
        {
            // 076's request analyzer (Selnetix.F396.Command.dll) writes the handler's JSON as the body, counted in the head.
            LogicTests.Install("Selnetix.F396.Command");
            const string request = "{\"cmd\":\"GetDeviceInfo\",\"data\":null}";
            var rst = new MessageBagF396(1, "GetDeviceInfo");
            rst.MessageData.Add(request);
            Assert.Equal(BitConverter.GetBytes(request.Length).Concat(BitConverter.GetBytes(404232216)).Concat(new byte[24]).Concat(Encoding.UTF8.GetBytes(request)), rst.ToBytes());

            const string json = "{\"cmd\":\"GetDeviceInfo\",\"result_code\":-3}";
            var bag = Receive(new TcpClientF396("127.0.0.1", 1), F396Reply(json));
            Assert.NotNull(bag);
            Assert.Equal("GetDeviceInfo", bag.Head.Cmd);
            Assert.Equal(ResultCodeF396.Timeout, bag.Head.ResultCode);
        }

        // MelnoNex: "5A6B", the body length as 8 decimal digits, then a GB2312 XML body naming the command.
        static byte[] AuthRequest()
        {
            var bag = new DHMessageBag(1) { OrderID = 7 };
            bag.MessageData.Add("8888");
            return bag.ToBytes();
        }

        [Fact]
        public void MelnoNex_AuthRequestIsLengthPrefixedXml_AndReadsBack()
        {
            byte[] frame = AuthRequest();
            string text = Encoding.GetEncoding("gb2312").GetString(frame);
            Assert.StartsWith("5A6B" + (frame.Length - 12).ToString("D8") + "<?xml", text);
            Assert.Contains("NAME=\"AUTH\" TYPE=\"REQ\" SEQNO=\"7\"", text);

            var bag = Receive(new DHCommunication(new ServerInfo("127.0.0.1", 1)), frame);
            Assert.NotNull(bag);
            Assert.Equal(1, bag.Head.MsgID);
            Assert.Equal(7, bag.OrderID);
            Assert.Equal("8888", Assert.Single(bag.MessageData));
        }

        [Fact]
        public void MelnoNex_ClientBagReachesListenersNewConnection_OverLoopbackSockets()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            DHCommunication.AsyncProcessCommMethod = (m, a) => m.DynamicInvoke(a);
            var got = new System.Threading.Tasks.TaskCompletionSource<DHMessageBag>();
            var server = new DHCommunication(new ServerInfo("127.0.0.1", port)) { Mode = MsgBagSSLMode.NotEncryption };
            server.ClientConnected += (s, e) =>
            {
                e.ClientCommunicator.ShouldFireMessageBagReceivedOnMainThread = null;
                e.ClientCommunicator.MessageBagReceived += (s2, e2) => got.TrySetResult(e2.MessageBag);
            };
            var client = new DHCommunication(new ServerInfo("127.0.0.1", port));
            try
            {
                server.BeginListen();
                var connected = new System.Threading.ManualResetEventSlim();
                client.BeginConnect(() => connected.Set());
                Assert.True(connected.Wait(5000), "the client did not connect");
                // the listener hands the new connection on as it starts reading it: send again until its handler has the bag
                for (int i = 0; i < 10 && !got.Task.Wait(500); i++)
                {
                    var bag = new DHMessageBag(1);
                    bag.MessageData.Add("8888");
                    client.SendMessageBag(bag);
                }
                Assert.True(got.Task.Wait(1000), "no bag reached the listener");
                Assert.Equal(1, got.Task.Result.Head.MsgID);
                Assert.Equal("8888", Assert.Single(got.Task.Result.MessageData));
            }
            finally { client.Close(); server.EndListen(); DHCommunication.AsyncProcessCommMethod = null; }
        }

        [Fact]
        public void BMAndMelnoNex_RefuseFrameWhoseHeadTheyCannotRead()
        {
            // BM: a command triple outside the command table; MelnoNex: a marker other than 5A6B. (Neither checks a check code on receipt.)
            Assert.Null(Receive(new TcpClientBM("127.0.0.1", 1), BMReply(MessageBagBM.DecipheringTranslate(BMRequest()), 0x7D)));
            byte[] frame = AuthRequest();
            frame[3] = (byte)'C';
            Assert.Null(Receive(new DHCommunication(new ServerInfo("127.0.0.1", 1)), frame));
        }
    }
}
