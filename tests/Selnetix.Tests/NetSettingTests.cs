/*
 * Registers device models in DeviceConfig and in BaseObject's creator, then runs DeviceCmdHelper
 * batch commands through Run. Run waits for the finished callback and returns what was reported
 * for each device. One test plants a CaughtBH under a serial in DevServerHandlerDic, so door and
 * clock commands land on its overrides. The others check that a TcpClient-mode device is reported
 * offline without being dialled, and that devices with no handler or a blank serial give no result
 * while the batch still finishes. All of them mutate the shared singletons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DeviceNetSettingTool;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.Mellatro.Protocol;
using Selnetix.Search;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Xunit;
using DateTimeInfo = Selnetix.Mellatro.Struct.DateTimeInfo;

namespace Selnetix.Tests
{
    /// <summary>024 DeviceCmdHelper: batch door and clock commands, sent through 054's handlers to devices simulated on 127.0.0.1.</summary>
    public class NetSettingTests
    {
        /// <summary>Catches the BH door and clock calls of 024 on the handler's own virtual methods, answering OK.</summary>
        class CaughtBH : BH804ServerHandler
        {
            /// <summary>
            /// The calls are kept in order, because the test compares them as a sequence; door
            /// lists appear in hex, so four doors numbered 1 read "01-01-01-01".
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public CaughtBH(MJNetDevice device) : base(device) { }
            public override void Msg0xBL804055Handler(DoorAction a, List<byte> doors, BHCommDevice dev, Action<YKTResultCode> r) { Calls.Add(a + " " + BitConverter.ToString(doors.ToArray())); r(YKTResultCode.OK); }
            /// <summary>
            /// The fixed time reported here is what ModifyTime hands to its read-time callback.
            /// </summary>
            public override void Msg0xBL804063Handler(Action<YKTResultCode, DateTime> r) { Calls.Add("read clock"); r(YKTResultCode.OK, new DateTime(2020, 1, 2)); }
            public override void Msg0xBL804064Handler(Action<YKTResultCode> r) { Calls.Add("set clock"); r(YKTResultCode.OK); }
        }

        /// <summary>
        /// listenPort defaults to 0 for models that do not listen.
        /// </summary>
        static void Configure(string model, ObjectType type, Type cls, int listenPort = 0)
        {
            BaseObject.InstanceCreator.RegisterObjectType((int)type, cls);
            var cfg = DeviceConfig.Single;
            // The lock guards the shared config against tests running in parallel; the dictionary
            // is created if it is null, and the indexer replaces an earlier entry for the model
            // instead of throwing.
            lock (cfg)
                (cfg.DeviceInfoDic ?? (cfg.DeviceInfoDic = new Dictionary<string, DeviceStruct>()))[model] =
                    new DeviceStruct { Model = model, TypeID = (int)type, ListenPort = listenPort, IsUse = true, Maxmum = 4 };
        }

        /// <summary>Runs one batch; what processAction reported, once finishedAction has fired.</summary>
        static List<Tuple<YKTResultCode, MJNetDevice>> Run(Action<List<BaseControllerParams>, Action<YKTResultCode, MJNetDevice>, Action> cmd, params BaseControllerParams[] devices)
        {
            // processAction may be called from several threads, so additions to got are locked.
            var got = new List<Tuple<YKTResultCode, MJNetDevice>>();
            var done = new System.Threading.ManualResetEventSlim();
            cmd(devices.ToList(), (c, d) => { lock (got) got.Add(Tuple.Create(c, d)); }, done.Set);
            // If finishedAction does not fire within 5 s, the test fails here.
            Assert.True(done.Wait(5000), "the batch did not finish");
            return got;
        }

        [Fact]
        public void BH_DoorActionsAndClock_CallTheBHHandler()
        {
            Configure("BH804", ObjectType.BH804, typeof(BH804));
            var bh = (BH804)BaseObject.Create(ObjectType.BH804);
            var caught = new CaughtBH(bh);
            // The entry is keyed by serial number, and this replaces any handler already stored
            // under it.
            DeviceCmdHelper.Single.DevServerHandlerDic["BH8040002"] = caught;
            var p = new BaseControllerParams { Model = "BH804", SerialNumber = "BH8040002" };
            var helper = DeviceCmdHelper.Single;
            DateTime old = default(DateTime);

            Run(helper.OpenDoor, p);
            Run(helper.CloseDoor, p);
            Assert.Equal(YKTResultCode.OK, Assert.Single(Run(helper.NormallyOpenDoor, p)).Item1);
            // The lambda fits ModifyTime's extra read-time callback into Run's three-argument
            // shape; Item2 must be the very device the caught handler was built with.
            Assert.Same(bh, Assert.Single(Run((l, a, f) => helper.ModifyTime(l, (c, d, t) => old = t, a, f), p)).Item2);

            // ModifyTime reads the clock before it sets it.
            Assert.Equal(new[] { "OpenDoor 01-01-01-01", "CloseDoor 01-01-01-01", "NormallyOpen 01-01-01-01", "read clock", "set clock" }, caught.Calls);
            Assert.Equal(new DateTime(2020, 1, 2), old);
        }

        [Fact]
        public void BH_InTcpClientMode_IsNotDialled_AndKeepsItsSearchedSettings()
        {
            Configure("BL101", ObjectType.BL101, typeof(BL101));
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            // LocalTcpPort points at the listener, so any dial to the device would leave a
            // connection pending there.
            var p = new BLControllerParams
            {
                Model = "BL101", SerialNumber = "BL1010003", IP = "127.0.0.1", Mode = TcpWorkMode.TcpClient, Password = "1234",
                LocalTcpPort = (ushort)((IPEndPoint)device.LocalEndpoint).Port, TargetIP = "127.0.0.1", TargetPort = 9000,
            };
            try
            {
                var got = Assert.Single(Run(DeviceCmdHelper.Single.OpenDoor, p));
                Assert.Equal(YKTResultCode.DeviceOffline, got.Item1); // the device has not called in
                var dev = Assert.IsType<BL101>(got.Item2);
                // The searched settings are copied onto the device; SerialNumber keeps only its
                // last four characters, so "BL1010003" becomes "0003".
                Assert.Equal(new object[] { 1, "1234", "127.0.0.1", 9000, "0003" }, new object[] { dev.TcpMode, dev.Password, dev.TargetIP, dev.TargetPort, dev.SerialNumber });
                // Pending checks for a queued connection without accepting it.
                Assert.False(device.Pending(), "a TcpClient-mode device was dialled");
            }
            finally { device.Stop(); }
        }

        [Fact]
        public void DeviceWithoutHandlerOrSerial_IsSkipped_AndTheBatchStillFinishes()
        {
            Configure("DK808", ObjectType.DK808, typeof(DK808));
            var noHandler = new BaseControllerParams { Model = "DK808", SerialNumber = "DK8080004", IP = "127.0.0.1" };
            // A serial of only whitespace counts as having no serial.
            var noSerial = new BaseControllerParams { Model = "DK808", SerialNumber = " ", IP = "127.0.0.1" };

            // Neither device produces a result, yet Run returns, which means finishedAction still
            // fired.
            Assert.Empty(Run(DeviceCmdHelper.Single.OpenDoor, noHandler, noSerial));
            // Skipping the device does not create a handler or store one under its serial.
            Assert.False(DeviceCmdHelper.Single.DevServerHandlerDic.ContainsKey("DK8080004"));
        }
    }
}
