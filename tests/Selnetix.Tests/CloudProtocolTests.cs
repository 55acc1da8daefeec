/*
 * Checks that a cloud login bag survives a trip to bytes and back, both through
 * CloudMessageBag.ParseMessageBag and through a CloudCommunication's packager, and that either
 * path refuses a frame with a damaged check code. LoginFrame builds the shared frame and Corrupt
 * derives the damaged copy from it. A message ID with no analyzer shows the head-only,
 * MsgUnsupported case.
 */
using System.Collections.Generic;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Communication;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>016 cloud protocol with 012's cloud command set (Selnetix.Cloud.Cmd.dll, which CloudMsgAnalyzeManager loads from PathHelper.AppPath by reflection).</summary>
    public class CloudProtocolTests
    {
        /// <summary>A login bag (0x00050001: user, password, login type) written to bytes.</summary>
        static byte[] LoginFrame(int msgID = CloudMessageID.Cloud_0x00050001)
        {
            // The command set is installed before the bag is written because its analyzers write
            // the body; under an ID with none the body stays empty, as the last test shows.
            LogicTests.Install("Selnetix.Cloud.Cmd");
            var bag = new CloudMessageBag(msgID);
            bag.Head.OrderID = 7;
            bag.Head.MsgOrder = 3;
            bag.MessageData.AddRange(new object[] { "admin", "pw", CloudLoginType.LK });
            return bag.ToBytes();
        }

        /// <summary>
        /// Flips the lowest bit of the last byte, the check code, on a copy so the clean frame
        /// stays usable.
        /// </summary>
        static byte[] Corrupt(byte[] frame) { var f = (byte[])frame.Clone(); f[f.Length - 1] ^= 0x01; return f; }

        [Fact]
        public void LoginBag_ToBytesThenParse_KeepsHeadAndBody_AndRefusesWrongCheckCode()
        {
            byte[] frame = LoginFrame();
            var bag = CloudMessageBag.ParseMessageBag(frame);
            Assert.NotNull(bag);
            Assert.Equal(CloudMessageID.Cloud_0x00050001, bag.Head.MsgID);
            Assert.Equal(7, bag.Head.OrderID);
            Assert.Equal(3, bag.Head.MsgOrder);
            Assert.Equal(CloudResultCode.OK, bag.Head.ResultCode);
            // The frame is head, body and a trailing check code, so the body length is what is
            // left after both fixed lengths.
            Assert.Equal(frame.Length - CloudMessageHead.MSG_HEAD_LENGTH - CloudMessageHead.CHECK_CODE_LENGTH, bag.Head.BodyLength);
            Assert.Equal(new List<object> { "admin", "pw", CloudLoginType.LK }, bag.MessageData);

            Assert.Null(CloudMessageBag.ParseMessageBag(Corrupt(frame)));
        }

        [Fact]
        public void Communication_ReadsFrameWithCheckCodeAfterBody_AndRefusesWrongCheckCode()
        {
            CloudMessageBag Receive(byte[] frame)
            {
                // Port 1 is never connected: the frame goes straight to the packager, and got is
                // read as soon as PackageMessage returns.
                var c = new CloudCommunication(new ServerInfo("127.0.0.1", 1)) { ShouldFireMessageBagReceivedOnMainThread = null };
                CloudMessageBag got = null;
                c.MessageBagReceived += (s, e) => got = e.MessageBag;
                try { c.MessagePackager.PackageMessage(frame); } finally { c.Close(); }
                return got;
            }

            byte[] login = LoginFrame();
            var bag = Receive(login);
            Assert.NotNull(bag);
            Assert.Equal(7, bag.Head.OrderID);
            Assert.Equal(new List<object> { "admin", "pw", CloudLoginType.LK }, bag.MessageData);
            Assert.Null(Receive(Corrupt(login)));
        }

        [Fact]
        public void BagForCommandWithoutAnalyzer_IsSentAsHeadOnly_MarkedMsgUnsupported()
        {
            // The same login body under an ID the command set has no analyzer for.
            var bag = CloudMessageBag.ParseMessageBag(LoginFrame(0x7E050001));
            Assert.Equal(CloudResultCode.MsgUnsupported, bag.Head.ResultCode);
            Assert.Equal(0, bag.Head.BodyLength);
            Assert.Empty(bag.MessageData);
        }
    }
}
