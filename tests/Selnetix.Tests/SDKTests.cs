/*
 * Checks the byte layouts of fingerprint-terminal records by writing them and reading them back.
 * Each test builds a record, serializes it, asserts raw bytes at fixed offsets, then parses the
 * buffer with the matching reader. The last test sends a demo request through the YKT bag encoder
 * and decoder and checks the six values that come out. Some tests need a type registered with
 * BaseObject.InstanceCreator, or YKTProtocolTests' static constructor run, before the parse or
 * create step.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Protocol;
using Xunit;
using TimeInterval = Selnetix.F370_390.SDK.TimeInterval;

namespace Selnetix.Tests
{
    /// <summary>F370/F390 fingerprint-terminal records (059): the byte layouts sent to the device and between service and client;
    /// and the SDK demo's (004) requests as 038's analyzers carry them to the service.</summary>
    public class SDKTests
    {
        [Fact]
        public void NoEntryTimeZone_Is32ByteDeviceStruct_AndReadsBack()
        {
            var zone = new NoEntryTimeInterval();
            zone.Items[0] = new TimeInterval(new TimeSpan(8, 30, 0), new TimeSpan(17, 45, 0));
            // Zone ID 3 goes into the header; only item 0 is set, so the other items keep their
            // defaults.
            byte[] buf = zone.Convert(3).Write(); // what FK_HS_SetTimeZone is given
            Assert.Equal(32, buf.Length);
            // The first Int32 holds 32, the struct's own byte length, and the second holds the
            // zone ID.
            Assert.Equal(32, BitConverter.ToInt32(buf, 0));
            Assert.Equal(3, BitConverter.ToInt32(buf, 4));
            // Item 0 is stored as hour, minute, hour, minute (8, 30, 17, 45); the untouched item 1
            // reads as 00:00 to 23:59.
            Assert.Equal(new byte[] { 8, 30, 17, 45, 0, 0, 23, 59 }, new ArraySegment<byte>(buf, 8, 8));

            // The V2 reader parses the same 32 bytes, and Items is filled to
            // NoEntryTimeIntervalV2.COUNT whatever was written.
            var back = new NoEntryTimeIntervalV2(); // how FK_HS_GetTimeZone's buffer is parsed
            int pos = 0;
            back.Read(buf, ref pos);
            Assert.Equal(3, back.TimeZoneID);
            Assert.Equal(new TimeSpan(17, 45, 0), back.Items[0].EndTime);
            Assert.Equal(NoEntryTimeIntervalV2.COUNT, back.Items.Count);
        }

        [Fact]
        public void AlarmClockTable_Is72Bytes_FlagsThenHoursThenMinutes()
        {
            var list = new List<AlarmClockF390Record>(AlarmClockF390Record.Create());
            list[1].IsEnabled = true;
            list[1].DTime = new TimeSpan(7, 5, 0);
            // The output is three 24-byte blocks: enable flags, then hours, then minutes, one byte
            // per alarm.
            byte[] buf = AlarmClockF390Record.Write(list);
            Assert.Equal(72, buf.Length);
            // Alarm 1 sits at index 1 of each block: flag at 1, hour at 25 (24 + 1), minute at 49
            // (48 + 1).
            Assert.Equal(new byte[] { 1, 7, 5 }, new[] { buf[1], buf[24 + 1], buf[48 + 1] });

            var back = AlarmClockF390Record.Read(buf);
            Assert.True(back[1].IsEnabled);
            Assert.False(back[0].IsEnabled);
            Assert.Equal(new TimeSpan(7, 5, 0), back[1].DTime);
            // A buffer one byte short of 72 yields an empty list, not a partial one.
            Assert.Empty(AlarmClockF390Record.Read(new byte[71]));
        }

        [Fact]
        public void DevicePersonnel_ReadsBack_AndBecomesPersonnel()
        {
            var rec = new DevToPersonnelRecord
            {
                PersonnelID = 42, MachinePrivilege = MachinePrivilege.MP_ALL, IsUse = true,
                Password = 1234, CardNo = 99, Feature = FeatureType.Pwd, Name = "张三",
                PasswordData = new byte[] { 1 }, CardNoData = new byte[] { 2 }, FaceBuffer = new byte[] { 3 },
                FingerBuffer = new Dictionary<int, byte[]> { { 6, new byte[] { 9, 8 } } },
                PalmveinBuffer = new Dictionary<int, byte[]>(),
                WeekPassTimeBuffer = new byte[] { 4 }, StartTime = new DateTime(2024, 1, 2), EndTime = new DateTime(2030, 3, 4),
                FingerCount = 1,
            };
            var back = new DevToPersonnelRecord();
            int pos = 0;
            back.Read(rec.Write(), ref pos);
            Assert.Equal(rec.Name, back.Name);
            Assert.True(back.IsUse);
            Assert.Equal(99u, back.CardNo);
            Assert.Equal(rec.EndTime, back.EndTime);
            Assert.Equal(1, back.FingerCount);

            // Create needs a type registered for ObjectType.Personnel, so Personnel is registered
            // first.
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.Personnel, typeof(Personnel));
            Personnel p = back.Create();
            Assert.Equal(42, p.MachineID);
            // The numeric device password 1234 becomes the string "1234", and PersonnelID becomes
            // MachineID.
            Assert.Equal("1234", p.Password);
            Assert.Equal((int)MachinePrivilege.MP_ALL, p.MachinePrivilege);
            Assert.Equal(new byte[] { 9, 8 }, p.FingerData[6]);
        }

        [Fact]
        public void Demo0x1007_DecodesToItsSixValues()
        {
            // Runs YKTProtocolTests' static constructor so its setup is done before the bag is
            // encoded.
            RuntimeHelpers.RunClassConstructor(typeof(YKTProtocolTests).TypeHandle);
            // 004's _0x1007GetDeviceDBRecord: the selected device, 1, 0, the reserved text, the range.
            var bag = new YKTMessageBag(0x1007);
            bag.MessageData.AddRange(new object[] { new IdentityGUID(ObjectType.BH804, 3), (byte)1, (byte)0, "0000000000", "2019-01-01 00:00:00", "2020-01-01 00:00:00" });
            var d = YKTMessageBag.ParseMessageBag(bag.ToBytes()).MessageData;
            // As MsgHandler_1007 reads them: device, record type, all-flag, reserved, start, end.
            Assert.Equal(6, d.Count);
            Assert.Equal(new IdentityGUID(ObjectType.BH804, 3), (IdentityGUID)d[0]);
            // The byte 1 sent as the second value reads back as RecordModuleType.ReadCard.
            Assert.Equal(RecordModuleType.ReadCard, (RecordModuleType)d[1]);
            Assert.Equal((byte)0, (byte)d[2]);
            Assert.Equal("0000000000", (string)d[3]);
            Assert.Equal(new DateTime(2019, 1, 1), (DateTime)d[4]);
            Assert.Equal(new DateTime(2020, 1, 1), (DateTime)d[5]);
        }
    }
}
