using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Selnetix.BM.Protocol;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Xunit;
using static Selnetix.Tests.DeviceReplyTests;

namespace Selnetix.Tests
{
    /// <summary>054's BH804 and BM604 jobs (record gathering, multi-card opening, passwords, the sorted-area download) against a fake BM device on 127.0.0.1, as DeviceServerManager joins it; replies as 027 decodes them.</summary>
    [Collection("YKTServiceConfig")]
    public class BHDeviceJobTests
    {
        /// <summary>Joins a BH804 or a BM604 behind a fake device, runs the job with the handler 051 finds for it, and removes the device.</summary>
        static void OnDevice(bool bm604, Action<FakeDevice, BH804ServerHandler, BHCommDevice> job)
        {
            BHCommDevice device = bm604 ? new BM604 { Model = "BM604", SerialNumber = "00000000002", Name = "BM604" } : (BHCommDevice)NewBH804();
            using (var fake = new FakeDevice(MessageBagBM.DecipheringTranslate))
            {
                var h = Join<BH804ServerHandler>(device, fake);
                try { job(fake, h, device); }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        static bool Is(byte[] raw, byte type, byte cmd, byte param) => raw[25] == type && raw[26] == cmd && raw[27] == param;

        static byte[] Frames(params byte[][] frames) => frames.SelectMany(f => f).ToArray();

        /// <summary>A fake's answer to 0x5D (03 12 03): ten 0x105D, one group each, every group's mode the number of the door asked for.</summary>
        static byte[] TenGroups(BH804ServerHandler h, byte[] raw) =>
            Frames(Enumerable.Range(1, 10).Select(g => BMFrame(h, 0x105D, OrderOf(raw), new[] { raw[32] }.Concat(Body(new MutilCardOpenDoorInfoBM { GroupNum = (byte)g, Mode = (MutilCardMode)raw[32], CardNoList = new List<ulong>(new ulong[8]) })).ToArray())).ToArray());

        static T Take<T>(BlockingCollection<T> got, int ms = 5000)
        {
            T r;
            Assert.True(got.TryTake(out r, ms), "no result");
            return r;
        }

        [Fact]
        public void BH804RecordGathering_GivesTheHandles_AndTheRecords() => OnDevice(false, (fake, h, device) =>
        {
            // 0x83 (08 01 00) is answered by 0x1083: six record handles; 0x88 (08 04 00) by a 0x1088 batch (a count, then a slot and a record each) and the closing 0x1089.
            var card = new RecordReadCardFormatInfoBM { CardNo = "12345678", DTime = new DateTime(2024, 5, 6, 7, 8, 9), DoorTag = 3, State = (ReadCardRecordState)1 };
            // (0x1083's own analyzer writes a list, so its frame is cut from one with an empty list.)
            fake.Answer = raw => Is(raw, 8, 1, 0) ? DeviceFrame(new MessageBagBM(0x1083, h.SN, h.Password) { OrderID = OrderOf(raw), MessageData = { new List<RecordHandleInfo>() } }.ToBytes(), MessageBagBM.DecipheringTranslate, MessageBagBM.EncryptTranslate, Enumerable.Range(1, 6).SelectMany(i => Body(new RecordHandleInfo { MaxCount = 1000, LastIndex = 25, FirstInde = i })).ToArray())
                : Is(raw, 8, 4, 0) ? Frames(BMFrame(h, 0x1088, OrderOf(raw), new byte[] { 0, 0, 0, 1, 0, 0, 0, 1 }.Concat(Body(card)).ToArray()), BMFrame(h, 0x1089, OrderOf(raw), new byte[4])) : null;
            var handles = new BlockingCollection<Tuple<YKTResultCode, List<RecordHandleInfo>>>();
            h.Msg0xBL804066Handler((code, list) => handles.Add(Tuple.Create(code, list)));
            var r = Take(handles);
            Assert.Equal(YKTResultCode.OK, r.Item1);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, r.Item2.Select(c => c.FirstInde));
            var records = new BlockingCollection<Tuple<YKTResultCode, List<BaseRecordHandle>, bool>>();
            h.Msg0xBL804070Handler(RecordModuleType.ReadCard, 1, 1, (code, list, finished) => records.Add(Tuple.Create(code, list, finished)));
            var r2 = Take(records);
            Assert.Equal(YKTResultCode.OK, r2.Item1);
            Assert.Equal("12345678", Assert.IsType<RecordReadCardFormatInfoBM>(Assert.Single(r2.Item2)).CardNo);
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MultiCardOpening_WrittenThenReadBack(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // The fake keeps each group 0x5C (03 12 02) writes (door, group, count, mode, eight 9-byte cards), answering 0x10FF,
            // and answers 0x5D (03 12 03) with one 0x105D per kept group, as it was written: 027 reads the same layout.
            var kept = new List<byte[]>();
            fake.Answer = raw =>
            {
                byte[] body = raw.Skip(32).Take(raw.Length - 34).ToArray();
                if (Is(raw, 3, 0x12, 2))
                {
                    lock (kept) kept.Add(body);
                    return BMFrame(h, 0x10FF, OrderOf(raw), new byte[0]);
                }
                lock (kept) return Is(raw, 3, 0x12, 3) ? Frames(kept.Select(k => BMFrame(h, 0x105D, OrderOf(raw), k)).ToArray()) : null;
            };
            var door = new BHCommDoor { Tag = 1 };
            door.MutilCardOpenDoorInfoList.Add(new BLMutilCardOpenDoorInfo { GroupNum = 1, Mode = 1, CardNoList = new List<uint> { 12345678, 87654321 } });
            var written = new BlockingCollection<YKTResultCode>();
            h.Msg0xBL804037Handler(door, written.Add);
            Assert.Equal(YKTResultCode.OK, Take(written));
            Assert.Equal(10, kept.Count); // groups 1 to 10, the missing ones closed

            var read = new BlockingCollection<Tuple<YKTResultCode, BHCommDoor>>();
            h.Msg0xBL804038Handler(new BHCommDoor { Tag = 1 }, (code, d) => read.Add(Tuple.Create(code, d)));
            var r = Take(read);
            Assert.Equal(YKTResultCode.OK, r.Item1);
            Assert.Equal(Enumerable.Range(1, 10), r.Item2.MutilCardOpenDoorInfoList.Select(g => g.GroupNum));
            var group1 = r.Item2.MutilCardOpenDoorInfoList[0];
            Assert.Equal(1, group1.Mode);
            Assert.Equal(new uint[] { 12345678, 87654321, 0 }, group1.CardNoList.Take(3));
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Passwords_AreGatheredFromBothParts_UntilTheClosingReply(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // 0x71 (05 03 00) is answered by two 0x1071 parts (a count, then its passwords) and the closing 0x1072 (the count).
            // Each password then becomes a PasswordInfo, whose constructor names the doors through WPF (not under Mono), so the passwords are
            // read from the list the handler's callback gathers them in, taken from the request while it waits (032 Communicator).
            Func<uint, byte[]> part = pwd => new byte[] { 0, 0, 0, 1 }.Concat(Body(new PwdInfo { Authority = 3, Password = pwd })).ToArray();
            List<PwdInfo> gathered = null;
            fake.Answer = raw =>
            {
                if (!Is(raw, 5, 3, 0)) return null;
                var pending = ((System.Collections.IDictionary)typeof(Selnetix.Communication.Communicator<MessageHeadBM, MessageBagBM>).GetField("m_messageBagInteractiveDataDic", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(h.CmdHandler.TcpClient))[113];
                var callback = (Delegate)pending.GetType().GetProperty("ResponseCallback").GetValue(pending);
                gathered = (List<PwdInfo>)callback.Target.GetType().GetField("pwdList").GetValue(callback.Target);
                return Frames(BMFrame(h, 0x1071, OrderOf(raw), part(123456)), BMFrame(h, 0x1071, OrderOf(raw), part(654321)), BMFrame(h, 0x1072, OrderOf(raw), new byte[] { 0, 0, 0, 2 }));
            };
            var got = new BlockingCollection<YKTResultCode>();
            h.Msg0xBL804051Handler(device, (code, d) => got.Add(code));
            System.Threading.SpinWait.SpinUntil(() => gathered?.Count == 2, 5000);
            Assert.Equal(new uint[] { 123456, 654321 }, gathered.Select(p => p.Password));
            Assert.All(got, c => Assert.Equal(YKTResultCode.OK, c)); // no failure answered for a part
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BH804PasswordUpdate_ReportsATimeout_WhenAStepGetsNoReply(bool answer112) => OnDevice(false, (fake, h, device) =>
        {
            // 112, awaited 5 s before 115 (05 04 00) sends the list (as 051 MsgHandler_804030 runs it), is answered or not; 115 never is (10 s).
            if (answer112) fake.Answer = raw => Is(raw, 5, 2, 0) ? BMFrame(h, 0x10FF, OrderOf(raw), new byte[0]) : null;
            TimeoutsOnATask(() =>
            {
                var got = new BlockingCollection<YKTResultCode>();
                h.Msg0xBL804052Handler(device, got.Add);
                Assert.Equal(YKTResultCode.Timeout, Take(got, 20000));
            });
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SortedAreaDownload_GivesTheRejectedCards_AndFinishes(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // 0x7F (07 07 00) and 0x82 (07 07 02) are answered by 0x10FF, each 0x80 batch (07 07 01) by 0x1081: a count and the rejected card numbers, nine bytes each.
            fake.Answer = raw => Is(raw, 7, 7, 0) || Is(raw, 7, 7, 2) ? BMFrame(h, 0x10FF, OrderOf(raw), new byte[0])
                : Is(raw, 7, 7, 1) ? BMFrame(h, 0x1081, OrderOf(raw), new byte[] { 0, 0, 0, 1 }.Concat(new byte[5]).Concat(Enumerable.Reverse(BitConverter.GetBytes(87654321u))).ToArray()) : null;
            var cards = new[] { "12345678", "87654321" }.Select(n => new AuthorizeCardInfo { CardNo = n, TermOfValidity = new DateTime(2030, 1, 1), Authorize = (OpenDoorAuthorize)1 }).ToList();
            var batches = new BlockingCollection<string[]>();
            var finished = new BlockingCollection<YKTResultCode>();
            h.Msg0xBL804062Handler(cards, (code, batch, errors) => batches.Add(errors.Select(c => c.CardNo).ToArray()), finished.Add);
            Assert.Equal(new[] { "87654321" }, Take(batches));
            Assert.Equal(YKTResultCode.OK, Take(finished));
            Assert.Contains(fake.Frames.ToArray(), raw => Is(raw, 7, 7, 2)); // the store step
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SortedAreaDownload_GivesTheBatchsOwnCode_WhenTheDeviceRefusesIt(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // The start 0x7F (07 07 00) and the store 0x82 (07 07 02) are taken with 0x10FF; the 0x80 batch (07 07 01) is refused.
            fake.Answer = raw => Is(raw, 7, 7, 0) || Is(raw, 7, 7, 2) ? BMFrame(h, 0x10FF, OrderOf(raw), new byte[0]) : Is(raw, 7, 7, 1) ? Refused(h, raw) : null;
            var cards = new List<AuthorizeCardInfo> { new AuthorizeCardInfo { CardNo = "12345678", TermOfValidity = new DateTime(2030, 1, 1), Authorize = (OpenDoorAuthorize)1 } };
            var codes = new BlockingCollection<YKTResultCode>();
            var finished = new BlockingCollection<YKTResultCode>();
            h.Msg0xBL804062Handler(cards, (code, batch, errors) => codes.Add(code), finished.Add);
            Assert.Equal(RefusedCode, Take(codes));
            Take(finished);
        });

        /// <summary>A fake's A/B groups: 0x8C (03 18 02) keeps a group's header (type, number, card count), 0x88C (03 18 52) its cards, each answered by 0x10FF;
        /// 0x8D (03 18 03) is answered by the group's 0x108D header, then its 0x188D cards (an unwritten group: none), as 027 reads them.</summary>
        static Func<byte[], byte[]> ABGroups(BH804ServerHandler h)
        {
            var kept = new Dictionary<int, byte[][]>();
            int last = 0;
            return raw =>
            {
                byte[] body = raw.Skip(32).Take(raw.Length - 34).ToArray(), none = { 1 };
                if (Is(raw, 3, 0x18, 2)) kept[last = body[0] << 8 | body[1]] = new[] { body, none };
                else if (Is(raw, 3, 0x18, 0x52)) kept[last][1] = body;
                else if (!Is(raw, 3, 0x18, 3)) return null;
                else
                {
                    byte[][] g;
                    if (!kept.TryGetValue(body[0] << 8 | body[1], out g)) g = new[] { new byte[] { body[0], body[1], 0 }, none };
                    return Frames(BMFrame(h, 0x108D, OrderOf(raw), g[0]), BMFrame(h, 0x188D, OrderOf(raw), g[1]));
                }
                return BMFrame(h, 0x10FF, OrderOf(raw), new byte[0]);
            };
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ABGroups_WrittenThenReadBack(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            fake.Answer = ABGroups(h);
            var door = new BHCommDoor { Tag = 1 };
            door.MutilCardOpenDoorInfoByABList.Add(new BLMutilCardOpenDoorInfoByAB { GroupType = (int)GroupType.GroupA, GroupNum = 2, CardNoList = new List<uint> { 12345678, 87654321 } });
            door.MutilCardOpenDoorInfoByABList.Add(new BLMutilCardOpenDoorInfoByAB { GroupType = (int)GroupType.GroupB, GroupNum = 5, CardNoList = new List<uint> { 11223344 } });
            var written = new BlockingCollection<YKTResultCode>();
            h.Msg0xBL804071Handler(door, written.Add);
            Assert.Equal(YKTResultCode.OK, Take(written));
            Assert.Equal(25, fake.Frames.Count(raw => Is(raw, 3, 0x18, 0x52))); // A 1-5, B 1-20

            var read = new BlockingCollection<BHCommDoor>();
            h.Msg0xBL804072Handler(new BHCommDoor { Tag = 1 }, (code, d) => read.Add(d));
            var groups = Take(read).MutilCardOpenDoorInfoByABList;
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 1, 2, 3, 4, 5 }, groups.Select(g => g.GroupNum));
            Assert.Equal(new uint[] { 12345678, 87654321 }, groups[1].CardNoList);
            Assert.Equal(new uint[] { 11223344 }, groups[9].CardNoList);
            Assert.Equal(3, groups.Sum(g => g.CardNoList.Count));
            Assert.False(read.TryTake(out _, 1000), "the read answered more than once");
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ABUpload_EndsWithTheDevicesCode_WhenACardListIsRefused(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // The first 0x88C (03 18 52) is refused with 0x10FE (21 02 00), which 056 reads as PasswordError.
            var ab = ABGroups(h);
            fake.Answer = raw => Is(raw, 3, 0x18, 0x52) ? BMFrame(h, 0x10FE, OrderOf(raw), new byte[1]) : ab(raw);
            var written = new BlockingCollection<YKTResultCode>();
            h.Msg0xBL804071Handler(new BHCommDoor { Tag = 1 }, written.Add);
            Assert.Equal(ResultCodeConverter.ToYKTResultCode(Selnetix.FC8800.Protocol.ResultCodeFC8800.PasswordError), Take(written));
            Assert.False(written.TryTake(out _, 1000), "the upload answered more than once");
            Assert.Equal(1, fake.Frames.Count(raw => Is(raw, 3, 0x18, 2))); // no group after the refused one
        });

        /// <summary>A device's refusal: 0x10FE (21 02 00), which 056 reads as PasswordError and 027 decodes to no data items.</summary>
        static byte[] Refused(BH804ServerHandler h, byte[] raw) => BMFrame(h, 0x10FE, OrderOf(raw), new byte[1]);

        static readonly YKTResultCode RefusedCode = ResultCodeConverter.ToYKTResultCode(Selnetix.FC8800.Protocol.ResultCodeFC8800.PasswordError);

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MultiCardUpload_EndsWithTheDevicesCode_WhenAGroupIsRefused(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // The 0x5C (03 12 02) loop, BH804's own (as 051 MsgHandler_804022 runs it) or BM604's; the first group is refused, the others would be taken with 0x10FF.
            fake.Answer = raw => !Is(raw, 3, 0x12, 2) ? null : fake.Frames.Count(f => Is(f, 3, 0x12, 2)) == 0 ? Refused(h, raw) : BMFrame(h, 0x10FF, OrderOf(raw), new byte[0]);
            var written = new BlockingCollection<YKTResultCode>();
            h.Msg0xBL804037Handler(new BHCommDoor { Tag = 1 }, written.Add);
            Assert.Equal(RefusedCode, Take(written));
            Assert.False(written.TryTake(out _, 1000), "the upload answered more than once");
            Assert.Equal(1, fake.Frames.Count(raw => Is(raw, 3, 0x12, 2))); // no group after the refused one
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MultiCardRead_Answers_WhenTheReplyHoldsNoGroup(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // 0x5D (03 12 03) is answered by one 0x105D with an empty body, which reaches the handler with no data items.
            fake.Answer = raw => Is(raw, 3, 0x12, 3) ? BMFrame(h, 0x105D, OrderOf(raw), new byte[0]) : null;
            // The read's request must end with that answer, or its 12 s wait would answer again.
            TimeoutsOnATask(() =>
            {
                var read = new BlockingCollection<YKTResultCode>();
                h.Msg0xBL804038Handler(new BHCommDoor { Tag = 1 }, (code, d) => read.Add(code));
                Assert.Equal(YKTResultCode.ParamsError, Take(read));
                Assert.False(read.TryTake(out _, 15000), "the read answered again");
            });
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RunInfoRead_AnswersWithTheDevicesCode_WhenTheDeviceRefusesIt(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // 0x06 (01 09 00), as 051 MsgHandler_804002 reads it for a client.
            fake.Answer = raw => Is(raw, 1, 9, 0) ? Refused(h, raw) : null;
            var read = new BlockingCollection<Tuple<YKTResultCode, RunInfo>>();
            h.Msg0xBL804006Handler((code, info) => read.Add(Tuple.Create(code, info)));
            var r = Take(read);
            Assert.Equal(RefusedCode, r.Item1);
            Assert.Null(r.Item2);
        });

        [Fact]
        public void BM604SettingsRead_AnswersReadFail_WhenTheFunctionInfoCameBackEmpty() => OnDevice(true, (fake, h, device) =>
        {
            // The reads before the holidays, 0x07 (01 0a ff) among them, are answered by 0x10FF with no data item; the holiday read 0x76 (06 02 00) by its closing 0x1076 (a count).
            fake.Answer = raw => Is(raw, 6, 2, 0) ? BMFrame(h, 0x1076, OrderOf(raw), new byte[4]) : BMFrame(h, 0x10FF, OrderOf(raw), new byte[0]);
            var read = new BlockingCollection<YKTResultCode>();
            h.Msg0xBL804075Handler(device, new List<BHCommDoor>(), (code, d, doors) => read.Add(code));
            Assert.Equal(YKTResultCode.READ_FAIL, Take(read));
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CardLookup_AnswersWithTheDevicesCode_WhenNoCardComesBack(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // 124 (07 03 01) looks one card up, BH804's own (as 051 MsgHandler_804038 runs it per card) or BM604's; a refusal carries no card record.
            fake.Answer = raw => Is(raw, 7, 3, 1) ? Refused(h, raw) : null;
            var read = new BlockingCollection<Tuple<YKTResultCode, AuthorizeCardInfo>>();
            h.Msg0xBL804059Handler("12345678", (code, card) => read.Add(Tuple.Create(code, card)));
            var r = Take(read);
            Assert.Equal(RefusedCode, r.Item1);
            Assert.Null(r.Item2);
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CapacityRead_AnswersWithTheDevicesCode_WhenTheDeviceRefusesIt(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // 120 (07 01 00), as 051 MsgHandler_804037 reads it before a sorted-area download; a refusal carries no capacity record.
            fake.Answer = raw => Is(raw, 7, 1, 0) ? Refused(h, raw) : null;
            var read = new BlockingCollection<Tuple<YKTResultCode, AuthorizeCapacityInfo>>();
            h.Msg0xBL804056Handler((code, info) => read.Add(Tuple.Create(code, info)));
            var r = Take(read);
            Assert.Equal(RefusedCode, r.Item1);
            Assert.Null(r.Item2);
        });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DoorModeSetting_ReportsATimeout_WhenAStepGetsNoReply(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            // BH804: 0x47 (03 06 01), the work mode, is taken with 0x10FF and 0x68 (03 17 00), the swipe mode, is never answered;
            // BM604: its own 0x47, the first step, is never answered. Either 12 s wait ends.
            fake.Answer = raw => !bm604 && Is(raw, 3, 6, 1) ? BMFrame(h, 0x10FF, OrderOf(raw), new byte[0]) : null;
            TimeoutsOnATask(() =>
            {
                var got = new BlockingCollection<YKTResultCode>();
                h.Msg0xBL804073Handler(new BHCommDoor { Tag = 1, OpenDoorValidMode = (int)OpenDoorValidMode.Enabled }, got.Add);
                Assert.Equal(YKTResultCode.Timeout, Take(got, 20000));
            });
        });

        /// <summary>056 hands a timeout to the WPF application's dispatcher, which the service has and Mono lacks; a task stands in for it while the body runs.</summary>
        static void TimeoutsOnATask(Action body)
        {
            var dispatcher = TcpClientBM.AsyncProcessCommMethod;
            TcpClientBM.AsyncProcessCommMethod = (method, args) => System.Threading.Tasks.Task.Run(() => method.DynamicInvoke(args));
            try { body(); }
            finally { TcpClientBM.AsyncProcessCommMethod = dispatcher; }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MultiCardGroups_OfTwoDoorsReadOneAfterAnother_EachAnswerOnceWithTheirOwn(bool bm604) => OnDevice(bm604, (fake, h, device) =>
        {
            fake.Answer = raw => Is(raw, 3, 0x12, 3) ? TenGroups(h, raw) : null;
            var answers = new BlockingCollection<Tuple<YKTResultCode, BHCommDoor>>();
            foreach (int tag in new[] { 1, 2 }) // door 2 once door 1 has answered, as a device's whole parameter download reads them
            {
                h.Msg0xBL804038Handler(new BHCommDoor { Tag = tag }, (code, d) => answers.Add(Tuple.Create(code, d)));
                var r = Take(answers);
                Assert.Equal(YKTResultCode.OK, r.Item1);
                Assert.Equal(tag, r.Item2.Tag);
                Assert.Equal(Enumerable.Range(1, 10), r.Item2.MutilCardOpenDoorInfoList.Select(g => g.GroupNum));
                Assert.All(r.Item2.MutilCardOpenDoorInfoList, g => Assert.Equal(tag, g.Mode));
            }
            Assert.False(answers.TryTake(out _, 1000), "a door answered twice");
        });

        [Fact]
        public void BH804DoorWorkTypeDownload_AnswersOnceWithTheDoor() => OnDevice(false, (fake, h, device) =>
        {
            // The steps 051 MsgHandler_80404E runs on a BH804 (its ProcessMessageBag calls GetString, which Mono cannot compile), each on the one before's OK:
            // 0x46 (03 06 00) the work mode, 0x8B (03 18 01) the validation mode, 0x5D (03 12 03) ten 0x105D groups, then the A/B groups.
            var ab = ABGroups(h);
            var times = Enumerable.Range(0, 56).Select(i => new TimeIntervalInfoV2()).ToList();
            fake.Answer = raw => Is(raw, 3, 6, 0) ? BMFrame(h, 0x1046, OrderOf(raw), Body(new DoorWorkModeInfo { Port = 1, IsUse = true, DoorMode = (OpenDoorMode)2, TimeIntervalList = times }))
                : Is(raw, 3, 0x18, 1) ? BMFrame(h, 0x108B, OrderOf(raw), new byte[] { 0, (byte)OpenDoorValidMode.AAndBValid, 2, 3 })
                : Is(raw, 3, 0x12, 3) ? TenGroups(h, raw)
                : ab(raw);
            var answers = new BlockingCollection<Tuple<YKTResultCode, BHCommDoor>>();
            var door = new BHCommDoor { Tag = 1 };
            bool finished = false;
            h.Msg0xBL804030Handler(door, (c1, d1) => h.Msg0xBL804048Handler(door, (c2, d2) => h.Msg0xBL804038Handler(door, (c3, d3) =>
            {
                if (finished) return;
                finished = true;
                h.Msg0xBL804072Handler(door, (c4, d4) => answers.Add(Tuple.Create(c4, d4)));
            })));
            var r = Take(answers);
            Assert.Equal(YKTResultCode.OK, r.Item1);
            Assert.Same(door, r.Item2);
            Assert.Equal(2, door.OpenDoorMode);
            Assert.Equal((int)OpenDoorValidMode.AAndBValid, door.OpenDoorValidMode);
            Assert.Equal(10, door.MutilCardOpenDoorInfoList.Count);
            Assert.Equal(10, door.MutilCardOpenDoorInfoByABList.Count);
            Assert.False(answers.TryTake(out _, 1000), "the download answered more than once");
        });
    }
}
