/*
 * Packs the controller's full set of function settings into one byte record and unpacks it again.
 * Write and Read share a single fixed field order. Write appends each property to a MemoryStream.
 * Read consumes the same fields from a buffer starting at offSet and advances offSet past each
 * one, so a caller can keep parsing after this record. Three nested settings objects are
 * serialized through WriteClassV2 and ReadClassV2, so their own layouts sit inline inside this
 * one. Any change to a field's position or width must be made in both methods together.
 */
using Selnetix.Comm;
using System.IO;
using System.Linq;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 8800全功能参数信息
    /// </summary>
    public class AllFunctionInfo64 : IStructSerializable 
    {
        /// <summary>
        /// 记录模式
        /// </summary>
        public SaveRecordMode RecordMode { get; set; }
        /// <summary>
        /// 用管理卡再次读卡进入设置状态
        /// </summary>
        public bool UseKeyboardManager { get; set; }
        /// <summary>
        /// 密码开关
        /// </summary>
        public bool UseKeyboardPwd { get; set; }
        /// <summary>
        /// 开门密码
        /// </summary>
        public string KeyboardPwd { get; set; }
        /// <summary>
        /// 消防报警功能
        /// </summary>
        public FireFightingAlarmType64 FireFightingAlarm { get; set; }
        /// <summary>
        /// 语音提示功能
        /// </summary>
        public SpeechSoundSwitchInfo SoundInfo { get; set; }
        /// <summary>
        /// 读卡重复间隔时间有效
        /// </summary>
        public bool UseRepeatCardInterval { get; set; }
        /// <summary>
        /// 读卡间隔时间
        /// </summary>
        public ushort ReadCardIntervalSecond { get; set; }
        /// <summary>
        /// 验证方式
        /// </summary>
        public CheckMode CheckMode { get; set; }
        /// <summary>
        /// 读卡数据有效验证方式
        /// </summary>
        public ReadCardDataValidataMode ReadCardValidata { get; set; }
        /// <summary>
        /// 主板打开启动蜂鸣器
        /// </summary>
        public bool MainBoardBuzzer { get; set; }
        /// <summary>
        /// 读卡头类型
        /// </summary>
        public ReadCardType ReadCardType { get; set; }
        /// <summary>
        /// 读卡数据验证信息
        /// </summary>
        public ReadCardValidataInfo ReadCardValidataInfo { get; set; }
        /// <summary>
        /// 未经授权读卡FC主板发高警告音方式
        /// </summary>
        public bool UseIllegalCardAlarm { get; set; }
        /// <summary>
        /// 使用胁迫密码报警功能
        /// </summary>
        public bool UseDuressAlarmPassword { get; set; }
        /// <summary>
        /// 胁迫密码
        /// </summary>
        public string DuressPasswrod { get; set; }
        /// <summary>
        /// 胁迫报警功能开启方式
        /// </summary>
        public int DuressAlarmMode { get; set; }
        /// <summary>
        /// 卡有效期到期提醒
        /// </summary>
        public bool CardBecomeDueRemind { get; set; }
        /// <summary>
        /// 读卡头播放消息方式
        /// </summary>
        public ReadCardSoundInfo SoundMsgInfo { get; set; }
        /// <summary>
        /// 写
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            // Each field goes out in exactly the order Read expects; moving or inserting a line
            // here shifts every later field, so the rest of the record would be misread on the
            // other side.
            MemoryStream stream = new MemoryStream();
            stream.WriteByte((byte)RecordMode);
            // Flags are encoded as 1 or 0, and Read treats only the value 1 as true, so any other
            // byte coming back reads as false.
            stream.WriteByte((byte)(UseKeyboardManager? 1 : 0));
            stream.WriteByte((byte)(UseKeyboardPwd ? 1 : 0));
            // The keyboard password is written with a length of 4, the same length BCDToPassword
            // uses when reading, so both sides agree on how many bytes this field occupies.
            FormatConvertHelper.PasswordToBCD(stream, KeyboardPwd, 4);
            stream.WriteByte((byte)FireFightingAlarm);
            // The nested settings object is written by WriteClassV2 in this slot and read back by
            // ReadClassV2<SpeechSoundSwitchInfo> at the same position in Read.
            BaseParseUtility.WriteClassV2(stream, SoundInfo);
            // This flag goes through WriteObject with an explicit byte cast, and Read takes it
            // back with a single ReadByte.
            BaseParseUtility.WriteObject(stream, (byte)(UseRepeatCardInterval ? 1 : 0));
            // The read-card interval is written with WriteObjectRev and read with ReadUInt16Rev;
            // the two must stay a matched pair for the value to survive a round trip.
            BaseParseUtility.WriteObjectRev(stream, ReadCardIntervalSecond);
            stream.WriteByte((byte)CheckMode);
            stream.WriteByte((byte)ReadCardValidata);
            stream.WriteByte((byte)(MainBoardBuzzer ? 1 : 0));
            stream.WriteByte((byte)this.ReadCardType);
            BaseParseUtility.WriteClassV2(stream, this.ReadCardValidataInfo);
            stream.WriteByte((byte)(UseIllegalCardAlarm ? 1 : 0));
            stream.WriteByte((byte)(UseDuressAlarmPassword ? 1 : 0));
            FormatConvertHelper.PasswordToBCD(stream, DuressPasswrod, 4);
            // DuressAlarmMode is an int, but only its low byte is written, so 260 goes out as 4;
            // Read can therefore only produce values from 0 to 255.
            stream.WriteByte((byte)DuressAlarmMode);
            stream.WriteByte((byte)(CardBecomeDueRemind ? 1 : 0));
            BaseParseUtility.WriteClassV2(stream, SoundMsgInfo);
            return stream.ToArray();
        }
        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Every helper call advances the caller's offSet, so on return offSet points just past
            // the last nested object read at the end.
            RecordMode = (SaveRecordMode)BaseParseUtility.ReadByte(buffer, ref offSet);
            UseKeyboardManager = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            UseKeyboardPwd = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            KeyboardPwd = FormatConvertHelper.BCDToPassword(buffer, ref offSet, 4);
            FireFightingAlarm = (FireFightingAlarmType64)BaseParseUtility.ReadByte(buffer, ref offSet);
            SoundInfo = BaseParseUtility.ReadClassV2<SpeechSoundSwitchInfo>(buffer, ref offSet);
            UseRepeatCardInterval = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            ReadCardIntervalSecond = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
            CheckMode = (CheckMode)BaseParseUtility.ReadByte(buffer, ref offSet);
            ReadCardValidata = (ReadCardDataValidataMode)BaseParseUtility.ReadByte(buffer, ref offSet);
            MainBoardBuzzer = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            this.ReadCardType = (ReadCardType)BaseParseUtility.ReadByte(buffer, ref offSet);
            this.ReadCardValidataInfo = BaseParseUtility.ReadClassV2<ReadCardValidataInfo>(buffer, ref offSet);
            UseIllegalCardAlarm = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            UseDuressAlarmPassword = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            DuressPasswrod = FormatConvertHelper.BCDToPassword(buffer, ref offSet, 4);
            DuressAlarmMode = BaseParseUtility.ReadByte(buffer, ref offSet);
            CardBecomeDueRemind = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            SoundMsgInfo = BaseParseUtility.ReadClassV2<ReadCardSoundInfo>(buffer, ref offSet);
        }
    }
}
