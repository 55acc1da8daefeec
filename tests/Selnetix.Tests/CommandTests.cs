using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>Command sets 014, 025, 027, 071: a body written by one analyzer reads back through its reply analyzer.</summary>
    public class CommandTests
    {
        /// <summary>Finds the one analyzer for (type, id) in a command assembly, as the protocols' parser managers do.</summary>
        static IMsgAnalyze Parser(string assembly, MsgType type, int id) =>
            Assembly.Load(assembly).GetTypes()
                .Where(t => typeof(IMsgAnalyze).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (IMsgAnalyze)Activator.CreateInstance(t))
                .Single(p => p.MsgType == type && p.MsgID == id);

        static object Read(string assembly, int replyId, byte[] body)
        {
            var read = new List<object>();
            int pos = 0;
            Parser(assembly, MsgType.Response, replyId).ToBody(read, body, ref pos);
            Assert.Equal(body.Length, pos);
            return Assert.Single(read);
        }

        static byte[] Write(string assembly, int requestId, object body)
        {
            var ms = new MemoryStream();
            Parser(assembly, MsgType.Request, requestId).ToBytes(ms, new List<object> { body });
            return ms.ToArray();
        }

        [Fact]
        public void Mellatro_SetTime0x11_ReadsBackThroughTimeReply0x18()
        {
            const string asm = "Selnetix.Mellatro.Command";
            var time = new Selnetix.Mellatro.Struct.DateTimeInfo { DTime = new DateTime(2024, 5, 6, 7, 8, 9) };
            Assert.Equivalent(time, Read(asm, 0x18, Write(asm, 0x11, time)), strict: true);
        }

        [Fact]
        public void S7_TimeReply0x1D_IsFoundAsResponse_AndReadsDateTimeInfo()
        {
            var time = new Selnetix.S7.Struct.DateTimeInfo { DTime = new DateTime(2024, 5, 6, 7, 8, 9) };
            Assert.Equivalent(time, Read("Selnetix.S7.Command", 0x1D, time.Write()), strict: true);
        }

        [Fact]
        public void BM_SetPersonnelCount0x1C_ReadsBackThroughReply0x101D()
        {
            const string asm = "Selnetix.BM.Command";
            var info = new PersonnelCountInfo { TotalCountUpperLimit = 500, DoorUpperLimit1 = 1, DoorUpperLimit4 = 0x01020304, DoorCount2 = 7, DoorCount4 = 9 };
            Assert.Equivalent(info, Read(asm, 0x101D, Write(asm, 0x1C, info)), strict: true);
        }

        [Fact]
        public void BM_ReadCardMode0x3B_ShortListIsPaddedWithItsLastEntry()
        {
            var types = new List<ReadCardType> { ReadCardType.Wiegand26Byte3, ReadCardType.Wiegand34Byte4 };
            byte[] body = Write("Selnetix.BM.Command", 0x3B, types);
            Assert.Equal(new byte[] { 1, 2, 2, 2 }, body);
            // The caller's list is padded in place, so it now equals what the 0x103A reply reads.
            Assert.Equal(types, (List<ReadCardType>)Read("Selnetix.BM.Command", 0x103A, body));
        }

        [Fact]
        public void FC8864_SetSpeechSwitches0x0E_ReadsBackThroughReply0x100F()
        {
            const string asm = "Selnetix.FC8864.Command";
            var info = new SpeechSoundSwitchInfo { SoundsSwitchList = Enumerable.Range(0, 80).Select(i => i % 3 == 0 || i == 79).ToList() };
            Assert.Equivalent(info, Read(asm, 0x100F, Write(asm, 0x0E, info)), strict: true);
        }

        [Fact]
        public void Mellatro_RecordReply0x30_ReadsTheCardNumberAsItsSixDigits()
        {
            // SDID, state, the card's three BCD bytes, then year, month, day, hour and minute in BCD.
            byte[] body = { 0x40, 0x30, 0x01, 0x23, 0x45, 0x24, 0x05, 0x06, 0x07, 0x08 };
            var read = new List<object>();
            int pos = 0;
            Parser("Selnetix.Mellatro.Command", MsgType.Response, 0x30).ToBody(read, body, ref pos);
            Assert.Equal(body.Length, pos);
            Assert.Equal("012345", read[2]);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 0), read[3]);
        }

        /// <summary>A BM struct as it is sent (its request writes it whole), then what its reply reads back when that is not the same.</summary>
        public static IEnumerable<object[]> BMStructs()
        {
            // 0x1091: the port in the byte order 0x91 sends it.
            yield return new object[] { 0x1091, new AreaFQHFunctionInfo { Identity = 1, IsUse = true, SN = "1234567890123456", IP = "192.168.1.2", Port = 8101 }, null };
            // 0x1058: a door with no alarm times still sends its port and 56 empty times.
            yield return new object[] { 0x1058, new DoorSensorAlarmInfo { Port = 2 }, new DoorSensorAlarmInfo { Port = 2, IntervalTimeInfoList = Enumerable.Range(0, 56).Select(i => new TimeIntervalInfoV2()).ToList() } };
            // 0x1003: network settings with no domain name.
            Func<string, IPInfo> ip = domain => new IPInfo { MAC = "00:1A:2B:3C:4D:5E", IP = "192.168.1.2", SubMask = "255.255.255.0", Gateway = "192.168.1.1", DNS = "192.168.1.1", DNS_Reserve = "0.0.0.0", TargetDomainName = domain };
            yield return new object[] { 0x1003, ip(null), ip("") };
            // 0x1032: each door's lock byte, apart from its run byte.
            var doors = Enumerable.Range(0, 4).Select(i => new DoorStatusInfo { RunStatus = i == 0, IsLocked = i == 1 }).ToList();
            yield return new object[] { 0x1032, new PortStatusInfo { DoorStatusList = doors, RelayStatus = new ElectricRelayStatus() }, null };
        }

        [Theory]
        [MemberData(nameof(BMStructs))]
        public void BM_StructReadsBackThroughItsReply(int replyId, IStructSerializable sent, IStructSerializable expected) =>
            Assert.Equivalent(expected ?? sent, Read("Selnetix.BM.Command", replyId, sent.Write()), strict: true);
    }
}
