using System;
using System.IO;
using Selnetix.Comm;
using System.ComponentModel;

namespace Selnetix.Mellatro.Struct
{
    /// <summary>
    /// 访客卡信息
    /// </summary>
    public class VisitorCardInfo : IStructSerializable
    {
        #region 属性

        /// <summary>
        /// 召唤识别码
        /// </summary>
        public byte SDID { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 制卡时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 使用节假日限制功能
        /// </summary>
        public UseType UseHolidayLimit { get; set; }

        #endregion

        #region 序列化实现
        /// <summary>
        /// The byte order here must match Read: SDID, card number, creation time, then the holiday
        /// flag.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, SDID);
            BaseParseUtility.WriteObjectASCII(ms, CardNo);
            // CreateTime is passed as a DateTime, while Read decodes it with ReadDateTime. Both
            // depend on the same layout in BaseParseUtility.
            BaseParseUtility.WriteObject(ms, CreateTime);
            // UseType values are the characters '0' and '1', so the byte on the wire is a
            // printable digit, not 0 or 1.
            BaseParseUtility.WriteObject(ms, (byte)(this.UseHolidayLimit));
            return ms.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            SDID = BaseParseUtility.ReadByte(buffer, ref offSet);
            // The card number is a fixed 6-character ASCII field. Unlike CardInfo, this class does
            // not normalise it, so leading zeros are kept.
            CardNo = BaseParseUtility.ReadASCII(buffer, ref offSet, 6);
            CreateTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            UseHolidayLimit = (UseType)BaseParseUtility.ReadByte(buffer, ref offSet);
        }
        #endregion
    }

    /// <summary>
    /// 卡信息
    /// </summary>
    public class CardInfo : IStructSerializable
    {
        #region 属性

        /// <summary>
        /// 召唤识别码
        /// </summary>
        public SDIDType SDID { get; set; }

        /// <summary>
        /// 卡类型
        /// </summary>
        public CardUserType CardType { get; set; }

        /// <summary>
        /// 卡号,请使用字符串形式的数字
        /// </summary>
        public string CardNo
        {
            get { return m_CardNo; }
            // Any value that does not parse as a ulong, including null, an empty string, a
            // negative number or one with more than 20 digits, silently becomes an empty string.
            // No exception is thrown.
            set
            {
                // 切除前导零
                ulong l_CardNo;
                if (ulong.TryParse(value, out l_CardNo))
                {
                    // Reformatting the parsed number strips leading zeros, so "000123" is stored
                    // as "123". A read of "000000" therefore gives "0".
                    m_CardNo = l_CardNo.ToString();
                }
                else
                {
                    m_CardNo = string.Empty;
                }
            }
        }
        string m_CardNo;

        /// <summary>
        /// 操作密码
        /// </summary>
        public uint Password { get; set; }

        /// <summary>
        /// 用户卡可开门的权限
        /// </summary>
        public byte PassAuthority { get; set; }

        /// <summary>
        /// 使用节假日限制功能
        /// </summary>
        public UseType UseHolidayLimit { get; set; }
        #endregion

