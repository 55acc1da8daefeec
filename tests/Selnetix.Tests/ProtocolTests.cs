using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using Selnetix.Mellatro.Protocol;
using Selnetix.S7.Protocol;
using Selnetix.U20C.Protocol;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>015 U20C, 029 Mellatro (401), 050 S7: a bag's frame from ToBytes, and the device's reply frame read back by the protocol's own communicator.</summary>
    public class ProtocolTests
    {
        /// <summary>Head and body followed by XOR over them, then SUM over them and the XOR: the check bytes each of these protocols ends a frame with.</summary>
        internal static byte[] Sealed(params IEnumerable<byte>[] parts)
        {
            var f = parts.SelectMany(p => p).Concat(new byte[2]).ToArray();
            f[f.Length - 2] = CheckCodeHelper.XOR(f.Take(f.Length - 2).ToArray());
            f[f.Length - 1] = CheckCodeHelper.SUM(f.Take(f.Length - 1).ToArray());
            return f;
        }

        /// <summary>Feeds a frame to the communicator's packager (its head, length and check rules); the bag it raised, or null if the frame was refused.</summary>
        static TBag Receive<THead, TBag>(Communicator<THead, TBag> c, byte[] frame)
            where THead : MessageBagHead where TBag : MessageBag<THead>, new()
        {
            TBag got = null;
            c.MessageBagReceived += (s, e) => got = e.MessageBag;
            try { c.MessagePackager.PackageMessage(frame); } finally { c.Close(); }
            return got;
        }

        /// <summary>Puts a command set's dll beside the program (PathHelper.AppPath), where the protocols' parser managers load it from.</summary>
        static void Install(string assembly) => LogicTests.Install(assembly);

        static byte[] Corrupt(byte[] frame) { var f = (byte[])frame.Clone(); f[f.Length - 1] ^= 0x01; return f; }

        // U20C: request 0x30 carries its two bytes, and its reply (0x30 answered with a result count) is decoded by 067.
        static byte[] U20CRequest() { Install("Selnetix.U20C.Command"); var bag = new MessageBagU20C(0x30); bag.MessageData.Add(new byte[] { 0x12, 0x34 }); return bag.ToBytes(); }
        static byte[] U20CReply(byte[] request) => Sealed(MessageHeadU20C.RND_HEAD, new byte[] { 8, request[3], request[4], 0, 0, 0, 7 });

        [Fact]
        public void U20C_RequestFrame_ReadsBackAsReplyWithSameHead()
        {
            byte[] request = U20CRequest();
            Assert.Equal(Sealed(new byte[] { 0xA4, 0x19, 6, 0x9D, 0x30, 0x12, 0x34 }), request);

            var bag = Receive(new U20CSerialPortCommunicator("COM_TEST"), U20CReply(request));
            Assert.NotNull(bag);
            Assert.Equal(0x30, bag.Head.MsgID);
            Assert.Equal(8, bag.Head.CheckLength);
            Assert.Equal(0x9D, bag.Head.Type);
            Assert.Equal(7u, Assert.Single(bag.MessageData));
        }

        // 401: bodies come from the command sets listed in Config/MessageConfig.xml; set time 0x11 is answered by time reply 0x18 with the same body.
        static readonly Selnetix.Mellatro.Struct.DateTimeInfo Time401 = new Selnetix.Mellatro.Struct.DateTimeInfo { DTime = new DateTime(2024, 5, 6, 7, 8, 9) };

        static byte[] Request401()
        {
            LogicTests.Install401();
            var bag = new MessageBag401(0x11);
            bag.MessageData.Add(Time401);
            return bag.ToBytes();
        }

        static byte[] Reply401(byte[] request) => Sealed(new byte[] { 0xA9, request[1], request[2], 0x18 }, request.Skip(4).Take(request.Length - 6));

        [Fact]
        public void Mellatro_SetTimeFrame_BodyReadsBackThroughTimeReply()
        {
            byte[] request = Request401();
            Assert.Equal(new byte[] { 0xA4, (byte)(request.Length - 2), 0x20, 0x11 }, request.Take(4));
            Assert.True(request.Length > 6, "no body written");
            Assert.Equal(Sealed(request.Take(request.Length - 2)), request);

            var bag = Receive(new DKSerialPortCommunicator("COM_TEST"), Reply401(request));
            Assert.NotNull(bag);
            Assert.Equal(0x18, bag.Head.MsgID);
            Assert.Equal(0x20, bag.Head.DID);
            Assert.Equivalent(Time401, Assert.Single(bag.MessageData), strict: true);
        }

        // S7: requests carry a 3-byte BCD password that replies lack; the length byte counts the bytes after it.
        static readonly Selnetix.S7.Struct.DateTimeInfo TimeS7 = new Selnetix.S7.Struct.DateTimeInfo { DTime = new DateTime(2024, 5, 6, 7, 8, 9) };

        static byte[] ReplyS7()
        {
            Install("Selnetix.S7.Command");
            byte[] body = TimeS7.Write();
            return Sealed(new byte[] { 0xA9, 0x16, (byte)(body.Length + 5), 0x74, 0x20, 0x1D }, body);
        }

        [Fact]
        public void S7_ReadTimeFrame_CarriesPassword_AndTimeReplyBodyReadsBack()
        {
            byte[] reply = ReplyS7();
            Assert.Equal(Sealed(new byte[] { 0xA4, 0x19, 8, 0x74, 0x20, 0x12, 0x34, 0x56, 0x1D }), new MessageBag_S7(0x1D).ToBytes());

            var bag = Receive(new TcpClient_S7("127.0.0.1", 1), reply);
            Assert.NotNull(bag);
            Assert.Equal(0x1D, bag.Head.MsgID);
            Assert.Equivalent(TimeS7, Assert.Single(bag.MessageData), strict: true);
        }

        [Fact]
        public void EachProtocol_RefusesReplyWhoseSumByteIsWrong()
        {
            Assert.Null(Receive(new U20CSerialPortCommunicator("COM_TEST"), Corrupt(U20CReply(U20CRequest()))));
            Assert.Null(Receive(new DKSerialPortCommunicator("COM_TEST"), Corrupt(Reply401(Request401()))));
            Assert.Null(Receive(new TcpClient_S7("127.0.0.1", 1), Corrupt(ReplyS7())));
        }
    }
}
