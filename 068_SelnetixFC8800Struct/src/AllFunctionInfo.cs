/*
 * Packs a device's full set of function settings into one byte array and unpacks them again, field
 * by field in a fixed order. Write appends each value to a memory stream: enums and flags go in as
 * single bytes, nested settings through WriteClassV2, and numbers through the reversed-order
 * writers. Read walks the same layout from a caller-supplied offset and advances it past each
 * field. Both methods must keep the fields in the same sequence, or every later field shifts. A
 * four-byte zero slot after the keyboard settings is written on output and skipped on input.
 */
using System;
using System.Linq;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    public class AllFunctionInfo : IStructSerializable
    {
        /// <summary>
        /// 本地保存记录模式
        /// </summary>
        public SaveRecordMode RecordMode { get; set; }
        /// <summary>
        /// 键盘头设置
        /// </summary>
        public KeyboardInfo KeyboardHead { get; set; }
        /// <summary>
        /// 联动模块设置项
        /// </summary>
        public InterlockingInfo LockInfo { get; set; }
        /// <summary>
        /// 火警告警方式
        /// </summary>
        public FireFightingAlarmType FireFightingAlarm { get; set; }
        /// <summary>
        /// 匪警告警方式
        /// </summary>
        public BanditAlarmType BanditAlarm { get; set; }
        /// <summary>
        /// 重复读卡间隔(秒为单位)
        /// </summary>
        public UInt16 ReadCardIntervalSecond { get; set; }
        /// <summary>
        /// 语音播报
        /// </summary>
        public SpeechSoundSwitchInfo SoundInfo { get; set; }
        /// <summary>
        /// 系统读卡编码规则
        /// </summary>
        public ReadCardDataValidataMode ReadCardValidata { get; set; }
        /// <summary>
        /// 主板是否开启蜂鸣器(0:关闭，1：开启)
        /// </summary>
        public Boolean MainBoardBuzzer { get; set; }
        /// <summary>
        /// 烟雾告警后，读卡器的声光输出方式
        /// </summary>
        public SmogAlarmType SmogAlarm { get; set; }
        /// <summary>
        /// 人数限制
        /// </summary>
        public PersonnelCountInfoV2 PersonnelLimit { get; set; }
        /// <summary>
        /// 主机
        /// </summary>
        public MainEngineInfo MainInfo { get; set; }
        /// <summary>
        /// 门磁模式
        /// </summary>
        public FQHMode FQH { get; set; }
        /// <summary>
        /// 临时卡到期提醒(true:启用提醒，false:不启用提醒)
        /// </summary>
        public Boolean CardBecomeDueRemind { get; set; }
        /// <summary>
        /// 读卡器声音配置信息
        /// </summary>
        public ReadCardSoundInfo SoundMsgInfo { get; set; }

        /// <summary>
        /// Each call builds a new stream, so the returned array holds only this record, with
        /// nothing left over from earlier calls.
        /// </summary>
        public Byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte((Byte)RecordMode);
            ms.WriteClassV2(KeyboardHead);
            // Zero placeholder that keeps the later fields at their expected positions; Read
            // consumes these bytes and discards them.
            ms.WriteObjectRev(0u);
            ms.WriteClassV2(LockInfo);
            ms.WriteByte((Byte)FireFightingAlarm);
            ms.WriteByte((Byte)BanditAlarm);
            // The interval is 16 bits, so the largest value it can carry is 65535 seconds.
            ms.WriteObjectRev(this.ReadCardIntervalSecond);
            ms.WriteClassV2(SoundInfo);
            ms.WriteByte((Byte)ReadCardValidata);
            // Booleans are stored as exactly 1 for true and 0 for false.
            ms.WriteByte(MainBoardBuzzer ? (Byte)1 : (Byte)0);
            ms.WriteByte((Byte)SmogAlarm);
            ms.WriteClassV2(PersonnelLimit);
            ms.WriteClassV2(MainInfo);
            ms.WriteByte((Byte)FQH);
            ms.WriteByte(CardBecomeDueRemind ? (Byte)1 : (Byte)0);
            ms.WriteClassV2(SoundMsgInfo);

            return ms.ToArray();
        }
        public void Read(Byte[] buffer, ref int offSet)
        {
            // Each reader advances offSet, so on return it points just past this record and the
            // caller can keep parsing the same buffer.
            RecordMode = (SaveRecordMode)BaseParseUtility.ReadByte(buffer, ref offSet);
            KeyboardHead = BaseParseUtility.ReadClassV2<KeyboardInfo>(buffer, ref offSet);
            // Skips the placeholder written in Write; the value read here is not kept.
            BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            LockInfo = BaseParseUtility.ReadClassV2<InterlockingInfo>(buffer, ref offSet);
            FireFightingAlarm = (FireFightingAlarmType)BaseParseUtility.ReadByte(buffer, ref offSet);
            BanditAlarm = (BanditAlarmType)BaseParseUtility.ReadByte(buffer, ref offSet);
            ReadCardIntervalSecond = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
            SoundInfo = BaseParseUtility.ReadClass<SpeechSoundSwitchInfo>(buffer, ref offSet, false);
            ReadCardValidata = (ReadCardDataValidataMode)BaseParseUtility.ReadByte(buffer, ref offSet);
            // Only a byte equal to 1 reads as true, so 0, 2 or any other value gives false.
            MainBoardBuzzer = BaseParseUtility.ReadByte(buffer, ref offSet) == (Byte)1 ? true : false;
            SmogAlarm =(SmogAlarmType) BaseParseUtility.ReadByte(buffer, ref offSet);
            PersonnelLimit = BaseParseUtility.ReadClassV2<PersonnelCountInfoV2>(buffer, ref offSet);
            MainInfo = BaseParseUtility.ReadClassV2<MainEngineInfo>(buffer, ref offSet);
            FQH = (FQHMode)BaseParseUtility.ReadByte(buffer, ref offSet);
            // Same rule as the buzzer flag: only 1 means the reminder is enabled.
            CardBecomeDueRemind = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            SoundMsgInfo = BaseParseUtility.ReadClassV2<ReadCardSoundInfo>(buffer, ref offSet);
        }
    }
}