        #region 序列化实现
        /// <summary>
        /// The field order here must match Read: SDID, card type, card number, password, holiday
        /// flag, then pass authority. The holiday flag comes before the authority byte in both
        /// methods.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            // The enum values are character codes such as '1' or 0x40. Casting to byte sends that
            // code itself, so every member must stay within 0 to 255.
            BaseParseUtility.WriteObject(ms, (byte)this.SDID);
            BaseParseUtility.WriteObject(ms, (byte)this.CardType);
            // The card number is padded with leading zeros to the 6 characters that Read always
            // takes.
            BaseParseUtility.WriteObjectASCII(ms, (this.CardNo ?? string.Empty).PadLeft(6, '0'));
            // The password is sent as its decimal digit text, not as four raw bytes, padded with
            // leading zeros to the 4 characters that Read decodes with ReadUInt32ASCII.
            BaseParseUtility.WriteObjectASCII(ms, this.Password.ToString().PadLeft(4, '0'));
            BaseParseUtility.WriteObject(ms, (byte)this.UseHolidayLimit);
            BaseParseUtility.WriteObject(ms, this.PassAuthority);
            return ms.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            SDID = (SDIDType)BaseParseUtility.ReadByte(buffer, ref offSet);
            CardType = (CardUserType)BaseParseUtility.ReadByte(buffer, ref offSet);
            // The card number is read as a fixed 6-character ASCII field. The setter then strips
            // leading zeros, which Write pads back.
            CardNo = BaseParseUtility.ReadASCII(buffer, ref offSet, 6);
            Password = BaseParseUtility.ReadUInt32ASCII(buffer, ref offSet);
            UseHolidayLimit = (UseType)BaseParseUtility.ReadByte(buffer, ref offSet);
            PassAuthority = BaseParseUtility.ReadByte(buffer, ref offSet);
        }
        #endregion
    }

    /// <summary>
    /// 日期时间
    /// </summary>
    public class DateTimeInfo : IStructSerializable
    {
        #region 属性
        /// <summary>
        /// 年份
        /// </summary>
        public ushort Year { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public ushort Month { get; set; }

        /// <summary>
        /// 日
        /// </summary>
        public ushort Day { get; set; }

        /// <summary>
        /// 星期
        /// </summary>
        public byte Week { get; set; }

        /// <summary>
        /// 小时
        /// </summary>
        public ushort Hour { get; set; }

        /// <summary>
        /// 分种
        /// </summary>
        public ushort Minute { get; set; }

        /// <summary>
        /// 秒
        /// </summary>
        public ushort Second { get; set; }

        /// <summary>
        /// Week is written by the setter but never read by the getter. Year, month, day and time
        /// alone decide the resulting DateTime.
        /// </summary>
        public DateTime DTime
        {
            get
            {
                if (Year > 0)
                {
                    // Year is stored as an offset from 2000, so 24 becomes 2024. Month and Day
                    // must already be valid: a packet holding 0 or 13 makes the DateTime
                    // constructor throw ArgumentOutOfRangeException.
                    return new DateTime(Year + 2000, Month, Day, Hour, Minute, Second);
                }
                else
                {
                    // 主控器的近期时间请求命令请求的时间年份为0
                    return new DateTime(1990, Month, Day, Hour, Minute, Second);
                }
            }
            set
            {
                // Any year before 2000 gives a negative difference that wraps when cast to ushort,
                // so 1999 is stored as 65535. A year of exactly 2000 stores 0, and the getter
                // turns 0 into 1990 rather than 2000, so that year does not round-trip.
                Year = (ushort)(value.Year - 2000);
                Month = (ushort)value.Month;
                Day = (ushort)value.Day;
                Hour = (ushort)value.Hour;
                Minute = (ushort)value.Minute;
                Second = (ushort)value.Second;
                // The week byte runs from 1 for Monday to 7 for Sunday, the same as DayType.
                // DayOfWeek uses 0 for Sunday, so Sunday is remapped and the other days keep their
                // DayOfWeek number.
                Week = value.DayOfWeek == DayOfWeek.Sunday ? (byte)7 : (byte)value.DayOfWeek;
            }
        }
        #endregion

        #region 序列化实现
        /// <summary>
        /// Fields are written in the order year, month, day, week, hour, minute, second, and Read
        /// takes them back in the same order. Any reordering must be made in both methods together,
        /// or the fields shift on the wire.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObjectASCII(ms, this.Year);
            BaseParseUtility.WriteObjectASCII(ms, this.Month);
            BaseParseUtility.WriteObjectASCII(ms, this.Day);
            BaseParseUtility.WriteObjectASCII(ms, this.Week);
            BaseParseUtility.WriteObjectASCII(ms, this.Hour);
            BaseParseUtility.WriteObjectASCII(ms, this.Minute);
            BaseParseUtility.WriteObjectASCII(ms, this.Second);
            return ms.ToArray();
        }

        /// <summary>
        /// Advances offSet past the seven ASCII fields, so the caller can read the next structure
        /// from the same buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Year = BaseParseUtility.ReadUInt16ASCII(buffer, ref offSet);
            Month = BaseParseUtility.ReadUInt16ASCII(buffer, ref offSet);
            Day = BaseParseUtility.ReadUInt16ASCII(buffer, ref offSet);
            Week = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
            Hour = BaseParseUtility.ReadUInt16ASCII(buffer, ref offSet);
            Minute = BaseParseUtility.ReadUInt16ASCII(buffer, ref offSet);
            Second = BaseParseUtility.ReadUInt16ASCII(buffer, ref offSet);
        }

        #endregion
    }

    /// <summary>
    /// 开门权限时间组
    /// </summary>
    [Flags]
    public enum AuthorizeGroup
    {
        /// <summary>
        /// 时段1
        /// </summary>
        [Description("时段1")]
        Group1 = 1,
        /// <summary>
        /// 时段2
        /// </summary>
        [Description("时段2")]
        Group2 = 2,
        /// <summary>
        /// 时段3
        /// </summary>
        [Description("时段3")]
        Group3 = 4,
        /// <summary>
        /// 时段4
        /// </summary>
        [Description("时段4")]
        Group4 = 8,
        /// <summary>
        /// 时段5
        /// </summary>
        [Description("时段5")]
        Group5 = 16,
        /// <summary>
        /// 时段6
        /// </summary>
        [Description("时段6")]
        Group6 = 32,
        /// <summary>
        /// 时段7
        /// </summary>
        [Description("时段7")]
        Group7 = 64,
        /// <summary>
        /// 时段8
        /// </summary>
        [Description("时段8")]
        Group8 = 128,
    }

    /// <summary>
    /// 卡类型
    /// </summary>
    public enum CardUserType
    {
        /// <summary>
        /// 主用户卡
        /// </summary>
        [Description("主用户卡")]
        Main = '1',
        /// <summary>
        /// 用户卡
        /// </summary>
        [Description("用户卡")]
        User = '2',
        /// <summary>
        /// 管理卡
        /// </summary>
        [Description("管理卡")]
        Manager = '4',
    }

    /// <summary>
    /// 星期类型
    /// </summary>
    public enum DayType
    {
        /// <summary>
        /// 星期一
        /// </summary>
        [Description("星期一")]
        Monday = 1,
        /// <summary>
        /// 星期二
        /// </summary>
        [Description("星期二")]
        Tuesday,
        /// <summary>
        /// 星期三
        /// </summary>
        [Description("星期三")]
        Wednesday,
        /// <summary>
        /// 星期四
        /// </summary>
        [Description("星期四")]
        Thursday,
        /// <summary>
        /// 星期五
        /// </summary>
        [Description("星期五")]
        Friday,
        /// <summary>
        /// 星期六
        /// </summary>
        [Description("星期六")]
        Saturday,
        /// <summary>
        /// 星期日
        /// </summary>
        [Description("星期日")]
        Sunday
    }

    /// <summary>
    /// 组序号
    /// </summary>
    public enum GroupIndex
    {
        /// <summary>
        /// 组1
        /// </summary>
        [Description("组1")]
        Group1 = 0,
        /// <summary>
        /// 组2
        /// </summary>
        [Description("组2")]
        Group2,
        /// <summary>
        /// 组3
        /// </summary>
        [Description("组3")]
        Group3,
        /// <summary>
        /// 组4
        /// </summary>
        [Description("组4")]
        Group4,
        /// <summary>
        /// 组5
        /// </summary>
        [Description("组5")]
        Group5,
        /// <summary>
        /// 组6
        /// </summary>
        [Description("组6")]
        Group6,
        /// <summary>
        /// 组7
        /// </summary>
        [Description("组7")]
        Group7,
        /// <summary>
        /// 组8
        /// </summary>
        [Description("组8")]
        Group8,
    }

    /// <summary>
    /// 节假日功能类型
    /// </summary>
    public enum HolidayFuncType
    {
        /// <summary>
        /// 关闭节假日功能
        /// </summary>
        [Description("关闭节假日功能")]
        NoUse = '0',
        /// <summary>
        /// 节假日禁止开门
        /// </summary>
        [Description("节假日禁止开门")]
        AprohibitDoor = '1',
        /// <summary>
        /// 卡+密码
        /// </summary>
        [Description("卡+密码")]
        CardAndPwd = '2',
        /// <summary>
        /// 组合开门
        /// </summary>
        [Description("组合开门")]
        Assemble = '3'
    }

    /// <summary>
    /// 开门方式
    /// </summary>
    public enum OpenDoorMode
    {
        /// <summary>
        /// 卡+密码
        /// </summary>
        [Description("卡+密码")]
        CardAndPassword = 1,
        /// <summary>
        /// 卡或密码
        /// </summary>
        [Description("卡或密码")]
        CardOrPassword,
        /// <summary>
        /// 组合
        /// </summary>
        [Description("组合")]
        Assemble
    }

    /// <summary>
    /// 输出状态类型
    /// </summary>
    public enum OutputSignalType
    {
        /// <summary>
        /// 输出端直接驱动锁
        /// </summary>
        [Description("输出端直接驱动锁")]
        DriveLock = '0',
        /// <summary>
        /// 输出开关信号
        /// </summary>
        [Description("输出开关信号")]
        SwitchSignal = '1'
    }

    /// <summary>
    /// 信息类型
    /// </summary>
    public enum ReadInfoType
    {
        /// <summary>
        /// 序列号
        /// </summary>
        [Description("序列号")]
        SerialNumber = 0x0,
        /// <summary>
        /// 型号
        /// </summary>
        [Description("型号")]
        Model = 0x1,
        /// <summary>
        /// 版本号
        /// </summary>
        [Description("版本号")]
        Version = 0x2
    }

    /// <summary>
    /// 召唤识别码
    /// </summary>
    public enum SDIDType
    {
        /// <summary>
        /// SDID2 to SDID4 follow on implicitly as 0x41 to 0x43. Inserting a member here would shift
        /// their codes on the wire.
        /// </summary>
        [Description("SDID = 0x40")]
        SDID1 = 0x40,
        [Description("SDID = 0x41")]
        SDID2,
        [Description("SDID = 0x42")]
        SDID3,
        [Description("SDID = 0x43")]
        SDID4
    }

    /// <summary>
    /// 状态类型
    /// </summary>
    public enum StateType
    {
        /// <summary>
        /// 主用户卡进门
        /// </summary>
        [Description("主用户卡进门")]
        InMainUserToDoor = '0',
        /// <summary>
        /// 用户读卡进门
        /// </summary>
        [Description("用户读卡进门")]
        InUserWriteCardToDoor = '1',
        /// <summary>
        /// 访客卡进门
        /// </summary>
        [Description("访客卡进门")]
        InVisitorCardToDoor = '2',
        /// <summary>
        /// 管理卡在管理时段内进门
        /// </summary>
        [Description("管理卡在管理时段内进门")]
        InTheDoorInTimeManagementCardManagement = '3',
        /// <summary>
        /// 按键开门
        /// </summary>
        [Description("按键开门")]
        InButtonToDoor = '4',
        /// <summary>
        /// 密码进门(Q20032)
        /// </summary>
        [Description("密码进门")]
        InPasswordToDoor = '5',
        /// <summary>
        /// 组合开门
        /// </summary>
        [Description("组合开门")]
        InAssembleToDoor = '6',
        /// <summary>
        /// 胁迫管理卡
        /// </summary>
        [Description("胁迫管理卡")]
        InStressManagementCard = '7',
        /// <summary>
        /// 防尾随拒绝进门
        /// </summary>
        [Description("防尾随拒绝进门")]
        InAntiTrailingRefusedToDoor = '8',
        /// <summary>
        /// 防潜回
        /// </summary>
        [Description("防潜回")]
        InAntiSubmarineBack = '9',
        /// <summary>
        /// 禁行时段
        /// </summary>
        [Description(" 禁行时段")]
        InForbiddenLinePeriod = ':',
        /// <summary>
        /// 被管理时段限制通行
        /// </summary>
        [Description("被管理时段限制通行")]
        InTimeLimitTrafficManagement = ';',
        /// <summary>
        /// 节假日拒绝进门
        /// </summary>
        [Description("节假日拒绝进门")]
        InTheDoorToTheHolidays = '<',
        /// <summary>
        /// 其他情况拒绝进门
        /// </summary>
        [Description("其他情况拒绝进门")]
        InOthersRefusedToTheDoor = '=',
        /// <summary>
        /// 报警
        /// </summary>
        [Description("报警")]
        InReportToThePolice = '>',
        /// <summary>
        /// 非法卡
        /// </summary>
        [Description("非法卡")]
        InIllegalCard = '?',

        /// <summary>
        /// 主用户卡出门
        /// </summary>
        [Description("主用户卡出门")]
        OutMainUserToDoor = '@',
        /// <summary>
        /// 用户读卡出门
        /// </summary>
        [Description("用户读卡出门")]
        OutUserWriteCardToDoor = 'A',
        /// <summary>
        /// 访客卡出门
        /// </summary>
        [Description("访客卡出门")]
        OutVisitorCardToDoor = 'B',
        /// <summary>
        /// 管理卡在管理时段内出门
        /// </summary>
        [Description("管理卡在管理时段内出门")]
        OutTheDoorInTimeManagementCardManagement = 'C',
        /// <summary>
        /// 按键出门
        /// </summary>
        [Description("按键出门")]
        OutButtonToDoor = 'D',
        /// <summary>
        /// 密码出门(Q20032)
        /// </summary>
        [Description("密码出门")]
        OutPasswordToDoor = 'E',
        /// <summary>
        /// 组合出门
        /// </summary>
        [Description("组合出门")]
        OutAssembleToDoor = 'F',
        /// <summary>
        /// 胁迫管理卡出
        /// </summary>
        [Description("胁迫管理卡出")]
        OutStressManagementCard = 'G',
        /// <summary>
        /// 防尾随拒绝出门
        /// </summary>
        [Description("防尾随拒绝出门")]
        OutAntiTrailingRefusedToDoor = 'H',
        /// <summary>
        /// 防潜回出
        /// </summary>
        [Description("防潜回出")]
        OutAntiSubmarineBack = 'I',
        /// <summary>
        /// 禁行时段出
        /// </summary>
        [Description(" 禁行时段出")]
        OutForbiddenLinePeriod = 'J',
        /// <summary>
        /// 被管理时段限制通行出
        /// </summary>
        [Description("被管理时段限制通行出")]
        OutTimeLimitTrafficManagement = 'K',
        /// <summary>
        /// 节假日拒绝出门
        /// </summary>
        [Description("节假日拒绝出门")]
        OutTheDoorToTheHolidays = 'L',
        /// <summary>
        /// 其他情况拒绝出门
        /// </summary>
        [Description("其他情况拒绝出门")]
        OutOthersRefusedToTheDoor = 'M',
        /// <summary>
        /// 报警出
        /// </summary>
        [Description("报警出")]
        OutReportToThePolice = 'N',
        /// <summary>
        /// 非法卡出
        /// </summary>
        [Description("非法卡出")]
        OutIllegalCard = 'O',
        /// <summary>
        /// 人脸识别开门（未绑卡）
        /// </summary>
        [Description("人脸识别（未绑定）")]
        NoFaceRecognition = '\u00fe',
        /// <summary>
        /// 人脸识别开门
        /// </summary>
        [Description("人脸识别开门")]
        FaceRecognition = '\u00ff'
    }

    /// <summary>
    /// 时间检查方式
    /// </summary>
    public enum TimeCheckMode
    {
        /// <summary>
        /// 调快
        /// </summary>
        [Description("调快")]
        Fast = '0',
        /// <summary>
        /// 调慢
        /// </summary>
        [Description("调慢")]
        Slow = '1'
    }

    /// <summary>
    /// 使用类型
    /// </summary>
    public enum UseType
    {
        /// <summary>
        /// The values are the ASCII characters '0' and '1', not the numbers 0 and 1. Casting them
        /// to byte sends those digit characters.
        /// </summary>
        No = '0',
        Yes = '1'
    }
}
