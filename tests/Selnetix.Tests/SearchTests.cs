/*
 * Tests the device-search handlers by sending UDP replies from a loopback socket to the port each
 * handler listens on, then reading what its ReceivedNotify event reports. Outgoing broadcasts are
 * captured by subclasses that override Send, so the request frames can be checked byte by byte.
 * Configure writes a model entry into the shared DeviceConfig.Single before a test that needs it.
 * Take waits up to five seconds for a reported device, and a missing reply fails the test rather
 * than blocking it.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.Search;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>Device search (036): replies are sent from 127.0.0.1 to the handler's own socket; the broadcast Send is captured, never sent.</summary>
    public class SearchTests
    {
        /// <summary>
        /// Replaces Send so StartSearch stores the frame it built and nothing goes on the network.
        /// </summary>
        class SentBL : BLSearchHanlder { public byte[] Sent; public override void Send(byte[] buff) => Sent = buff; }
        class SentDK : DKSearchHanlder { public byte[] Sent; public override void Send(byte[] buff) => Sent = buff; }

        static BlockingCollection<BaseControllerParams> Listen(BaseSearchHandler h)
        {
            var got = new BlockingCollection<BaseControllerParams>();
            // Each reported device's parameters go into a blocking collection, so a test can wait
            // for the background receive.
            h.ReceivedNotify += e => got.Add(e.ControllerParams);
            return got;
        }

        static void Reply(BaseSearchHandler h, int port, params byte[][] datagrams)
        {
            // A throwaway socket on an ephemeral loopback port stands in for the device. Port 0
            // means the handler's own bound port, taken from Comm.Client.LocalEndPoint.
            using (var dev = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                foreach (var d in datagrams)
                    dev.Send(d, d.Length, new IPEndPoint(IPAddress.Loopback, port == 0 ? ((IPEndPoint)h.Comm.Client.LocalEndPoint).Port : port));
        }

        static void Configure(string model, int typeID = 0, int listenPort = 0)
        {
            var cfg = DeviceConfig.Single;
            // DeviceConfig.Single is a shared singleton, so the dictionary is created and written
            // under its lock; an existing entry for the model is replaced.
            lock (cfg)
            {
                var dic = cfg.DeviceInfoDic ?? (cfg.DeviceInfoDic = new Dictionary<string, DeviceStruct>());
                dic[model] = new DeviceStruct { Model = model, TypeID = typeID, ListenPort = listenPort, IsUse = true };
            }
        }

        static BaseControllerParams Take(BlockingCollection<BaseControllerParams> got)
        {
            // Fails with "no device reported" if nothing arrives within 5000 ms.
            Assert.True(got.TryTake(out var p, 5000), "no device reported");
            return p;
        }

        [Fact]
        public void BlSearch_ParsesEscapedDeviceReply()
        {
            // The expected Model is this configured name, not the text held inside the serial
            // number.
            Configure("CU-DT16");
            var m = new MemoryStream();
            m.WriteObject((byte)0x7E);
            m.WriteObjectRev(0x01020304u);                                  // module ID
            m.WriteObjectASCII("MC-5816A00001234");                          // model (8) inside the 16-byte SN
            m.PasswordToBCD("1234");                                         // 12 34 FF FF
            m.WriteObject(new byte[] { 0x37, 0, 0, 0, 0, 0, 0 });            // block lengths (sum 55) + 4 unread
            m.WriteObject(new byte[] { 0x00, 0x1A, 0x2B, 0x3C, 0x7F, 0x7E }); // MAC, escaped on the wire
            m.WriteObject(new byte[] { 192, 168, 1, 50, 255, 255, 255, 0, 192, 168, 1, 1, 8, 8, 8, 8, 8, 8, 4, 4 });
            m.WriteObject((byte)2);                                          // work mode
            m.WriteObjectRev((ushort)8101); m.WriteObjectRev((ushort)8102); m.WriteObjectRev((ushort)9000);
            m.WriteObject(new byte[] { 10, 0, 0, 9, 1 });                   // target IP, auto IP
            m.WriteObject(Encoding.ASCII.GetBytes("dev.local".PadRight(99, '\0')));
            m.WriteObject(new byte[] { 0x00, 0x7E });
            // The raw frame contains 0x7E and 0x7F inside the MAC, so escaping makes the wire form
            // longer, which the next assertion checks.
            byte[] wire = BLSearchHanlder.EncryptTranslate(m.ToArray());
            Assert.True(wire.Length > m.Length);

            var h = new BLSearchHanlder();
            var got = Listen(h);
            Reply(h, 0, wire);
            // The handler must undo the escaping to recover the MAC bytes 7F 7E.
            var p = (BLControllerParams)Take(got);

            Assert.Equal(0x01020304u, p.Identity);
            Assert.Equal("CU-DT16", p.Model);
            Assert.Equal("MC-5816A00001234", p.SerialNumber);
            Assert.Equal("1234", p.Password);
            Assert.Equal("00:1A:2B:3C:7F:7E", p.MAC);
            Assert.Equal(new[] { "192.168.1.50", "255.255.255.0", "192.168.1.1", "8.8.8.8", "8.8.4.4" },
                new[] { p.IP, p.SubMask, p.Gateway, p.DNS, p.ReserveDNS });
            // Work-mode byte 2 maps to TcpWorkMode.TcpServer.
            Assert.Equal(TcpWorkMode.TcpServer, p.Mode);
            // The ports were written byte-reversed, so reading back 8101, 8102 and 9000 shows the
            // handler reverses them too.
            Assert.Equal(new ushort[] { 8101, 8102, 9000 }, new[] { p.LocalTcpPort, p.LocalUdpPort, p.TargetPort });
            Assert.Equal("10.0.0.9", p.TargetIP);
            Assert.True(p.UseAutoIP);
            Assert.Equal("dev.local", p.TargetDomainName);
        }

        [Fact]
        public void BlSearch_BuildsFrameWithByteSumChecksum()
        {
            var h = new SentBL();
            h.StartSearch();
            byte[] b = h.Sent;

            // The frame is 36 bytes: 0x7E, sixteen ASCII '0's, four 0xFF, then fixed fields, a
            // 16-bit value, a checksum and a closing 0x7E.
            Assert.Equal(36, b.Length);
            Assert.Equal(0x7E, b[0]);
            Assert.Equal(Enumerable.Repeat((byte)'0', 16), b.Skip(1).Take(16));
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, b.Skip(17).Take(4));
            Assert.Equal(new byte[] { 0x01, 0xFE, 0x00, 0x00, 0x00, 0x00, 0x02 }, b.Skip(25).Take(7));
            // Bytes 32 and 33 form a big-endian 16-bit value that must be nonzero.
            Assert.NotEqual(0, b[32] << 8 | b[33]);
            // The checksum is the byte sum of positions 1 through 33 mod 256, leaving out the
            // opening 0x7E and the checksum itself.
            Assert.Equal((byte)(b.Skip(1).Take(33).Sum(x => (int)x) % 0x100), b[34]);
            Assert.Equal(0x7E, b[35]);
        }

        [Fact]
        public void DkSearch_SendsFixedHeaderAndFiveZeros()
        {
            var h = new SentDK();
            h.StartSearch();
            // The frame is a fixed 15-byte ASCII header followed by five zero bytes, 20 bytes in
            // all.
            Assert.Equal(Encoding.ASCII.GetBytes("CHIYU TECH INC.").Concat(new byte[5]), h.Sent);
        }

        static byte[] DkReply(int length, byte ipLast)
        {
            // A zero-filled reply with the serial at offset 36, the model text at 52, and IP,
            // mask, gateway and MAC from offset 84.
            var b = new byte[length];
            Encoding.ASCII.GetBytes("SN01G7AB").CopyTo(b, 36);
            Encoding.ASCII.GetBytes("SELNETIX WT116").CopyTo(b, 52);
            new byte[] { 192, 168, 0, ipLast, 255, 255, 255, 0, 192, 168, 0, 1, 0xAA, 0xBB, 0xCC, 1, 2, 3 }.CopyTo(b, 84);
            return b;
        }

        [Fact]
        public void DkSearch_ParsesReply_WT116WithG7SerialIsG7()
        {
            var h = new DKSearchHanlder();
            var got = Listen(h);
            Reply(h, 0, DkReply(511, 20));
            var p = Take(got);

            Assert.Equal("SN01G7AB", p.SerialNumber);
            // A serial containing "G7" makes the reply report model "G7" with icon "path_g7", even
            // though the model text at 52 says WT116.
            Assert.Equal("G7", p.Model);
            Assert.Equal("path_g7", p.Icon);
            Assert.Equal(new[] { "192.168.0.20", "255.255.255.0", "192.168.0.1", "AA:BB:CC:01:02:03" },
                new[] { p.IP, p.SubMask, p.Gateway, p.MAC });
        }

        [Fact]
        public void DkSearch_IgnoresReplyOf510BytesOrLess()
        {
            var h = new DKSearchHanlder();
            var got = Listen(h);
            // The 510-byte reply is sent first but dropped; only the 511-byte one (last IP byte
            // 21) is reported.
            Reply(h, 0, DkReply(510, 99), DkReply(511, 21));
            Assert.Equal("192.168.0.21", Take(got).IP);
            // A 300 ms wait that finds nothing shows the short reply was never reported late.
            Assert.False(got.TryTake(out _, 300));
        }

        [Fact]
        public void F395Search_JsonReply_TakesSenderIpSerialFromUuidAndConfiguredPort()
        {
            // Registers F395 with listen port 8000, which the handler uses to set LocalTcpPort.
            Configure("F395", (int)ObjectType.F395, 8000);
            var h = new F395SearchHanlder();
            var got = Listen(h);
            Reply(h, h.ListenPort, Encoding.ASCII.GetBytes(
                "{\"type\":\"AI100\",\"version\":\"1.2\",\"ip\":\"10.9.9.9\",\"mac\":\"AA:BB\",\"uuid\":\"AI100-2020-0001ab12cd\"}"));
            var p = (F395ControllerParams)Take(got);

            // The IP is the UDP sender's address, not the "ip" field in the JSON.
            Assert.Equal("127.0.0.1", p.IP);
            Assert.Equal("F395", p.Model);
            // The serial is the last six characters of "uuid", upper-cased: "...0001ab12cd"
            // becomes "AB12CD".
            Assert.Equal("AB12CD", p.SerialNumber);
            Assert.Equal(8000, p.LocalTcpPort);
            Assert.Equal("1.2", p.Version);
        }
    }
}
