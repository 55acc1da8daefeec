using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Selnetix.BM.Protocol;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using Selnetix.Mellatro.Protocol;
using Selnetix.U20C.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Xunit;
using YktDB = Selnetix.YKT.DBManager;

namespace Selnetix.Tests
{
    /// <summary>054 device handlers as DeviceServerManager joins them, against fake BM and FC8864 devices on 127.0.0.1: replies reach their callbacks (032), swipes, authorization downloads and FC8864 events (071).</summary>
    [Collection("YKTServiceConfig")]
    public class DeviceReplyTests
    {
        /// <summary>Listens on 127.0.0.1 at a free port, takes the one connection the handler makes, cuts its stream into 7E..7E frames and answers each through Answer.</summary>
        internal sealed class FakeDevice : IDisposable
        {
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            readonly Func<byte[], byte[]> decipher;
            TcpClient client;
            public readonly BlockingCollection<byte[]> Frames = new BlockingCollection<byte[]>();
            public Func<byte[], byte[]> Answer = raw => null;

            public FakeDevice(Func<byte[], byte[]> decipher) { this.decipher = decipher; listener.Start(); }
            public ushort Port => (ushort)((IPEndPoint)listener.LocalEndpoint).Port;

            public void Serve() => listener.AcceptTcpClientAsync().ContinueWith(t =>
            {
                client = t.Result;
                var s = client.GetStream();
                List<byte> cur = null;
                int b;
                while ((b = s.ReadByte()) >= 0)
                {
                    if (cur == null) { if (b == 0x7E) cur = new List<byte> { 0x7E }; continue; }
                    cur.Add((byte)b);
                    if (b != 0x7E) continue;
                    if (cur.Count == 2) { cur.RemoveAt(1); continue; }
                    byte[] raw = decipher(cur.ToArray()), reply = Answer(raw);
                    cur = null;
                    Frames.Add(raw);
                    if (reply != null) Send(reply);
                }
            });

            public void Send(byte[] frame) { lock (this) client.GetStream().Write(frame, 0, frame.Length); }
            public void Dispose() { client?.Close(); listener.Stop(); }
        }

        /// <summary>A device frame from a PC-form frame of the same command: order first, then SN and password, the command triple, the body's length and the body; sum recomputed.</summary>
        internal static byte[] DeviceFrame(byte[] pcFrame, Func<byte[], byte[]> decipher, Func<byte[], byte[]> escape, byte[] body)
        {
            byte[] raw = decipher(pcFrame);
            var f = new byte[] { 0x7E }.Concat(raw.Skip(21).Take(4)).Concat(raw.Skip(1).Take(20)).Concat(raw.Skip(25).Take(3))
                .Concat(Enumerable.Reverse(BitConverter.GetBytes(body.Length))).Concat(body).Concat(new byte[] { 0, 0x7E }).ToArray();
            f[f.Length - 2] = (byte)f.Skip(1).Take(f.Length - 3).Sum(x => x);
            return escape(f);
        }

        internal static int OrderOf(byte[] raw) => (raw[21] << 24) | (raw[22] << 16) | (raw[23] << 8) | raw[24];

        internal static byte[] BMFrame(BH804ServerHandler h, int msgID, int order, byte[] body) =>
            DeviceFrame(new MessageBagBM(msgID, h.SN, h.Password) { OrderID = order }.ToBytes(), MessageBagBM.DecipheringTranslate, MessageBagBM.EncryptTranslate, body);

        internal static byte[] FC8864Frame(CU5816AServerHandler h, int msgID, int order, byte[] body) =>
            DeviceFrame(new MessageBagFC8864(msgID, h.SN, h.Password) { OrderID = order }.ToBytes(), MessageBagFC8864.DecipheringTranslate, MessageBagFC8864.EncryptTranslate, body);

        internal static byte[] Body(IStructSerializable s) { var m = new MemoryStream(); m.WriteClassV2(s); return m.ToArray(); }

        /// <summary>The request the fake device received with this MsgID's command triple (from a PC-form frame of it).</summary>
        internal static byte[] Received(FakeDevice fake, Func<byte[], byte[]> decipher, byte[] pcFrame)
        {
            byte[] triple = decipher(pcFrame).Skip(25).Take(3).ToArray(), raw;
            while (fake.Frames.TryTake(out raw, 5000))
                if (raw.Skip(25).Take(3).SequenceEqual(triple)) return raw;
            throw new Xunit.Sdk.XunitException("the fake device received no such request");
        }

