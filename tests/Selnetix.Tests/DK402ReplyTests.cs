using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Selnetix.Comm;
using Selnetix.DataStructure;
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
    }
}
