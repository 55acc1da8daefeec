using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Handler;
using Selnetix.YKT.Handler.MessageBagProcessor;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// Service commands from the client and the SDK demo: the IDs the client sends reach 051's processors
    /// (registered as the service registers them, by YKTClientHandler), their bags pass 038's analyzers, and
    /// the records and links the processors make hold what was sent. The device and personnel trees
    /// (BaseViewNode) need WPF, so the lookups in them are followed by reading.
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class ServiceCommandTests
    {
        static ServiceCommandTests()
        {
            RuntimeHelpers.RunClassConstructor(typeof(YKTProtocolTests).TypeHandle);
        }

        /// <summary>The processor the service's client handler registers for msgID.</summary>
        internal static BaseMessageBagProcessor Processor(int msgID)
        {
            var dic = (Dictionary<int, BaseMessageBagProcessor>)typeof(CommunicationHandler)
                .GetField("m_messageBagProcessorWithLogList", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(new YKTClientHandler());
            Assert.True(dic.TryGetValue(msgID, out var processor), $"no processor for 0x{msgID:X}");
            return processor;
        }

        internal static YKTMessageBag RoundTrip(int msgID, YKTResultCode resultCode, params object[] data)
        {
            var bag = new YKTMessageBag(msgID);
            bag.Head.ResultCode = resultCode;
            bag.MessageData.AddRange(data);
            return YKTMessageBag.ParseMessageBag(bag.ToBytes());
        }

        [Fact]
        public void TypeDelete_SentByTheClient_IsAnsweredWithAReplyThatStaysOK()
        {
            // TypeExManagerDialog's delete: Cmd0x002C sends 0x2B with the type IDs.
            var sent = ClientTests.RequestAtService(() => YKTCmdHelper.Cmd0x002C(new List<int> { 5 }, rc => { }));
            var processor = Processor(sent.Head.MsgID);
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_002B>(processor);
            // Under Mono its reply path (SendRespondMessageBag) cannot load (WPF), so the reply ID it answers with is read from its code (ldc.i4).
            byte[] il = processor.GetType().GetMethod("ProcessMessageBag").GetMethodBody().GetILAsByteArray();
            int reply = sent.Head.MsgID + 0x10000;
            Assert.Contains(Enumerable.Range(0, il.Length - 4), i => il[i] == 0x20 && BitConverter.ToInt32(il, i + 1) == reply);
            // After the delete it answers OK with no data.
            Assert.Equal(YKTResultCode.OK, RoundTrip(reply, YKTResultCode.OK).Head.ResultCode);
        }

        [Fact]
        public void F398DeleteByIDV2_SentByTheClient_IsAnsweredUnderItsOwnReplyID()
        {
            // F398Control's delete of several people: Cmd0xF3980009V2 sends 0x39801D with the device IP and the IDs.
            var sent = ClientTests.RequestAtService(() => YKTCmdHelper.Cmd0xF3980009V2("127.0.0.1", new List<string> { "7" }, (rc, end, id) => { }));
            var processor = Processor(sent.Head.MsgID);
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.F390.MsgHandler_F398001D>(processor);
            // Its reply ID, read from its code as above, is the request + 0x100000, whose analyzer gives the client the finish flag and the ID.
            byte[] il = processor.GetType().GetMethod("ProcessMessageBag").GetMethodBody().GetILAsByteArray();
            int reply = sent.Head.MsgID + 0x100000;
            Assert.Contains(Enumerable.Range(0, il.Length - 4), i => il[i] == 0x20 && BitConverter.ToInt32(il, i + 1) == reply);
            Assert.Equal(new object[] { false, "7" }, RoundTrip(reply, YKTResultCode.OK, false, "7").MessageData);
        }

        [Fact]
        public void F398DeleteGateLog_SentByTheClient_CarriesTheQueryTime()
        {
            // Cmd0xF398000B sends 0x39800B; 038's analyzer and MsgHandler_F398000B take the device IP at 0 and the time at 1.
            var queryTime = new DateTime(2026, 12, 1, 8, 0, 0);
            var sent = ClientTests.RequestAtService(() => YKTCmdHelper.Cmd0xF398000B("127.0.0.1", queryTime, rc => { }));
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.F390.MsgHandler_F398000B>(Processor(sent.Head.MsgID));
            Assert.Equal(new object[] { "127.0.0.1", queryTime }, sent.MessageData);
        }

        [Fact]
        public void CU5816ARevoke_SentByTheClient_ReachesItsProcessorAndItsReplyStaysOK()
        {
            // PersonnelTreeHelper's revoke on a CU5816A device: Cmd0x000B sends 0x5816038.
            var revoke = ClientTests.RequestAtService(() => YKTCmdHelper.Cmd0x000B(rc => { }, ObjectType.CU5816A, new Dictionary<string, List<CardAuthorize>>()));
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_5816A038>(Processor(revoke.Head.MsgID));
            var reply = RoundTrip(0x6816038, YKTResultCode.OK, new Dictionary<string, YKTResultCode> { { "127.0.0.1", YKTResultCode.OK } });
            Assert.Equal(YKTResultCode.OK, reply.Head.ResultCode);
        }

        [Fact]
        public void CU5816ARunInfoAndOpenDoorPeriods_SentByTheClient_ReachTheirProcessors()
        {
            // CU5816AControl's run info (Cmd0x58160002) and its upload (Cmd0x58160006); any net device carries them here, a CU5816A's constructor needs WPF.
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.BH804, typeof(BH804));
            var runInfo = ClientTests.RequestAtService(() => YKTCmdHelper.Cmd0x58160002(DeviceReplyTests.NewBH804(), (c, i) => { }));
            var upload = ClientTests.RequestAtService(() => YKTCmdHelper.Cmd0x58160006(DeviceReplyTests.NewBH804(), new Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>(), d => { }));
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.MBP5800_5801.MsgHandler_5816A002>(Processor(runInfo.Head.MsgID));
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.MBP5800_5801.MsgHandler_5816A006>(Processor(upload.Head.MsgID));
            // MsgHandler_5816A006 answers OK with a result per group.
            var reply = RoundTrip(0x6816006, YKTResultCode.OK, new Dictionary<TimeIntervalGroup, YKTResultCode> { { TimeIntervalGroup.Group1, YKTResultCode.OK } });
            Assert.Equal(YKTResultCode.OK, reply.Head.ResultCode);
        }

        [Fact]
        public void S7DoorOpenAndUrgentState_SentByTheClient_ReachTheS7Processors()
        {
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.S7, typeof(CU_S7));
            var device = new CU_S7 { ID = 4, IP = "127.0.0.1" };
            // S7DoorMenuHandle.OnOpenDoor and S7MenuHandle.OnUrgentOpenDoor (State 50).
            var open = ClientTests.RequestAtService(() => YKTCmdHelper.Cmd0xS700021(new S7CommInfo { Device = device }, rc => { }));
            var urgent = ClientTests.RequestAtService(() => YKTCmdHelper.Cmd0xS700022(new S7CommInfo { Device = device, State = 50 }, rc => { }));
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.S7.MsgHandler_0021>(Processor(open.Head.MsgID));
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.S7.MsgHandler_0022>(Processor(urgent.Head.MsgID));
            Assert.Equal("127.0.0.1", ((MJNetDevice)((S7CommInfo)open.MessageData.Single()).Device).IP);
            Assert.Equal(50, ((S7CommInfo)urgent.MessageData.Single()).State);
            // The processors answer request + 0x10000 with an empty list.
            Assert.Equal(YKTResultCode.OK, RoundTrip(open.Head.MsgID + 0x10000, YKTResultCode.OK).Head.ResultCode);
            Assert.Equal(YKTResultCode.OK, RoundTrip(urgent.Head.MsgID + 0x10000, YKTResultCode.OK).Head.ResultCode);
        }

        [Fact]
        public void DK402RemoteAndUrgentOpen_OKRepliesStayOK()
        {
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.DK402, typeof(DK402));
            // DK402DoorMenuHandle.OnOpenDoor: the door's controller and the door's tag.
            var sent = ClientTests.RequestAtService(() => YKTCmdHelper.Excute("DK402 远程开门", (int)TXCode.TX1003_InitiativeOpenDoor, m => { },
                new DevBaseInfo { Device = new DK402 { ID = 2, IP = "127.0.0.1" }, SDID = 3 }));
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_40226>(Processor(sent.Head.MsgID));
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_40227>(Processor((int)TXCode.TX1610_MJUrgentOpenDoor));
            Assert.Equal(3, ((DevBaseInfo)sent.MessageData.Single()).SDID);

            // MsgHandler_40226 answers OK with the controller's DevBaseInfo, MsgHandler_40227 with an empty list.
            Assert.Equal(YKTResultCode.OK, RoundTrip(0x50226, YKTResultCode.OK, new DevBaseInfo { SDID = 3 }).Head.ResultCode);
            Assert.Equal(YKTResultCode.OK, RoundTrip(0x50227, YKTResultCode.OK).Head.ResultCode);
            Assert.Equal(YKTResultCode.DeviceOffline, RoundTrip(0x50226, YKTResultCode.DeviceOffline).Head.ResultCode);
        }

        [Fact]
        public void SDK0x1011_QueuesARecordNamingThePersonAndTheController()
        {
            Assert.IsType<Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_1011>(Processor(0x1011));
            // 004's _0x1011SetAuthorizeV2: person name, device serial number, now, 2 (hours).
            var begin = new DateTime(2026, 12, 13, 8, 0, 0);
            var d = RoundTrip(0x1011, YKTResultCode.OK, "张三", "SN-0001", begin, 2).MessageData;
            // As MsgHandler_1011 builds it; DelayAuthorizeHelper.Excute looks the person up by
            // PersonnelName and the controller by SN.
            var record = new DelayAuthorizeRecord((string)d[0], (string)d[1], (DateTime)d[2], (int)d[3]);
            Assert.Equal("张三", record.PersonnelName);
            Assert.Equal("SN-0001", record.SN);
            Assert.Equal(begin.AddHours(2), record.BeginTime.AddHours(record.Hours));
        }

        [Fact]
        public void DayRecordTable_ReplacesTheStoredDaysOfItsPeriod()
        {
            string db = DataStructureTests.ServiceDatabase("sc");
            try
            {
                Func<string, long> count = sql => Convert.ToInt64(DataStructureTests.Query(db, sql).Rows[0][0]);
                count("INSERT INTO AttendanceDayRecord (PersonnelID, `Date`, WorkLong) VALUES (7, '2026-12-01', 1), (7, '2026-12-02', 1); SELECT 0");
                // AttendanceStatisticsDialog's statistics (Cmd0x0020): the day records of the period, its begin and end (23:59:59) and "Date";
                // a count the row leaves empty is DBNull.
                var table = new DataTable("AttendanceDayRecord");
                table.Columns.Add("PersonnelID", typeof(ulong));
                table.Columns.Add("Date", typeof(string));
                table.Columns.Add("WorkLong", typeof(int));
                table.Rows.Add(7UL, "2026-12-01", 480);
                table.Rows.Add(7UL, "2026-12-02", DBNull.Value);
                var bag = new YKTMessageBag(0x20);
                bag.MessageData.AddRange(new object[] { table, new DateTime(2026, 12, 1), new DateTime(2026, 12, 2, 23, 59, 59), "Date" });
                var handler = new YKTClientHandler { LoginOperator = new Operator { Name = "admin" } };
                // The reply (SendRespondMessageBag) cannot go out under Mono; the table is what the job leaves.
                Processor(0x20).ProcessMessageBag(handler, new YKTCommunication(new ServerInfo("client", "127.0.0.1", 1)), bag, new OperatorLog());
                Assert.True(SpinWait.SpinUntil(() => count("SELECT COUNT(*) FROM AttendanceDayRecord WHERE WorkLong <> 1 OR WorkLong IS NULL") == 2, 5000), "the sent rows were not stored");
                Assert.Equal(0, count("SELECT COUNT(*) FROM AttendanceDayRecord WHERE WorkLong = 1"));
                Assert.Equal(1, count("SELECT COUNT(*) FROM AttendanceDayRecord WHERE `Date` = '2026-12-02' AND WorkLong IS NULL"));
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void NewShift_IsLinkedUnderOrganize_AndRefusedUnderService()
        {
            string db = DataStructureTests.FactoryDatabase("sc", typeof(AttendanceClasses));
            try
            {
                var handler = new YKTClientHandler();
                var classes = new AttendanceClasses { ID = 2, Name = "夜班", BindRuleID = 1 };
                Assert.True(DataStructureTests.Wait<bool>(done => classes.Insert((ok, msg) => done(ok))));

                // A Service parent, as ClassesDialog once gave: Service is no container, so CreateObject deletes the row again.
                Assert.False(DataStructureTests.Wait<bool>(done => handler.AddChildIdentity(new IdentityGUID(ObjectType.Service, 1, 0), classes, (ok, parent) => done(ok))));
                // An Organize parent, as ClassesDialog and AttendanceRuleDialog give.
                var organize = DataStructureTests.Wait<BaseObject>(done => handler.AddChildIdentity(new IdentityGUID(ObjectType.Organize, 1, 0), classes, (ok, parent) => done(ok ? parent : null)));
                Assert.Contains(classes.Identity, ((Container)organize).Childs);
                Assert.Equal(organize.Identity, classes.Parent);
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }
    }
}