        /// <summary>Adds the device through DeviceServerManager.AddDevice, as the service does, with the fake device listening on its port; the handler the manager made.</summary>
        internal static T Join<T>(MJNetDevice device, FakeDevice fake, int doors = 4) where T : BaseDeviceServerHandler => Join<T>(device, fake.Port, fake.Serve, doors);

        /// <summary>Join for a fake that listens on port and starts serving with serve.</summary>
        internal static T Join<T>(MJNetDevice device, ushort port, Action serve, int doors) where T : BaseDeviceServerHandler
        {
            LogicTests.Install("Selnetix.BM.Command");
            LogicTests.Install("Selnetix.FC8864.Command");
            var cfg = DeviceConfig.Single;
            lock (cfg)
            {
                var dic = cfg.DeviceInfoDic ?? (cfg.DeviceInfoDic = new Dictionary<string, DeviceStruct>());
                // The table beside the program may name the type by another model (CU-DK402); a handler that connects to its type's ListenPort (DK402) takes the first entry of the type.
                string model = dic.Values.FirstOrDefault(v => v.TypeID == (int)device.ObjectType)?.Model ?? device.ObjectType.ToString();
                dic[model] = new DeviceStruct { Model = model, TypeID = (int)device.ObjectType, IsUse = true, Minmum = 1, Maxmum = doors, ListenPort = port };
            }
            device.IP = "127.0.0.1";
            device.TcpListenPort = port;
            serve();
            var joined = new ManualResetEventSlim();
            bool ok = false;
            // The manager's 30 s ping reconnects a device still offline, which would supersede the connection under test.
            DeviceServerManager.Single.StopPingTime();
            // The handler's constructor reads the device table unlocked; other tests write it under this lock.
            lock (cfg) DeviceServerManager.Single.AddDevice(device, r => { ok = r; joined.Set(); });
            Assert.True(joined.Wait(10000) && ok, "the handler did not connect to the fake device");
            return DeviceServerManager.Single.GetServerHander<T>(device.IP);
        }

        /// <summary>First data item of each bag with this MsgID, taken ahead of the handler's own listener: the handler's next step builds a SwingCardInfo, whose WPF image field Mono cannot load, and its throw ends the event before any later listener.</summary>
        internal static BlockingCollection<object> DataAhead<THead, TBag>(Communicator<THead, TBag> c, int msgID, Func<TBag, object> first)
            where THead : MessageBagHead where TBag : MessageBag<THead>, new()
        {
            var got = new BlockingCollection<object>();
            var f = typeof(Communicator<THead, TBag>).GetField("MessageBagReceived", BindingFlags.Instance | BindingFlags.NonPublic);
            EventHandler<MessageBagEventArgs<THead, TBag>> mine = (o, e) => { if (e.MessageBag.Head.MsgID == msgID) got.Add(first(e.MessageBag)); };
            f.SetValue(c, Delegate.Combine(mine, (Delegate)f.GetValue(c)));
            return got;
        }

        internal static BH804 NewBH804() => new BH804 { Model = "BH804", SerialNumber = "00000000001", Name = "BH804" };

