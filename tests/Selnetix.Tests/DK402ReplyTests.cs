using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Mellatro.Protocol;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// The DK402 replies 051's processors send for the requests 052's YKTCmdHelper sends: each OK reply, filled as
    /// its processor fills it (the one item 054's DK402ServerHandler hands back), passes 038's analyzers through
    /// 040's YKTMessageBag and gives the client what it reads from MessageData[0].
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class DK402ReplyTests
    {
        static DK402ReplyTests()
        {
            RuntimeHelpers.RunClassConstructor(typeof(YKTProtocolTests).TypeHandle);
            // Under Mono BaseObject's own scan stops before it registers the plain BaseObject the items carry.
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.BaseObject, typeof(BaseObject));
        }

        static readonly int[] ListReplies = { 0x5020D, 0x50210, 0x50213, 0x50217, 0x5021A, 0x5021E };
        static readonly int[] InfoReplies = { 0x5020E, 0x50211, 0x50214, 0x50218, 0x5021B, 0x5021C, 0x5021D, 0x5021F, 0x5022C, 0x5022D };
        static readonly int[] SysReplies = { 0x50220, 0x50221, 0x50222, 0x50223, 0x50224, 0x50225 };

        public static IEnumerable<object[]> ReplyIDs => ListReplies.Concat(InfoReplies).Concat(SysReplies).Select(id => new object[] { id });

        /// <summary>An item as DK402ServerHandler builds it from the device's answer (its Device left a plain BaseObject).</summary>
        static DK402CommInfo Period(int group) => new DK402CommInfo
        {
            SDID = 0x40, Group = group, OpenDoorMode = 2, CardNo1 = "1001", CardNo2 = "1002",
            StartTime = new DateTime(1990, 1, 1, 8, 30, 0), EndTime = new DateTime(1990, 1, 1, 17, 0, 0),
        };

        /// <summary>What the client's callers read from the item.</summary>
        static object Read(object item) => item is DK402SysInfo s ? (object)(s.OutputSignal, s.SpeedMode, s.Second)
            : item is DK402CommInfo c ? (c.SDID, c.Group, c.OpenDoorMode, c.CardNo1, c.CardNo2, c.StartTimeSpan, c.EndTimeSpan, c.StartTime) : null;

        [Theory]
        [MemberData(nameof(ReplyIDs))]
        public void DK402Reply_AsItsProcessorSendsIt_DecodesOKWithWhatTheClientReads(int msgID)
        {
            // Without the request analyzer the client's Excute sends nothing.
            Assert.True(YKTMsgAnalyzeManager.SingleInstance.TryGetMsgParser(msgID - 0x10000, out IMsgAnalyze request), $"no request analyzer 0x{msgID - 0x10000:X}");
            Assert.Equal(MsgType.Request, request.MsgType);

            object sent = ListReplies.Contains(msgID) ? new List<DK402CommInfo> { Period(1), Period(2) }
                : InfoReplies.Contains(msgID) ? Period(3) : (object)new DK402SysInfo { OutputSignal = 2, SpeedMode = 1, Second = 5 };
            var reply = ServiceCommandTests.RoundTrip(msgID, YKTResultCode.OK, sent);

            Assert.Equal(YKTResultCode.OK, reply.Head.ResultCode);
            if (sent is List<DK402CommInfo> list)
                Assert.Equal(list.Select(Read), (reply.MessageData[0] as List<DK402CommInfo>).Select(Read));
            else
                Assert.Equal(Read(sent), Read(reply.MessageData[0]));
        }

        [Fact]
        public void DK402ModePeriodRead_SentByTheClient_ReachesMsgHandler_40213()
        {
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.DK402, typeof(DK402));
            // DK402DoorControl.download_modeInfo_Click: the door's controller and the door's tag.
            var sent = ClientTests.RequestAtService(() => YKTCmdHelper.Cmd0x4020004(
                new DevBaseInfo { Device = new DK402 { ID = 2, IP = "127.0.0.1" }, SDID = 0x40 }, (rc, list) => { }));
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_40213>(ServiceCommandTests.Processor(sent.Head.MsgID));
            Assert.Equal(0x40, ((DevBaseInfo)sent.MessageData.Single()).SDID);
        }

        /// <summary>A 401 reply as the DK402 sends it (as DeviceReplyTests' swipe): RND_HEAD, length, DID, CTR, body, XOR, SUM.</summary>
        internal static byte[] Frame401(byte ctr, params byte[][] parts)
        {
            byte[] body = parts.SelectMany(p => p).ToArray();
            return ProtocolTests.Sealed(new byte[] { MessageHead401.RND_HEAD, (byte)(MessageHead401.MSG_HEAD_LENGTH + body.Length), 0x20, ctr }, body);
        }

        static byte[] A(string s) => Encoding.ASCII.GetBytes(s);

        /// <summary>Runs query on the DK402ServerHandler DeviceServerManager joins to a fake DK402, which then sends frames; the list handed over with the stream's end.</summary>
        static List<T> QueryThroughFake<T>(Action<DK402ServerHandler, Action<YKTResultCode, List<T>, bool>> query, params byte[][] frames)
        {
            LogicTests.Install401();
            var device = new DK402 { Name = "DK402", SerialNumber = "00000030" };
            using (var fake = new DeviceReplyTests.FakeDevice(raw => raw))
            {
                var h = DeviceReplyTests.Join<DK402ServerHandler>(device, fake);
                try
                {
                    var ends = new BlockingCollection<List<T>>();
                    query(h, (rc, list, end) => { if (end) ends.Add(list); });
                    foreach (var f in frames) fake.Send(f);
                    Assert.True(ends.TryTake(out var got, 5000), "the query never ended");
                    return got;
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        [Fact]
        public void DK402AuthorizationQuery_ListsTheCardsTheDeviceSends()
        {
            // DKAuthorize.Query through 051's MsgHandler_4022E: the door's tag and the user card type. The device answers
            // 0x22 (SDID, card, serial), 0x24 (the same, holiday, result), 0x26 (result, state), then 0x25.
            var cards = QueryThroughFake<DK402CommInfo>((h, done) => h.Msg0x0004022EHandler(new DK402CommInfo { SDID = 0x40, CardType = (int)Selnetix.Mellatro.Struct.CardUserType.User }, done),
                Frame401(0x22, new byte[] { 0x40 }, A("000011"), BitConverter.GetBytes(7u)),
                Frame401(0x24, new byte[] { 0x40 }, A("000012"), BitConverter.GetBytes(8u), new byte[] { 0x30, 0 }),
                Frame401(0x26, new byte[] { 0x40 }, BitConverter.GetBytes(13ul)),
                Frame401(0x25, A("00000")));
            Assert.Equal(new[] { (0x40, "000011"), (0x40, "000012"), (0x40, "13") }, cards.Select(c => (c.SDID, c.CardNo1)));
            Assert.Equal(7u, cards[0].Password);
        }

        [Fact]
        public void DK402InDoorQuery_ListsTheUsersTheDeviceSends()
        {
            // QueryInDoorUser_DK402Dialog through 051's MsgHandler_40230: the door's tag. The device answers 0x28 (SDID, card) per user, then 0x25.
            var users = QueryThroughFake<Selnetix.Mellatro.Struct.CardInfo>((h, done) => h.Msg0x00040230Handler(0x41, done),
                Frame401(0x28, new byte[] { 0x41 }, A("000021")),
                Frame401(0x28, new byte[] { 0x41 }, A("000022")),
                Frame401(0x25, A("00000")));
            Assert.Equal(new[] { (Selnetix.Mellatro.Struct.SDIDType.SDID2, "21"), (Selnetix.Mellatro.Struct.SDIDType.SDID2, "22") }, users.Select(u => (u.SDID, u.CardNo)));
        }
    }
}
