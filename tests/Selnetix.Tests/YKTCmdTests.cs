using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>038: the analyzers of Selnetix.YKT.Cmd.dll, found by MsgID through 040's YKTMsgAnalyzeManager.</summary>
    public class YKTCmdTests
    {
        static YKTCmdTests()
        {
            // The manager's singleton is created without a lock: let YKTProtocolTests create it (and add its
            // test command) first, so a parallel first call here cannot replace its instance.
            RuntimeHelpers.RunClassConstructor(typeof(YKTProtocolTests).TypeHandle);
        }

        private static IMsgAnalyze Find(int msgID)
        {
            Assert.True(YKTMsgAnalyzeManager.SingleInstance.TryGetMsgParser(msgID, out IMsgAnalyze analyze), $"no analyzer for 0x{msgID:X8}");
            return analyze;
        }

        private static YKTMessageBag RoundTrip(int msgID, params object[] data)
        {
            var bag = new YKTMessageBag(msgID);
            bag.MessageData.AddRange(data);
            var parsed = YKTMessageBag.ParseMessageBag(bag.ToBytes());
            Assert.Equal(YKTResultCode.OK, parsed.Head.ResultCode);
            return parsed;
        }

        [Fact]
        public void PersonnelQueryAndReply_FoundByMsgID_RoundTripThroughMessageBag()
        {
            var request = Find(YKTMessageID.YKT_0x00398008);
            var reply = Find(YKTMessageID.YKT_0x00498008);
            Assert.Equal("Selnetix.YKT.Cmd", request.GetType().Assembly.GetName().Name);
            Assert.Equal(MsgType.Request, request.MsgType);
            Assert.Equal(MsgType.Response, reply.MsgType);

            Assert.Equal(new List<object> { "F398-01" }, RoundTrip(YKTMessageID.YKT_0x00398008, "F398-01").MessageData);

            var people = new List<PersonnelInfo>
            {
                new PersonnelInfo { key = "F398-01", id = "1", name = "张三", passCount = 3, visitor = true },
                new PersonnelInfo { key = "F398-01", id = "2", name = "李四" },
            };
            var list = (List<PersonnelInfo>)RoundTrip(YKTMessageID.YKT_0x00498008, people).MessageData.Single();
            Assert.Equal(new[] { "张三", "李四" }, list.Select(p => p.name));
            Assert.Equal(3, list[0].passCount);
            Assert.True(list[0].visitor);
        }

        [Fact]
        public void DoorAction_WithoutOpenTime_StillCarriesTheDoorGUID()
        {
            // ToBody always reads four time bytes before the GUID, so an empty time list must put four on the wire.
            var door = new IdentityGUID(ObjectType.Door, 5);
            var data = RoundTrip(YKTMessageID.SDK_0x00000008, DoorAction.OpenDoor, new List<byte>(), door).MessageData;
            Assert.Equal(new object[] { DoorAction.OpenDoor, new List<byte> { 0, 0, 0, 0 }, door }, data);
        }

        [Fact]
        public void Login_DecodesTheThreeValuesItsToBytesWrites()
        {
            // YKTService.LoginCore sends user name, password and login type; MsgHandler_0001 reads them at 0..2.
            Assert.Equal(new List<object> { "admin", "pw", YKTLoginType.YKT }, RoundTrip(YKTMessageID.YKT_0x00000001, "admin", "pw", YKTLoginType.YKT).MessageData);
        }

        [Fact]
        public void EveryAnalyzerOfTheLibrary_IsRegisteredUnderItsOwnMsgID_AndUnknownIDsAreNot()
        {
            // A duplicate MsgID makes the manager's Add throw and drops every analyzer after it.
            var types = Find(YKTMessageID.YKT_0x00398008).GetType().Assembly.GetTypes().Where(t => typeof(IMsgAnalyze).IsAssignableFrom(t) && !t.IsAbstract);
            foreach (var t in types)
                Assert.IsType(t, Find(((IMsgAnalyze)System.Activator.CreateInstance(t)).MsgID));

            Assert.False(YKTMsgAnalyzeManager.SingleInstance.TryGetMsgParser(YKTMessageID.REQUEST_F398_HEAD, out IMsgAnalyze none));
            Assert.Null(none);
        }
    }
}