        [Fact]
        public void BMCommand_ReplyWithItsOrderReachesTheCallback()
        {
            var device = NewBH804();
            using (var fake = new FakeDevice(MessageBagBM.DecipheringTranslate))
            {
                var h = Join<BH804ServerHandler>(device, fake);
                try
                {
                    // Read clock (0x35) is answered by 0x1035: seconds, minutes, hours, day, month, week, year, BCD, lowest first.
                    fake.Answer = raw => raw[25] == 0x02 && raw[26] == 0x01 ? BMFrame(h, 0x1035, OrderOf(raw), new byte[] { 0x09, 0x08, 0x07, 0x06, 0x05, 0x01, 0x24 }) : null;
                    var got = new BlockingCollection<Tuple<YKTResultCode, DateTime>>();
                    h.Msg0xBL804063Handler((code, time) => got.Add(Tuple.Create(code, time)));
                    Tuple<YKTResultCode, DateTime> r;
                    Assert.True(got.TryTake(out r, 5000), "no callback");
                    Assert.Equal(YKTResultCode.OK, r.Item1);
                    Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), r.Item2);
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        [Fact]
        public void U20CRequestNamedByAFollowUpEntry_StillTakesItsFollowUpReply()
        {
            LogicTests.Install("Selnetix.U20C.Command");
            var c = new U20CSerialPortCommunicator("COM_TEST");
            var bag = new MessageBagU20C(0x30);
            bag.MessageData.Add(new byte[] { 0x12, 0x34 });
            var got = new List<MessageBagU20C>();
            c.MessageBagReceived += (o, e) => got.Add(e.MessageBag);
            try
            {
                // The closed port drops the frame but the request stays registered (a closed port also runs no callback, so the match is read from the bag).
                c.SendMessageBag(bag, (comm, rnd, rst, timeout, data) => { }, 5000);
                // The device answers 0x30 with the reply head, 0x30 again and a result count of 7; XOR, then SUM, close it.
                byte[] request = bag.ToBytes(), reply = ProtocolTests.Sealed(MessageHeadU20C.RND_HEAD, new byte[] { 8, request[3], request[4], 0, 0, 0, 7 });
                c.MessagePackager.PackageMessage(reply);
                c.MessagePackager.PackageMessage(reply);
                Assert.Equal(2, got.Count);
                Assert.True(got[0].IsCallbackMsg && !got[0].HasFollowMsg, "the follow-up table did not give the reply to its request");
                Assert.False(got[1].IsCallbackMsg, "the final follow-up reply left its request registered");
                Assert.Equal(7u, Assert.Single(got[0].MessageData));
            }
            finally { c.Close(); }
        }

        [Fact]
        public void BH804SwipeFrame_ReachesTheHandlerAsTheBMRecordItReads()
        {
            var device = NewBH804();
            using (var fake = new FakeDevice(MessageBagBM.DecipheringTranslate))
            {
                var h = Join<BH804ServerHandler>(device, fake);
                try
                {
                    var swipes = DataAhead(h.CmdHandler.TcpClient, 0xF001, b => b.MessageData[0]);
                    var card = new RecordReadCardFormatInfoBM { CardNo = "12345678", DTime = new DateTime(2024, 5, 6, 7, 8, 9), DoorTag = 3, State = (ReadCardRecordState)1 };
                    fake.Send(BMFrame(h, 0xF001, 0, Body(card)));
                    object data;
                    Assert.True(swipes.TryTake(out data, 5000), "no swipe bag");
                    var r = Assert.IsType<RecordReadCardFormatInfoBM>(data); // the type BH804ServerHandler.EventsAndDeviceInfo.cs reads the swipe as
                    Assert.Equal(new object[] { "12345678", (byte)2, new DateTime(2024, 5, 6, 7, 8, 9), AccessSignType.IN }, new object[] { r.CardNo, r.DoorNum, r.DTime, r.AccessSign });
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        [Fact]
        public void BH804AuthorizationDownload_Encodes0x7D_AndTheDeviceReceivesTheCard()
        {
            var device = NewBH804();
            using (var fake = new FakeDevice(MessageBagBM.DecipheringTranslate))
            {
                var h = Join<BH804ServerHandler>(device, fake);
                try
                {
                    byte[] download = new MessageBagBM(0x7D, h.SN, h.Password) { MessageData = { new List<AuthorizeCardInfoBM>() } }.ToBytes();
                    // The device takes every card (0x107D with no rejected card: a zero count).
                    fake.Answer = raw => raw.Skip(25).Take(3).SequenceEqual(MessageBagBM.DecipheringTranslate(download).Skip(25).Take(3)) ? BMFrame(h, 0x107D, OrderOf(raw), new byte[4]) : null;
                    var card = new AuthorizeCardInfo { CardNo = "12345678", TermOfValidity = new DateTime(2030, 1, 1), Authorize = (OpenDoorAuthorize)1 };
                    var finished = new BlockingCollection<Tuple<YKTResultCode, List<AuthorizeCardInfo>>>();
                    h.Msg0xBL804060HandlerV2(new List<CardAuthorize>(), new List<AuthorizeCardInfo> { card }, (c, batch, errors) => { }, (c, errors) => finished.Add(Tuple.Create(c, errors)));

                    byte[] body = Received(fake, MessageBagBM.DecipheringTranslate, download).Skip(32).ToArray();
                    int offSet = 0;
                    Assert.Equal(1u, BaseParseUtility.ReadUInt32Rev(body, ref offSet));
                    Assert.Equal("12345678", BaseParseUtility.ReadClassV2<AuthorizeCardInfoBM>(body, ref offSet).CardNo);
                    Tuple<YKTResultCode, List<AuthorizeCardInfo>> r;
                    Assert.True(finished.TryTake(out r, 5000), "the download did not finish");
                    Assert.Equal(YKTResultCode.OK, r.Item1);
                    Assert.Empty(r.Item2);
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        /// <summary>A CU5816A as the service holds it; its constructor names its doors through GetString (no WPF here), so only the fields the handler reads are set.</summary>
        internal static CU5816A NewCU5816A()
        {
            var cu = (CU5816A)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(CU5816A));
            cu.Name = "CU5816A";
            cu.SerialNumber = "00000001";
            cu.Password = "FFFFFFFF";
            cu.Childs = new HashSet<IdentityGUID>(); // read by the MelnoNex link's device-state notice when it is subscribed
            return cu;
        }

        [Fact]
        public void CU5816AEvent0xF001_CarriesItsRecord()
        {
            var device = NewCU5816A();
            using (var fake = new FakeDevice(MessageBagFC8864.DecipheringTranslate))
            {
                var h = Join<CU5816AServerHandler>(device, fake, 16);
                try
                {
                    var swipes = DataAhead(h.CmdHandler.TcpClient, 0xF001, b => b.MessageData[0]);
                    var card = new RecordReadCardFormatInfo { CardNo = "12345678", DTime = new DateTime(2024, 5, 6, 7, 8, 9), DoorTag = 4, State = (ReadCardRecordState)1 };
                    fake.Send(FC8864Frame(h, 0xF001, 0, Body(card)));
                    object data;
                    Assert.True(swipes.TryTake(out data, 5000), "no swipe bag");
                    var r = Assert.IsType<RecordReadCardFormatInfo>(data); // the type CU5816AServerHandler.cs reads 0xF001 as
                    Assert.Equal(new object[] { "12345678", (byte)2, new DateTime(2024, 5, 6, 7, 8, 9), AccessSignType.IN }, new object[] { r.CardNo, r.DoorNum, r.DTime, r.AccessSign });
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        [Fact]
        public void CU5816AOpenDoorTimePeriods_0x1055IsDecoded_Until0x1056()
        {
            var device = NewCU5816A();
            using (var fake = new FakeDevice(MessageBagFC8864.DecipheringTranslate))
            {
                var h = Join<CU5816AServerHandler>(device, fake, 16);
                try
                {
                    // Group 3: seven days of eight periods, the first 08:30-17:45, the others empty.
                    var periods = Enumerable.Range(0, 56).Select(i => i == 0 ? new TimeIntervalInfoV2(new TimeSpan(8, 30, 0), new TimeSpan(17, 45, 0)) : new TimeIntervalInfoV2()).ToList();
                    byte[] group = new byte[] { 0, 3 }.Concat(periods.SelectMany(p => Body(p))).ToArray();
                    fake.Answer = raw =>
                    {
                        if (raw[25] != (byte)'F' || raw[26] != 2) return null;
                        fake.Send(FC8864Frame(h, 0x1055, OrderOf(raw), group));
                        // The end packet follows a little later: the communicator starts a reply's callback task before the previous one of the same order has run.
                        System.Threading.Tasks.Task.Delay(300).ContinueWith(t => fake.Send(FC8864Frame(h, 0x1056, OrderOf(raw), new byte[] { 1, 0, 0, 0 })));
                        return null;
                    };
                    var got = new BlockingCollection<Tuple<YKTResultCode, Dictionary<int, List<TimeIntervalInfoV2>>>>();
                    h.Msg0xCU5816006Handler((code, dic) => got.Add(Tuple.Create(code, dic)));
                    Tuple<YKTResultCode, Dictionary<int, List<TimeIntervalInfoV2>>> r;
                    Assert.True(got.TryTake(out r, 5000), "no callback");
                    Assert.Equal(YKTResultCode.OK, r.Item1);
                    var list = Assert.Single(r.Item2, kv => kv.Key == 3).Value;
                    Assert.Equal(56, list.Count);
                    Assert.Equal(new[] { new TimeSpan(8, 30, 0), new TimeSpan(17, 45, 0) }, new[] { list[0].StartTime, list[0].EndTime });
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        [Fact]
        public void CU5816ADownload_IsAnsweredAfterItsCapacityRead()
        {
            var device = NewCU5816A();
            using (var fake = new FakeDevice(MessageBagFC8864.DecipheringTranslate))
            {
                var h = Join<CU5816AServerHandler>(device, fake, 16);
                try
                {
                    // The device answers the capacity read (88, 'G' 1) with 0x1058 and the download (0x5D, 'G' 4) with 0x105D rejecting the card (a count, then the card as sent).
                    var capacity = new AuthorizeCapacityInfo { SortAreaCapacity = 1000, NoSortAreaCapacity = 30000, NoSortAreaCurrentCount = 28500 };
                    var card = new AuthorizeCardInfo64 { CardNo = "12345678", TermOfValidity = new DateTime(2030, 1, 1) };
                    fake.Answer = raw => raw[25] != (byte)'G' ? null : raw[26] == 1 ? FC8864Frame(h, 0x1058, OrderOf(raw), Body(capacity))
                        : raw[26] == 4 ? FC8864Frame(h, 0x105D, OrderOf(raw), new byte[] { 0, 0, 0, 1 }.Concat(Body(card)).ToArray()) : null;
                    var finished = new BlockingCollection<Tuple<YKTResultCode, AuthorizeCapacityInfo, YKTResultCode, List<AuthorizeCardInfo64>>>();
                    // MsgHandler_5816A037's order: the capacity first, the download on its OK.
                    h.Msg0xCU5816032Handler((code, info) => h.Msg0xCU5816036HandlerV2(new List<CardAuthorize>(), new List<AuthorizeCardInfo64> { card },
                        (c, batch, errors) => { }, (c, errors) => finished.Add(Tuple.Create(code, info, c, errors))));

                    Tuple<YKTResultCode, AuthorizeCapacityInfo, YKTResultCode, List<AuthorizeCardInfo64>> r;
                    Assert.True(finished.TryTake(out r, 5000), "the download did not finish");
                    Assert.Equal(YKTResultCode.OK, r.Item1);
                    Assert.Equal(1500u, r.Item2.NoSortAreaCapacity - r.Item2.NoSortAreaCurrentCount); // the processor's fast path needs 1000 free
                    Assert.Equal(YKTResultCode.OK, r.Item3);
                    Assert.Equal("12345678", Assert.Single(r.Item4).CardNo); // the rejected card, decoded from 0x105D
                    byte[] body = Received(fake, MessageBagFC8864.DecipheringTranslate, new MessageBagFC8864(0x5D, h.SN, h.Password) { MessageData = { new List<AuthorizeCardInfo64>() } }.ToBytes()).Skip(32).ToArray();
                    int offSet = 0;
                    Assert.Equal(1, BaseParseUtility.ReadInt32Rev(body, ref offSet));
                    Assert.Equal("12345678", BaseParseUtility.ReadClassV2<AuthorizeCardInfo64>(body, ref offSet).CardNo);
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        class ShippedDeviceConfig : DeviceConfig
        {
            public ShippedDeviceConfig(string path) { UseEncrypt = true; Init(path, "Config"); }
        }

        [Fact]
        public void DK402SwipeWithSDID0x40_FindsTheFirstDoorTheShippedDeviceConfigGives()
        {
            // The door tags DeviceServerManager.CreateDoorList gives a new DK402 (Minmum..Maxmum of the shipped table); YKTClientManager.DevServerManager_ActualTimeState
            // takes the door whose Tag equals the swipe's SDID (both read by code Mono does not run: GetString).
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "008_SelnetixYKTService")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            var dk402 = new ShippedDeviceConfig(Path.Combine(dir, "008_SelnetixYKTService", "files", "File", "DeviceConfig.xml")).GetDeviceStruct((int)ObjectType.DK402);
            var tags = Enumerable.Range(dk402.Minmum, dk402.Maxmum - dk402.Minmum + 1).ToList();

            LogicTests.Install401();
            var device = new DK402 { Name = "DK402", SerialNumber = "00000002" };
            using (var fake = new FakeDevice(raw => raw))
            {
                var h = Join<DK402ServerHandler>(device, fake);
                try
                {
                    var swipes = DataAhead(h.CmdHandler.TcpClient, 0x60, b => b.MessageData[0]);
                    // 0x60 from the controller: SDID 0x40, state 0x30, six ASCII characters, YMDHM; XOR, then SUM.
                    byte[] body = new byte[] { 0x40, 0x30 }.Concat(System.Text.Encoding.ASCII.GetBytes("000001")).Concat(new DateTime(2024, 5, 6, 7, 8, 0).ConvertToByteArrayV2(DateTimeType.YMDHM)).ToArray();
                    fake.Send(DK402ReplyTests.Frame401(0x60, body));
                    object sdid;
                    Assert.True(swipes.TryTake(out sdid, 5000), "no swipe bag");
                    Assert.Equal(tags[0], (int)sdid); // DK402ServerHandler: info.SDID = (int)MessageData[0]
                    Assert.Equal(4, tags.Count);
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        [Fact]
        public void LEDModifiedToANewIP_WhoseOldIPWasNotConnected_IsConnected()
        {
            var oldLed = new LED { Name = "LED", IP = "127.0.0.81" };
            var newLed = new LED { Name = "LED", IP = "127.0.0.82" };
            // As BaseCmdInfo passes an edit of a screen the manager holds no handler for.
            LEDManager.Single.ModifyDevice(oldLed, newLed);
            try
            {
                Assert.True(LEDManager.Single.LEDManagerDic.ContainsKey(newLed.IP), "the screen at its new IP was not connected");
            }
            finally { LEDManager.Single.DeleteDevice(newLed); }
        }

        [Fact]
        public void U20CAddedAgainOnItsPort_AfterTheLastOneWasDeleted_IsInTheMapThePortReads()
        {
            LogicTests.Install("Selnetix.U20C.Command");
            var u20c = new DataStructure.U20C { Name = "U20C", COM = 91, Address = 1 };
            DeviceServerManager.Single.AddDevice(u20c);
            DeviceServerManager.Single.DeleteDevice(u20c);
            var again = new DataStructure.U20C { Name = "U20C", COM = 91, Address = 1 };
            DeviceServerManager.Single.AddDevice(again);
            try
            {
                // The port's communicator, made for the first U20C, routes what it reads to the handlers in its map.
                var port = (U20CSPCommunicatorHelper)DeviceServerManager.Single.SerialPortCommDic[91];
                Assert.Same(DeviceServerManager.Single.SerialDeviceServerManagerDic[91], port.DevServerDic);
                Assert.True(port.DevServerDic.ContainsKey(1), "the port's communicator does not see the device added again");
            }
            finally { DeviceServerManager.Single.DeleteDevice(again); }
        }

        [Fact]
        public void DoorCall_ThroughTheDoorsParentDevice_OpensThatDoorOnTheBHDevice()
        {
            // 003's MsgHandler_0004 takes the door's parent from the cache and calls (parent as YKTSubSystem).CallObject(door); this is that call.
            string db = DataStructureTests.ServiceDatabase("call");
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.BH804, typeof(BH804));
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.BHCommDoor, typeof(BHCommDoor));
            var device = NewBH804();
            device.ID = 31;
            using (var fake = new FakeDevice(MessageBagBM.DecipheringTranslate))
            {
                var h = Join<BH804ServerHandler>(device, fake);
                try
                {
                    var door = new BHCommDoor { ID = 32, Name = "door 2", Parent = device.Identity, Tag = 2 };
                    Assert.True(DataStructureTests.Wait<bool>(done => device.Insert((ok, msg) => done(ok))));
                    Assert.True(DataStructureTests.Wait<bool>(done => door.Insert((ok, msg) => done(ok))));
                    Assert.True(DataStructureTests.Wait<bool>(done => BaseObjectManager.InitInstanceManagers((ok, err) => done(ok))));
                    Assert.True(BaseObjectManager.TryGetInstanceManager(ObjectType.BH804, out var manager));
                    var parent = DataStructureTests.Wait<BaseObject>(done => manager.TryGetCacheItem(ObjectType.BH804, 31, (found, obj) => done(obj)));

                    byte[] open = new MessageBagBM(62, h.SN, h.Password) { MessageData = { new List<byte>() } }.ToBytes();
                    // The device answers the open-door command with its general success reply (0x10FF).
                    fake.Answer = raw => raw.Skip(25).Take(3).SequenceEqual(MessageBagBM.DecipheringTranslate(open).Skip(25).Take(3)) ? BMFrame(h, 0x10FF, OrderOf(raw), new byte[0]) : null;
                    var got = new BlockingCollection<bool>();
                    ((YKTSubSystem)parent).CallObject(door.Identity, got.Add);
                    byte[] request = Received(fake, MessageBagBM.DecipheringTranslate, open);
                    Assert.Equal(new byte[] { 0, 1, 0, 0 }, request.Skip(32).Take(4)); // door 2 of four
                    bool opened;
                    Assert.True(got.TryTake(out opened, 5000), "no result");
                    Assert.True(opened);
                }
                finally
                {
                    DeviceServerManager.Single.DeleteDevice(device);
                    YktDB.DBHandler.Single.DBService.Close();
                    MariaDb.DropDatabase(db);
                }
            }
        }
    }
}
