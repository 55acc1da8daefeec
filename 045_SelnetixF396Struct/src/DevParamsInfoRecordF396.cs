/*
 * Holds a device's parameter set as bindable properties and moves it between two other forms: a
 * flat binary record and a DeviceParamsInfo object whose values are mostly strings. Every property
 * setter stores its value and then raises a change notification named after the property. No
 * comparison is made first, so the notification fires even when the value is unchanged. Read and
 * Write walk the same twenty-four fields in one fixed order, and that order is the binary layout.
 * A field added, removed or moved on one side must be changed the same way on the other. The two
 * static Create overloads translate to and from DeviceParamsInfo, turning "yes"/"no", fixed mode
 * words and digit strings into booleans, enums and numbers and back.
 */
using System;
using System.Globalization;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.F396.Struct
{
    /// <summary>
    /// 功能：云相关
    /// </summary>
    public partial class DevParamsInfoRecordF396 : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        ///   设备名
        /// </summary>
        private string m_DevName;

        /// <summary>
        /// Setters here all follow one pattern: assign the backing field first, then notify, so a
        /// listener that reads the property inside its handler already sees the new value.
        /// </summary>
        public string DevName
        {
            get { return m_DevName; }
            set
            {
                m_DevName = value;
                OnPropertyChanged("DevName");
            }
        }

        /// <summary>
        ///   韦根格式
        /// </summary>
        private WGType m_WiegandType;

        /// <summary>
        /// Stored as the enum here; Read and Write carry it as a 32-bit integer, and the
        /// DeviceParamsInfo form uses the strings "26" and "34".
        /// </summary>
        public WGType WiegandType
        {
            get { return m_WiegandType; }
            set
            {
                m_WiegandType = value;
                OnPropertyChanged("WiegandType");
            }
        }

        /// <summary>
        ///   服务器IP地址
        /// </summary>
        private string m_ServerHost;

        public string ServerHost
        {
            get { return m_ServerHost; }
            set
            {
                m_ServerHost = value;
                OnPropertyChanged("ServerHost");
            }
        }

        /// <summary>
        ///   服务器端口
        /// </summary>
        private int m_ServerPort;

        public int ServerPort
        {
            get { return m_ServerPort; }
            set
            {
                m_ServerPort = value;
                OnPropertyChanged("ServerPort");
            }
        }

        /// <summary>
        ///   推送数据服务器IP地址
        /// </summary>
        private string m_PushServerHost;

        public string PushServerHost
        {
            get { return m_PushServerHost; }
            set
            {
                m_PushServerHost = value;
                OnPropertyChanged("PushServerHost");
            }
        }

        /// <summary>
        ///   推送数据服务器端口
        /// </summary>
        private int m_PushServerPort;

        public int PushServerPort
        {
            get { return m_PushServerPort; }
            set
            {
                m_PushServerPort = value;
                OnPropertyChanged("PushServerPort");
            }
        }

        /// <summary>
        ///   推送使能
        /// </summary>
        private bool m_PushEnable;

        /// <summary>
        /// In the DeviceParamsInfo form true is "yes" and false is "no"; AntiPass, TamperAlarm and
        /// Living use the same two words.
        /// </summary>
        public bool PushEnable
        {
            get { return m_PushEnable; }
            set
            {
                m_PushEnable = value;
                OnPropertyChanged("PushEnable");
            }
        }

        /// <summary>
        ///   连接服务器间隔
        /// </summary>
        private int m_Interval;

        public int Interval
        {
            get { return m_Interval; }
            set
            {
                m_Interval = value;
                OnPropertyChanged("Interval");
            }
        }
    }

    /// <summary>
    /// 功能：设备相关
    /// </summary>
    public partial class DevParamsInfoRecordF396
    {
        /// <summary>
        ///   语言
        /// </summary>
        private LanguageType m_Language;

        public LanguageType Language
        {
            get { return m_Language; }
            set
            {
                m_Language = value;
                OnPropertyChanged("Language");
            }
        }

        /// <summary>
        ///   音量
        /// </summary>
        private int m_Volume;

        public int Volume
        {
            get { return m_Volume; }
            set
            {
                m_Volume = value;
                OnPropertyChanged("Volume");
            }
        }

        /// <summary>
        ///   防尾随
        /// </summary>
        private bool m_AntiPass;

        public bool AntiPass
        {
            get { return m_AntiPass; }
            set
            {
                m_AntiPass = value;
                OnPropertyChanged("AntiPass");
            }
        }

        /// <summary>
        ///   继电器开门时间
        /// </summary>
        private int m_OpenDoorDelay;

        public int OpenDoorDelay
        {
            get { return m_OpenDoorDelay; }
            set
            {
                m_OpenDoorDelay = value;
                OnPropertyChanged("OpenDoorDelay");
            }
        }

        /// <summary>
        ///   防拆报警
        /// </summary>
        private bool m_TamperAlarm;

        public bool TamperAlarm
        {
            get { return m_TamperAlarm; }
            set
            {
                m_TamperAlarm = value;
                OnPropertyChanged("TamperAlarm");
            }
        }

        /// <summary>
        ///   报警时长
        /// </summary>
        private int m_AlarmDelay;

        public int AlarmDelay
        {
            get { return m_AlarmDelay; }
            set
            {
                m_AlarmDelay = value;
                OnPropertyChanged("AlarmDelay");
            }
        }

        /// <summary>
        ///   重新验证时间
        /// </summary>
        private int m_ReverifyTime;

        public int ReverifyTime
        {
            get { return m_ReverifyTime; }
            set
            {
                m_ReverifyTime = value;
                OnPropertyChanged("ReverifyTime");
            }
        }

        /// <summary>
        ///   屏保时长
        /// </summary>
        private int m_ScreensaversTime;

        public int ScreensaversTime
        {
            get { return m_ScreensaversTime; }
            set
            {
                m_ScreensaversTime = value;
                OnPropertyChanged("ScreensaversTime");
            }
        }

        /// <summary>
        ///   休眠时长
        /// </summary>
        private int m_SleepTime;

        public int SleepTime
        {
            get { return m_SleepTime; }
            set
            {
                m_SleepTime = value;
                OnPropertyChanged("SleepTime");
            }
        }

        /// <summary>
        ///   用户认证方式
        /// </summary>
        private VerifyMode396 m_VerifyMode;

        public VerifyMode396 VerifyMode
        {
            get { return m_VerifyMode; }
            set
            {
                m_VerifyMode = value;
                OnPropertyChanged("VerifyMode");
            }
        }

        /// <summary>
        ///   活体检测
        /// </summary>
        private bool m_Living;

        public bool Living
        {
            get { return m_Living; }
            set
            {
                m_Living = value;
                OnPropertyChanged("Living");
            }
        }

        /// <summary>
        ///   原始密码
        /// </summary>
        private string m_OldPwd;

        public string OldPwd
        {
            get { return m_OldPwd; }
            set
            {
                m_OldPwd = value;
                OnPropertyChanged("OldPwd");
            }
        }

        /// <summary>
        ///   更改密码
        /// </summary>
        private string m_NewPwd;

        public string NewPwd
        {
            get { return m_NewPwd; }
            set
            {
                m_NewPwd = value;
                OnPropertyChanged("NewPwd");
            }
        }

        /// <summary>
        ///   补光灯模式
        /// </summary>
        private BrightLedType m_Mode;

        /// <summary>
        /// DeviceParamsInfo carries this as one of the lowercase words on, off, auto or timing;
        /// Start and End travel with it in the same brightLed object.
        /// </summary>
        public BrightLedType Mode
        {
            get { return m_Mode; }
            set
            {
                m_Mode = value;
                OnPropertyChanged("Mode");
            }
        }

        /// <summary>
        ///   定时开始
        /// </summary>
        private TimeSpan m_Start;

        public TimeSpan Start
        {
            get { return m_Start; }
            set
            {
                m_Start = value;
                OnPropertyChanged("Start");
            }
        }

        /// <summary>
        ///   定时结束
        /// </summary>
        private TimeSpan m_End;

        public TimeSpan End
        {
            get { return m_End; }
            set
            {
                m_End = value;
                OnPropertyChanged("End");
            }
        }
    }

    public partial class DevParamsInfoRecordF396
    {
        /// <summary>
        /// Fills the record from buffer starting at offSet; each BaseParseUtility call consumes one
        /// field and moves offSet past it, so on return offSet points just after End and the caller
        /// can go on reading the next structure from the same buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            DevName = BaseParseUtility.ReadString(buffer, ref offSet);
            // Enum fields travel as 32-bit integers and are cast back here; the cast accepts any
            // integer, including ones that name no WGType member.
            WiegandType = (WGType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            ServerHost = BaseParseUtility.ReadString(buffer, ref offSet);
            ServerPort = BaseParseUtility.ReadInt32(buffer, ref offSet);
            PushServerHost = BaseParseUtility.ReadString(buffer, ref offSet);
            PushServerPort = BaseParseUtility.ReadInt32(buffer, ref offSet);
            PushEnable = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            Interval = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Language = (LanguageType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            Volume = BaseParseUtility.ReadInt32(buffer, ref offSet);
            AntiPass = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            OpenDoorDelay = BaseParseUtility.ReadInt32(buffer, ref offSet);
            TamperAlarm = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            AlarmDelay = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ReverifyTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ScreensaversTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
            SleepTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
            VerifyMode = (VerifyMode396)BaseParseUtility.ReadInt32(buffer, ref offSet);
            Living = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            // The two passwords are read as separate strings, old first; swapping them here or in
            // Write would exchange their values.
            OldPwd = BaseParseUtility.ReadString(buffer, ref offSet);
            NewPwd = BaseParseUtility.ReadString(buffer, ref offSet);
            Mode = (BrightLedType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            // Start and End go through the generic object reader, and Write passes the TimeSpan
            // values straight to WriteObject at the same positions.
            Start = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
            End = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
        }

        /// <summary>
        /// Builds the binary form in a fresh MemoryStream, writing fields in the order Read
        /// consumes them, and returns the stream's contents as a new byte array.
        /// </summary>
        public byte[] Write()
        {
            var stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, DevName);
            // Cast to int before writing so the value fills the same 32-bit slot Read takes back
            // with ReadInt32.
            BaseParseUtility.WriteObject(stream, (int)WiegandType);
            BaseParseUtility.WriteObject(stream, ServerHost);
            BaseParseUtility.WriteObject(stream, ServerPort);
            BaseParseUtility.WriteObject(stream, PushServerHost);
            BaseParseUtility.WriteObject(stream, PushServerPort);
            BaseParseUtility.WriteObject(stream, PushEnable);
            BaseParseUtility.WriteObject(stream, Interval);
            BaseParseUtility.WriteObject(stream, (int)Language);
            BaseParseUtility.WriteObject(stream, Volume);
            BaseParseUtility.WriteObject(stream, AntiPass);
            BaseParseUtility.WriteObject(stream, OpenDoorDelay);
            BaseParseUtility.WriteObject(stream, TamperAlarm);
            BaseParseUtility.WriteObject(stream, AlarmDelay);
            BaseParseUtility.WriteObject(stream, ReverifyTime);
            BaseParseUtility.WriteObject(stream, ScreensaversTime);
            BaseParseUtility.WriteObject(stream, SleepTime);
            BaseParseUtility.WriteObject(stream, (int)VerifyMode);
            BaseParseUtility.WriteObject(stream, Living);
            BaseParseUtility.WriteObject(stream, OldPwd);
            BaseParseUtility.WriteObject(stream, NewPwd);
            BaseParseUtility.WriteObject(stream, Mode);
            BaseParseUtility.WriteObject(stream, Start);
            BaseParseUtility.WriteObject(stream, End);
            return stream.ToArray();
        }
    }

    public partial class DevParamsInfoRecordF396
    {
        /// <summary>
        /// Converts DeviceParamsInfo into a record. Numeric text that fails Int32.TryParse is
        /// skipped and leaves that property at 0. The language and verify-mode texts go through
        /// Enum.Parse, which throws when the text names no member. A null paramsInfo, language,
        /// adminPwd or brightLed also throws.
        /// </summary>
        public static DevParamsInfoRecordF396 Create(DeviceParamsInfo paramsInfo)
        {
            var record = new DevParamsInfoRecordF396();
            record.DevName = paramsInfo.devName;
            // Only the exact text "26" selects WG26; every other text, including null, empty or
            // "34", gives WG34. Example: "26" gives WG26, "37" gives WG34.
            record.WiegandType = paramsInfo.wiegandType == "26" ? WGType.WG26 : WGType.WG34;
            record.ServerHost = paramsInfo.serverHost;
            int tryResult;
            // tryResult is shared by every numeric field, but it is used only when TryParse
            // returns true, so an earlier field's value never carries over. Example: serverPort
            // "8080" gives 8080, while "80a" or null leaves ServerPort at 0.
            if (Int32.TryParse(paramsInfo.serverPort, out tryResult))
                record.ServerPort = tryResult;
            record.PushServerHost = paramsInfo.pushServerHost;
            if (Int32.TryParse(paramsInfo.pushServerPort, out tryResult))
                record.PushServerPort = tryResult;
            // The comparison is exact and case-sensitive: "yes" gives true, while "Yes", "1" or
            // null give false.
            record.PushEnable = paramsInfo.pushEnable == "yes";
            if (Int32.TryParse(paramsInfo.interval, out tryResult))
                record.Interval = tryResult;
            // The text is uppercased with the current culture before Enum.Parse, which matches
            // case-sensitively here, so only members spelled in capitals can be reached.
            record.Language = (LanguageType)Enum.Parse(typeof(LanguageType), paramsInfo.language.ToUpper());
            if (Int32.TryParse(paramsInfo.volume, out tryResult))
                record.Volume = tryResult;
            record.AntiPass = paramsInfo.antiPass == "yes";
            if (Int32.TryParse(paramsInfo.openDoorDelay, out tryResult))
                record.OpenDoorDelay = tryResult;
            record.TamperAlarm = paramsInfo.tamperAlarm == "yes";
            if (Int32.TryParse(paramsInfo.alarmDelay, out tryResult))
                record.AlarmDelay = tryResult;
            if (Int32.TryParse(paramsInfo.reverifyTime, out tryResult))
                record.ReverifyTime = tryResult;
            if (Int32.TryParse(paramsInfo.screensaversTime, out tryResult))
                record.ScreensaversTime = tryResult;
            if (Int32.TryParse(paramsInfo.sleepTime, out tryResult))
                record.SleepTime = tryResult;
            // Unlike language, verifyMode is passed unchanged, so its case must match the member
            // name; Enum.Parse also accepts a numeric string such as "2".
            record.VerifyMode = (VerifyMode396)Enum.Parse(typeof(VerifyMode396), paramsInfo.verifyMode);
            record.Living = paramsInfo.living == "yes";
            record.OldPwd = paramsInfo.adminPwd.oldPwd;
            record.NewPwd = paramsInfo.adminPwd.newPwd;

            // Only the four lowercase words are recognised; any other text, such as "ON", or null
            // matches no case and leaves Mode at its default value.
            switch (paramsInfo.brightLed.mode)
            {
                case "on":
                    record.Mode = BrightLedType.ON;
                    break;
                case "off":
                    record.Mode = BrightLedType.Off;
                    break;
                case "auto":
                    record.Mode = BrightLedType.Auto;
                    break;
                case "timing":
                    record.Mode = BrightLedType.Timing;
                    break;
            }

            // Blank or whitespace start and end texts are skipped, leaving Start or End at
            // TimeSpan.Zero; non-blank text that fits neither form in ParseLedTime throws out of
            // Create.
            if (!string.IsNullOrWhiteSpace(paramsInfo.brightLed.start))
                record.Start = ParseLedTime(paramsInfo.brightLed.start);
            if (!string.IsNullOrWhiteSpace(paramsInfo.brightLed.end))
                record.End = ParseLedTime(paramsInfo.brightLed.end);
            return record;
        }

        /// <summary>
        /// Tries the four-digit form first and falls back to TimeSpan.Parse, so both "0705" and
        /// "07:05" yield 7 hours 5 minutes.
        /// </summary>
        private static TimeSpan ParseLedTime(string text)
        {
            TimeSpan result;
            // The exact format takes two hour digits (00–23) and two minute digits (00–59) with
            // nothing else around them; trimming first lets " 0705 " match.
            if (TimeSpan.TryParseExact(text.Trim(), @"hhmm", CultureInfo.InvariantCulture, out result))
                return result;
            // Reached only when the four-digit form fails; TimeSpan.Parse throws FormatException
            // or OverflowException for text it cannot read.
            return TimeSpan.Parse(text);
        }

        /// <summary>
        /// Converts a record back to DeviceParamsInfo, writing numbers as decimal text and booleans
        /// as "yes"/"no". The nested adminPwd and brightLed objects are written into, not created,
        /// so a new DeviceParamsInfo must already hold them or these assignments throw.
        /// </summary>
        public static DeviceParamsInfo Create(DevParamsInfoRecordF396 record)
        {
            var paramsInfo = new DeviceParamsInfo();
            paramsInfo.devName = record.DevName;
            // Any WiegandType other than WG26 is written as "34", mirroring the other Create.
            paramsInfo.wiegandType = record.WiegandType == WGType.WG26 
                ? @"26" : @"34";
            paramsInfo.serverHost = record.ServerHost;
            // int.ToString gives plain decimal digits, which Int32.TryParse in the other Create
            // reads back: 8080 becomes "8080" and then 8080 again.
            paramsInfo.serverPort = record.ServerPort.ToString();
            paramsInfo.pushServerHost = record.PushServerHost;
            paramsInfo.pushServerPort = record.PushServerPort.ToString();
            paramsInfo.pushEnable = record.PushEnable
                ? @"yes" : @"no";
            paramsInfo.interval = record.Interval.ToString();
            // Writes the member name, or the number when the value has no named member. The other
            // Create uppercases this text before parsing, so reading it back succeeds only for
            // members whose names are all capitals.
            paramsInfo.language = record.Language.ToString();
            paramsInfo.volume = record.Volume.ToString();
            paramsInfo.antiPass = record.AntiPass ? @"yes" : @"no";
            paramsInfo.openDoorDelay = record.OpenDoorDelay.ToString();
            paramsInfo.tamperAlarm = record.TamperAlarm ? @"yes" : @"no";
            paramsInfo.alarmDelay = record.AlarmDelay.ToString();
            paramsInfo.reverifyTime = record.ReverifyTime.ToString();
            paramsInfo.screensaversTime = record.ScreensaversTime.ToString();
            paramsInfo.sleepTime = record.SleepTime.ToString();
            paramsInfo.verifyMode = record.VerifyMode.ToString();
            paramsInfo.living = record.Living ? @"yes" : @"no";
            paramsInfo.adminPwd.oldPwd = record.OldPwd;
            paramsInfo.adminPwd.newPwd = record.NewPwd;
            // Times are sent as four digits, hours then minutes, each padded to two places: 7:05
            // becomes "0705". Seconds are dropped; the other Create reads this four-digit form
            // back as hours and minutes.
            paramsInfo.brightLed.start = string.Format(@"{0}{1}", record.Start.Hours.ToString().PadLeft(2, '0'),record.Start.Minutes.ToString().PadLeft(2,'0'));
            paramsInfo.brightLed.end = string.Format(@"{0}{1}", record.End.Hours.ToString().PadLeft(2, '0'), record.End.Minutes.ToString().PadLeft(2, '0'));

            // Maps Mode back to the same four lowercase words Create accepts; a value outside
            // those members leaves brightLed.mode as DeviceParamsInfo's constructor set it.
            switch (record.Mode)
            {
                case BrightLedType.ON:
                    paramsInfo.brightLed.mode = @"on";
                    break;
                case BrightLedType.Off:
                    paramsInfo.brightLed.mode = @"off";
                    break;
                case BrightLedType.Auto:
                    paramsInfo.brightLed.mode = @"auto";
                    break;
                case BrightLedType.Timing:
                    paramsInfo.brightLed.mode = @"timing";
                    break;
            }

            return paramsInfo;
        }
    }
}
