/*
 * Wraps a card-swipe record for display. It adds change-notifying properties to SwingCardInfo and
 * works out a status brush, status text and two extra brushes from State, MonitorType, the door
 * type in DoorGuid and, when there is no door, the device type in DeviceGuid. Static builders turn
 * raw data from several controller families (S7 and DK402 comm info, F390 card records, F398 face
 * records, F396 log records) into SwingCardInfo, finding people and cards through the personnel
 * and card helpers. The two CreateRecord overloads turn a SwingCardInfo or a database row into a
 * SwingCardRecord, look up the device node and decode the capture photo. Reading Brush has side
 * effects: it writes MonitorType, StateDes, Brush2 and Brush3. Setting State raises a change for
 * Brush, so bound views compute all of these again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Media;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 刷卡信息
    /// </summary>
    public  class SwingCardRecord : SwingCardInfo
    {
        /// <summary>
        /// 记录对应的设备
        /// </summary>
        public Device MJDevice { get; set; }
        /// <summary>
        /// Raw status code. Its meaning depends on the door type and MonitorType, and each branch
        /// of the Brush getter casts it to a different enum.
        /// </summary>
        private int m_State;
        /// <summary>
        /// 状态
        /// </summary>
        public int State
        {
            get
            {
                return m_State;
            }
            set
            {
                m_State = value;
                // Brush has no backing field and is computed from State. Raising its change makes
                // a bound view read it again, which also refreshes StateDes, Brush2 and Brush3 as
                // side effects of that getter.
                this.OnPropertyChanged("State");
                this.OnPropertyChanged("Brush");
            }
        }
        /// <summary>
        /// Neither CreateRecord overload sets this. Only the Brush getter writes it, so it stays
        /// null until Brush is first read.
        /// </summary>
        private string m_StateDes;
        /// <summary>
        /// 状态描述
        /// </summary>
        public string StateDes
        {
            get
            {
                return m_StateDes;
            }
            set
            {
                m_StateDes = value;
                // Raised on every Brush read, even when the text has not changed. StateDes raises
                // no Brush change, so reading Brush does not start a notification loop.
                this.OnPropertyChanged("StateDes");
            }
        }
        /// <summary>
        /// Stays "-" unless CreateRecord(DataRow) finds at least two segments in PerLocation. The
        /// SwingCardInfo overload never sets it.
        /// </summary>
        private string m_Department = "-";
        /// <summary>
        /// 部门
        /// </summary>
        public string Department
        {
            get
            {
                return m_Department;
            }
            set
            {
                m_Department = value;
                this.OnPropertyChanged("Department");
            }
        }
        /// <summary>
        /// Held as the enum here. SwingCardInfo carries it as an int, which the SwingCardInfo
        /// overload of CreateRecord casts back.
        /// </summary>
        private AccessSignType m_AccessSign;
        /// <summary>
        /// 通道标识
        /// </summary>
        public AccessSignType AccessSign
        {
            get
            {
                return m_AccessSign;
            }
            set
            {
                m_AccessSign = value;
                this.OnPropertyChanged("AccessSign");
                // AccessSignTypeDes and AccessSignTypeBrush have no fields of their own and are
                // derived from AccessSign on each read, so their changes must be raised here or
                // bound views would keep the old text and colour.
                this.OnPropertyChanged("AccessSignTypeDes");
                this.OnPropertyChanged("AccessSignTypeBrush");
            }
        }
        /// <summary>
        /// 通道标识类型描述
        /// </summary>
        public string AccessSignTypeDes
        {
            get 
            {
                // Looked up on each read rather than cached.
                return LanguageManager.GetString(AccessSign);
            }
        }
        /// <summary>
        /// 通道标识类型Brush 通道标识是1时候渲染绿色，其他则为橘色
        /// </summary>
        public Brush AccessSignTypeBrush
        {
            get
            {
               
                // Only IN gives lime. Every other value, including ints with no enum member, falls
                // to orange.
                switch (AccessSign)
                {                   
                    case AccessSignType.IN:
                        return (Brush)System.Windows.Media.Brushes.Lime;
                    default:
                        return (Brush)System.Windows.Media.Brushes.Orange;
                 }
                
            }
        }
        /// <summary>
        /// Both CreateRecord overloads fill this from CapturePhotoBuffer when the buffer holds more
        /// than one byte. Otherwise it stays null.
        /// </summary>
        private ImageSource m_CapturePhoto;
        /// <summary>
        /// 照片
        /// </summary>
        public ImageSource CapturePhoto
        {
            get
            {
                return m_CapturePhoto;
            }
            set
            {
                m_CapturePhoto = value;
                this.OnPropertyChanged("CapturePhoto");
            }
        }
        /// <summary>
        /// 状态Brush
        /// </summary>
        public SolidColorBrush Brush
        {
            get
            {
                //2600未知,无数据
                string strUnknown = LanguageManager.GetString(CommKey.Comm_Key2600);

                // Each read builds a new brush, defaulting to white. White stays only when
                // DoorGuid is empty and the device is not FC8800 TCP, or the monitor
                // type has no case below.
                SolidColorBrush result = new SolidColorBrush(Colors.White);

                // The getter writes MonitorType. A record with the default monitor type is treated
                // as Device from this read on, which selects the Device cases in the BHCommDoor,
                // F396Door and device-only branches below.
                if (MonitorType == default(DataStructure.MonitorType))
                {
                    MonitorType = DataStructure.MonitorType.Device;
                }

                // Door types this switch does not name leave the brush white and leave StateDes,
                // Brush2 and Brush3 as they were.
                if (DoorGuid != DataStructure.IdentityGUID.Empty)
                {
                    switch (DoorGuid.TypeID)
                    {
                        case DataStructure.ObjectType.DK402Door:
                            #region
                            {

                                // State is cast straight to this enum with no range check. A code
                                // with no member just reaches the default case.
                                switch ((Selnetix.Mellatro.Struct.StateType)State)
                                {
                                    case Selnetix.Mellatro.Struct.StateType.InReportToThePolice:
                                    case Selnetix.Mellatro.Struct.StateType.OutReportToThePolice:
                                        // Both alarm-report states share one yellow. They do not
                                        // touch Brush2.
                                        result.Color = Color.FromRgb(0xfe, 0xee, 0x1c);
                                        break;
                                    case Selnetix.Mellatro.Struct.StateType.InStressManagementCard:
                                    case Selnetix.Mellatro.Struct.StateType.OutStressManagementCard:
                                        result.Color = Color.FromRgb(0xda, 0x4f, 0x49);
                                        // Brush2 gets the same red as the main brush, so a second
                                        // bound element can show the stress-card state too.
                                        Brush2 = new SolidColorBrush(Color.FromRgb(0xda, 0x4f, 0x49));
                                        break;
                                    // Every value not named elsewhere, including unknown ints,
                                    // falls to orange.
                                    default:
                                        result.Color = Colors.Orange;
                                        break;
                                    case Selnetix.Mellatro.Struct.StateType.InUserWriteCardToDoor:
                                    case Selnetix.Mellatro.Struct.StateType.OutUserWriteCardToDoor:
                                    case Selnetix.Mellatro.Struct.StateType.InButtonToDoor:
                                    case Selnetix.Mellatro.Struct.StateType.OutButtonToDoor:
                                        result.Color = Colors.Lime;
                                        break;
                                }

                                // Unlike most other branches, this text comes from
                                // EnumHelper.GetEnumDes and has no Enum.IsDefined guard, so an
                                // undefined code is passed on as is.
                                StateDes = EnumHelper.GetEnumDes((Selnetix.Mellatro.Struct.StateType)State);
                            }
                            #endregion
                            break;
                        case DataStructure.ObjectType.S7Door:
                            #region
                            {
                                // The four door-open states listed first are lime. The four listed
                                // next are red and also set Brush2. Every other value, including
                                // undefined ones, is orange.
                                switch ((Selnetix.S7.Struct.StateType)State)
                                {
                                    case Selnetix.S7.Struct.StateType.InUserWriteCardToDoor:
                                    case Selnetix.S7.Struct.StateType.OutUserWriteCardToDoor:
                                    case Selnetix.S7.Struct.StateType.InButtonToDoor:
                                    case Selnetix.S7.Struct.StateType.OutButtonToDoor:
                                        result.Color = Colors.Lime;
                                        break;
                                    case Selnetix.S7.Struct.StateType.DoorSensorException:
                                    case Selnetix.S7.Struct.StateType.SafeFiveAlarm:
                                    case Selnetix.S7.Struct.StateType.SafeOfTenAlarm:
                                    case Selnetix.S7.Struct.StateType.Reset:
                                        result.Color = Color.FromRgb(0xda, 0x4f, 0x49);
                                        // Brush2 is only ever set to red in this getter and is
                                        // never set back. Once a record has shown a red state,
                                        // Brush2 stays red even if State later changes to a lime
                                        // one.
                                        Brush2 = new SolidColorBrush(Color.FromRgb(0xda, 0x4f, 0x49));
                                        break;
                                    default:
                                        result.Color = Colors.Orange;
                                        break;
                                }
                                // Like the DK402 branch, this uses EnumHelper.GetEnumDes with no
                                // IsDefined check, so undefined codes are not replaced by the
                                // unknown text.
                                StateDes = EnumHelper.GetEnumDes((Selnetix.S7.Struct.StateType)State);
                            }
                            #endregion
                            break;
                        case DataStructure.ObjectType.BHCommDoor:
                            #region
                            {
                                // MonitorType picks both the colour and the enum that describes
                                // State. For example, Alarm with any State is red with text from
                                // RecordAlarmFormatType, while DoorSensor is yellow-green with
                                // text from RecordDoorSensorType. A MonitorType with no case here
                                // leaves the brush white and StateDes unchanged.
                                switch (MonitorType)
                                {
                                    /// 门禁记录
                                    case DataStructure.MonitorType.Device:
                                        #region

                                        // The red default also covers undefined codes. Only the
                                        // states listed above are lime or orange.
                                        switch ((ReadCardRecordState)State)
                                        {
                                            // 卡未在有效期
                                            case ReadCardRecordState.ValidityExpire:
                                            // 开门成功
                                            case ReadCardRecordState.ValidOpenDoor:

                                                // ValidityExpire and ValidOpenDoor share lime in
                                                // this branch.
                                                result.Color = Colors.Lime;
                                                break;

                                            // 卡未在有效的开门时段
                                            case ReadCardRecordState.DoorTimeIntervalExpire:
                                                result.Color = Colors.Orange;
                                                break;

                                            default:
                                                // Every other code, defined or not, is red and also
                                                // turns Brush2 red. That includes InvalidCard,
                                                // BlackListCard and PwdError, which the device-only
                                                // branch below shows as orange.
                                                result.Color = Color.FromRgb(0xda, 0x4f, 0x49);
                                                Brush2 = new SolidColorBrush(Color.FromRgb(0xda, 0x4f, 0x49));

                                                break;
                                        }

                                        // Enum.IsDefined on an int checks for an exact member
                                        // value. Codes without a member get the shared unknown
                                        // text instead of being handed to LanguageManager.
                                        if (Enum.IsDefined(typeof(ReadCardRecordState), State))
                                        {
                                            StateDes = LanguageManager.GetString((ReadCardRecordState)State);
                                        }
                                        else
                                        {
                                            StateDes = strUnknown;
                                        }

                                        #endregion

                                        break;

                                    /// 报警记录
                                    case DataStructure.MonitorType.Alarm:

                                        #region

                                        // Alarm records are red whatever State is. State only
                                        // picks the text.
                                        result.Color = Color.FromRgb(0xda, 0x4f, 0x49);
                                        Brush2 = new SolidColorBrush(Color.FromRgb(0xda, 0x4f, 0x49));


                                        if (Enum.IsDefined(typeof(FC8800.Struct.RecordAlarmFormatType), State))
                                        {
                                            StateDes = LanguageManager.GetString((FC8800.Struct.RecordAlarmFormatType)State);
                                        }
                                        else
                                        {
                                            StateDes = strUnknown;
                                        }
                                        break;
                                    #endregion
                                    /// 软件操作记录
                                    case DataStructure.MonitorType.Software:

                                        #region

                                        // Software operation records are lime green whatever State
                                        // is. Only the text depends on State.
                                        result.Color = Colors.LimeGreen;

                                        if (Enum.IsDefined(typeof(FC8800.Struct.SoftwareOperatorRecordType), State))
                                        {
                                            StateDes = LanguageManager.GetString((FC8800.Struct.SoftwareOperatorRecordType)State);
                                        }
                                        else
                                        {
                                            StateDes = strUnknown;
                                        }


                                        break;
                                    #endregion
                                    case DataStructure.MonitorType.System:
                                        #region
                                        // System records are dark orange for every State. The text
                                        // comes from RecordSystemFormatType.
                                        result.Color = Colors.DarkOrange;

                                        if (Enum.IsDefined(typeof(FC8800.Struct.RecordSystemFormatType), State))
                                        {
                                            StateDes = LanguageManager.GetString((FC8800.Struct.RecordSystemFormatType)State);
                                        }
                                        else
                                        {
                                            StateDes = strUnknown;
                                        }

                                        break;
                                    #endregion
                                    /// 门磁变化记录
                                    case DataStructure.MonitorType.DoorSensor:

                                        #region

                                        // Door sensor records are always yellow-green. The text
                                        // comes from RecordDoorSensorType when State is defined
                                        // there.
                                        result.Color = Colors.YellowGreen;

                                        if (Enum.IsDefined(typeof(FC8800.Struct.RecordDoorSensorType), State))
                                        {
                                            StateDes = LanguageManager.GetString((FC8800.Struct.RecordDoorSensorType)State);
                                        }
                                        else
                                        {
                                            StateDes = strUnknown;
                                        }
                                        break;
                                    #endregion
                                    /// 出门开关记录
                                    case DataStructure.MonitorType.OutDoorSwitch:

                                        #region
                                        // Exit-switch records are always sky blue. The text comes
                                        // from RecordGoOutDoorSwitchType when State is defined
                                        // there.
                                        result.Color = Colors.SkyBlue;

                                        if (Enum.IsDefined(typeof(FC8800.Struct.RecordGoOutDoorSwitchType), State))
                                        {
                                            StateDes = LanguageManager.GetString((FC8800.Struct.RecordGoOutDoorSwitchType)State);
                                        }
                                        else
                                        {
                                            StateDes = strUnknown;
                                        }
                                        break;
                                        #endregion
                                }

                            }
                            #endregion
                            break;
                        case DataStructure.ObjectType.F390CommDoor:
                            #region
                            {
                                // The nine codes listed first are lime. LOG_PROG_OPEN and
                                // LOG_PROG_CLOSE are blue. Every other value is orange.
                                switch ((F370_390.SDK.VerifyMode)State)
                                {

                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_FACEVERIFY:
                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_FPVERIFY:
                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_CARDVERIFY:
                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_PASSVERIFY:
                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_OPEN_HAND:
                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_CLOSE_DOOR:
                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_OPEN_IREGAL:

                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_OPEN_COVER:
                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_OPEN_DOOR:

                                        result.Color = Colors.Lime;
                                        break;

                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_PROG_OPEN:
                                    case Selnetix.F370_390.SDK.VerifyMode.LOG_PROG_CLOSE:
                                        result.Color = Colors.Blue;
                                        break;
                                    default:
                                        result.Color = Colors.Orange;
                                        break;
                                }
                                // Colour and text are chosen separately. An undefined code is
                                // orange from the switch above and gets the unknown text here.
                                if (Enum.IsDefined(typeof(Selnetix.F370_390.SDK.VerifyMode), State))
                                {
                                    StateDes = LanguageManager.GetString((Selnetix.F370_390.SDK.VerifyMode)State);
                                }
                                else
                                {
                                    StateDes = strUnknown;
                                }
                            }
                            #endregion
                            break;

                        case DataStructure.ObjectType.F398CommDoor:
                            #region
                            {
                                result.Color = Colors.Lime;
                                // U20C records are always lime. An undefined State is shown as the
                                // "unknown" text.
                                if (Enum.IsDefined(typeof(Selnetix.F398.Struct.OpenDoorValid), State))
                                {
                                    StateDes = LanguageManager.GetString((Selnetix.F398.Struct.OpenDoorValid)State);
                                }
                                else
                                {
                                    StateDes = strUnknown;
                                }

                            }
                            #endregion
                            break;
                        // Unlike the other door branches, this one has no inner braces, and its
                        // temperature check below runs after the monitor-type switch whatever case
                        // matched.
                        case DataStructure.ObjectType.F396Door:
                            #region
                            // All three handled monitor types describe State with VerifyMode396,
                            // so for F396 the monitor type changes only the colour.
                            // CreateSwingCardRecordToF396 produces only Device or Software. Any
                            // other monitor type leaves the brush white, but the temperature check
                            // still runs.
                            switch (MonitorType)
                            {
                                /// 门禁记录
                                case DataStructure.MonitorType.Device:
                                    result.Color = Colors.Lime;
                                    if (Enum.IsDefined(typeof(Selnetix.F396.Struct.VerifyMode396), State))
                                    {
                                        StateDes = LanguageManager.GetString((Selnetix.F396.Struct.VerifyMode396)State);
                                    }
                                    else
                                    {
                                        StateDes = strUnknown;
                                    }
                                    break;
                                /// 软件操作记录
                                case DataStructure.MonitorType.Software:
                                    result.Color = Colors.LimeGreen;
                                    if (Enum.IsDefined(typeof(Selnetix.F396.Struct.VerifyMode396), State))
                                    {
                                        StateDes = LanguageManager.GetString((Selnetix.F396.Struct.VerifyMode396)State);
                                    }
                                    else
                                    {
                                        StateDes = strUnknown;
                                    }
                                    break;
                                /// 报警记录
                                case DataStructure.MonitorType.Alarm:
                                    result.Color = Color.FromRgb(0xda, 0x4f, 0x49);
                                    Brush2 = new SolidColorBrush(Color.FromRgb(0xda, 0x4f, 0x49));
                                    if (Enum.IsDefined(typeof(Selnetix.F396.Struct.VerifyMode396), State))
                                    {
                                        StateDes = LanguageManager.GetString((Selnetix.F396.Struct.VerifyMode396)State);
                                    }
                                    else
                                    {
                                        StateDes = strUnknown;
                                    }
                                    break;
                            }
                           // Runs for every F396 door record. Example: 37.5 makes Brush2 and
                           // Brush3 red. 36.8 makes Brush3 lime and leaves Brush2 as it was set
                           // above or by an earlier read.
                           if (Temperature >= 37.3)
                            {
                                Brush2 = new SolidColorBrush(Color.FromRgb(0xda, 0x4f, 0x49));
                                Brush3 = new SolidColorBrush(Color.FromRgb(0xda, 0x4f, 0x49));
                            }
                            else
                            {
                                Brush3 = System.Windows.Media.Brushes.Lime;
                            }
                            break;
                            #endregion
                    }
                }
                else
                {
                    // A record with no door is coloured only when its device is FC8800 TCP,
                    // or a subtype of it. This block mirrors the FC8800 door branch.
                    if(BaseObject.IsSubclassOf(DeviceGuid.TypeID, DataStructure.ObjectType.BHCommDevice))
                    {
                        #region
                        // Handles the same six monitor types as the BHCommDoor door branch. Any
                        // other value leaves the brush white.
                        switch (MonitorType)
                        {
                            /// 门禁记录
                            case DataStructure.MonitorType.Device:
                                #region
                                // Uses the same enum as the BHCommDoor Device case, but here
                                // InvalidCard, BlackListCard and PwdError have their own orange
                                // case instead of falling to red.
                                switch ((ReadCardRecordState)State)
                                {
                                    // 卡未在有效期
                                    case ReadCardRecordState.ValidityExpire:
                                    // 开门成功
                                    case ReadCardRecordState.ValidOpenDoor:

                                        result.Color = Colors.Lime;
                                        break;

                                    // 卡未在有效的开门时段
                                    case ReadCardRecordState.DoorTimeIntervalExpire:
                                        result.Color = Colors.Orange;
                                        break;

                                    //未注册的卡号(黑名单)
                                    case ReadCardRecordState.InvalidCard:
                                    //黑名单时间
                                    case ReadCardRecordState.BlackListCard:
                                    //Pin码输入错误
                                    case ReadCardRecordState.PwdError:

                                        result.Color = Colors.Orange;

                                        break;
                                    default:
                                        result.Color = Color.FromRgb(0xda, 0x4f, 0x49);
                                        // Only codes outside the lime and orange cases reach here,
                                        // including undefined ones. They also mark Brush2 red.
                                        Brush2 = new SolidColorBrush(Color.FromRgb(0xda, 0x4f, 0x49));

                                        break;
                                }

                                if (Enum.IsDefined(typeof(ReadCardRecordState), State))
                                {
                                    StateDes = LanguageManager.GetString((ReadCardRecordState)State);
                                }
                                else
                                {
                                    StateDes = strUnknown;
                                }



                                #endregion

                                break;

                            /// 报警记录
                            case DataStructure.MonitorType.Alarm:

                                #region

                                // As in the door branch, alarm records are red for every State.
                                result.Color = Color.FromRgb(0xda, 0x4f, 0x49);
                                Brush2 = new SolidColorBrush(Color.FromRgb(0xda, 0x4f, 0x49));
                                if (Enum.IsDefined(typeof(FC8800.Struct.RecordAlarmFormatType), State))
                                {
                                    StateDes = LanguageManager.GetString((FC8800.Struct.RecordAlarmFormatType)State);
                                }
                                else
                                {
                                    StateDes = strUnknown;
                                }

                                break;
                            #endregion
                            /// 软件操作记录
                            case DataStructure.MonitorType.Software:

                                #region

                                // Software records here are lime green, the same as in the
                                // BHCommDoor door branch.
                                result.Color = Colors.LimeGreen;
                                if (Enum.IsDefined(typeof(FC8800.Struct.SoftwareOperatorRecordType), State))
                                {
                                    StateDes = LanguageManager.GetString((FC8800.Struct.SoftwareOperatorRecordType)State);
                                }
                                else
                                {
                                    StateDes = strUnknown;
                                }


                                break;
                            #endregion
                            case DataStructure.MonitorType.System:
                                #region
                                // Dark orange for every System record. Only the text follows
                                // State.
                                result.Color = Colors.DarkOrange;
                                if (Enum.IsDefined(typeof(FC8800.Struct.RecordSystemFormatType), State))
                                {
                                    StateDes = LanguageManager.GetString((FC8800.Struct.RecordSystemFormatType)State);
                                }
                                else
                                {
                                    StateDes = strUnknown;
                                }
                                break;
                            #endregion
                            /// 门磁变化记录
                            case DataStructure.MonitorType.DoorSensor:

                                #region
                                // Yellow-green for every door sensor record.
                                result.Color = Colors.YellowGreen;
                                if (Enum.IsDefined(typeof(FC8800.Struct.RecordDoorSensorType), State))
                                {
                                    StateDes = LanguageManager.GetString((FC8800.Struct.RecordDoorSensorType)State);
                                }
                                else
                                {
                                    StateDes = strUnknown;
                                }


                                break;
                            #endregion
                            /// 出门开关记录
                            case DataStructure.MonitorType.OutDoorSwitch:

                                #region
                                // Sky blue for every exit-switch record.
                                result.Color = Colors.SkyBlue;
                                if (Enum.IsDefined(typeof(FC8800.Struct.RecordGoOutDoorSwitchType), State))
                                {
                                    StateDes = LanguageManager.GetString((FC8800.Struct.RecordGoOutDoorSwitchType)State);
                                }
                                else
                                {
                                    StateDes = strUnknown;
                                }


                                break;
                                #endregion
                        }

                        #endregion
                    }
                }

                // A new brush is returned on every call, so bindings never share it. Changing its
                // Color later affects only the caller that holds it.
                return result;
            }
        }
        /// <summary>
        /// Starts as the shared white brush. The Brush getter replaces it with a new red brush in
        /// the red cases and in the F396 temperature check.
        /// </summary>
        private  SolidColorBrush m_Brush2 = Brushes.White;
        /// <summary>
        /// 预留的状态Brush到时候绑定额外的自定义图片和在线状态2
        /// </summary>
        public SolidColorBrush Brush2
        {
            get
            {
                return m_Brush2;
            }
            set
            {
                m_Brush2 = value;
                this.OnPropertyChanged("Brush2");
            }
        }
        /// <summary>
        /// Only the F396Door branch of the Brush getter sets this: red at or above 37.3, lime
        /// below. Records for other door types keep white.
        /// </summary>
        private SolidColorBrush m_Brush3 = Brushes.White;
        /// <summary>
        /// 预留的状态Brush到时候绑定额外的自定义图片和在线状态2
        /// </summary>
        public SolidColorBrush Brush3
        {
            get
            {
                return m_Brush3;
            }
            set
            {
                m_Brush3 = value;
                this.OnPropertyChanged("Brush3");
            }
        }

        /// <summary>
        /// 职务
        /// </summary>
        private string m_Job;
        /// <summary>
        /// Filled only by CreateRecord(SwingCardInfo) from the personnel tree. Records built from a
        /// DataRow leave it null.
        /// </summary>
        public string Job
        {
            get
            {
                return m_Job;
            }
            set
            {
                m_Job = value;
                this.OnPropertyChanged("Job");
            }
        }
        /// <summary>
        /// 人员类型
        /// </summary>
        private string m_PersonnelType;
        /// <summary>
        /// Like Job, only the SwingCardInfo overload fills this, and only when a personnel node is
        /// found for PersonnelID.
        /// </summary>
        public string PersonnelType
        {
            get
            {
                return m_PersonnelType;
            }
            set
            {
                m_PersonnelType = value;
                this.OnPropertyChanged("PersonnelType");
            }
        }
        public Int64 HeadSize { get; set; }

        /// <summary>
        /// 实时接收数据创建实例
        /// </summary>
        public static SwingCardRecord CreateRecord(DataRow dataRow)
        {
            // Any exception from the row mapping, the device lookup or the photo decoding is
            // logged and turned into null, so callers must check the result.
            try
            {
                SwingCardRecord swingCardRecord = new SwingCardRecord();

                // Each named column must exist in the row. A missing column makes the DataRow
                // indexer throw, and the catch below turns that into null.
                swingCardRecord.Name = DBHelper.GetData<string>(dataRow["Name"]);
                swingCardRecord.PersonnelID = DBHelper.GetData<int>(dataRow["PersonnelID"]);
                swingCardRecord.PhoneNumber = DBHelper.GetData<string>(dataRow["PhoneNumber"]);
                swingCardRecord.CredentialsNum = DBHelper.GetData<string>(dataRow["CredentialsNum"]);
                swingCardRecord.Sex = DBHelper.GetData<SexType>(dataRow["Sex"]);
                swingCardRecord.NativePlace = DBHelper.GetData<string>(dataRow["NativePlace"]);
                swingCardRecord.Nation = DBHelper.GetData<string>(dataRow["Nation"]);

                swingCardRecord.CardNo = DBHelper.GetData<string>(dataRow["CardNo"]);
                swingCardRecord.CardType = DBHelper.GetData<int>(dataRow["CardType"]);
                // State is set before MonitorType and DoorGuid. Nothing is bound to this new
                // object yet, so the Brush change it raises computes nothing.
                swingCardRecord.State = DBHelper.GetData<int>(dataRow["State"]);

                swingCardRecord.MonitorType = DBHelper.GetData<DataStructure.MonitorType>(dataRow["MonitorType"]);

                swingCardRecord.AccessSign = DBHelper.GetData<AccessSignType>(dataRow["AccessSign"]);

                swingCardRecord.DevLocation = DBHelper.GetData<string>(dataRow["DevLocation"]);
                swingCardRecord.PerLocation = DBHelper.GetData<string>(dataRow["PerLocation"]);

                swingCardRecord.SDID = DBHelper.GetData<int>(dataRow["SDID"]);
                swingCardRecord.CreateDateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                swingCardRecord.ServiceID = DBHelper.GetData<int>(dataRow["ServiceID"]);

                swingCardRecord.CapturePhotoBuffer = DBHelper.GetData<byte[]>(dataRow["CapturePhoto"]);
                swingCardRecord.Temperature = DBHelper.GetData<float>(dataRow["Temperature"]);
                // The type columns are cast to ObjectType without checks. A number with no
                // matching door or device type still builds a GUID, and Brush then leaves it
                // white.
                int deviceID = DBHelper.GetData<int>(dataRow["DeviceID"]);
                int deviceType= DBHelper.GetData<int>(dataRow["DeviceTypeID"]);
                // Each identity combines the stored type, ID and ServiceID. DoorGuid picks the
                // door branch of Brush, and DeviceGuid picks the device-only branch.
                swingCardRecord.DeviceGuid = new IdentityGUID((DataStructure.ObjectType)deviceType, deviceID, swingCardRecord.ServiceID);
                int doorID = DBHelper.GetData<int>(dataRow["DoorID"]);
                int doorType = DBHelper.GetData<int>(dataRow["DoorTypeID"]);
                swingCardRecord.DoorGuid = new IdentityGUID((DataStructure.ObjectType)doorType, doorID, swingCardRecord.ServiceID);
                //获取对应的设备
                if (swingCardRecord.DeviceGuid != DataStructure.IdentityGUID.Empty)
                {
                    // MJDevice stays null when the device is not in the current device tree or
                    // when its node holds some other object type.
                    BaseViewNode node = DeviceTreeHelper.Single.GetNode(swingCardRecord.DeviceGuid);
                    if (node != null)
                    {
                        swingCardRecord.MJDevice = node.ObjectInfo as Device;
                    }
                }
                if (!string.IsNullOrEmpty(swingCardRecord.PerLocation))
                {
                    // Example: "Head/Sales/Team1" splits into three parts, and Department becomes
                    // "Sales". Empty parts from leading, trailing or doubled slashes are dropped
                    // first, so "/Sales//" gives one part and Department stays "-".
                    string[] locations = swingCardRecord.PerLocation.Split(new string[] { @"/" }, StringSplitOptions.RemoveEmptyEntries);
                    if (locations.Length > 1)
                    {
                        swingCardRecord.Department = locations[locations.Length - 2];
                    }
                }


                // A buffer of zero or one byte counts as no photo, and CapturePhoto stays null.
                if (swingCardRecord.CapturePhotoBuffer != null && swingCardRecord.CapturePhotoBuffer.Length > 1)
                {
                    // The stream must stay open while the Bitmap exists, because GDI+ may read
                    // from it during the Bitmap's lifetime. The nested usings dispose the Bitmap
                    // first, then the stream.
                    using (var ms = new MemoryStream(swingCardRecord.CapturePhotoBuffer))
                    {
                        using (System.Drawing.Bitmap tempBitmap = new System.Drawing.Bitmap(ms))
                        {
                            
                            // Passes 300 by 300 to ImageHelper.GetImageSourceCompress. Only the
                            // returned ImageSource is kept. The Bitmap is disposed right after.
                            swingCardRecord.CapturePhoto = ImageHelper.GetImageSourceCompress(tempBitmap, 300,300);
                        }
                    }
                }

                return swingCardRecord;

            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("通过行记录创建刷卡记录异常 原因：{0}", ex.Message),LogLevel.Error);
                return null;
            }
        }
        /// <summary>
        /// 创建数据实体
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static SwingCardRecord CreateRecord(SwingCardInfo info)
        {
            // Unlike the DataRow overload, this one has no catch, so a bad photo buffer throws to
            // the caller. It leaves Department at "-" but fills Job and PersonnelType.
            SwingCardRecord record = new SwingCardRecord();

            record.Name = info.Name;
            record.PersonnelID = info.PersonnelID;
            record.PhoneNumber = info.PhoneNumber;
            record.CredentialsNum = info.CredentialsNum;
            record.Sex = info.Sex;
            record.NativePlace = info.NativePlace;
            record.Nation = info.Nation;

            record.CardNo = info.CardNo;
            record.CardType = info.CardType;
            record.State = info.State;

            record.MonitorType = info.MonitorType;
            // SwingCardInfo holds AccessSign as an int and it is cast here. A value outside the
            // enum is still stored and shows the orange AccessSignTypeBrush.
            record.AccessSign = (Selnetix.FC8800.Struct.AccessSignType)info.AccessSign;
            record.DevLocation = info.DevLocation;
            record.PerLocation = info.PerLocation;

            record.SDID = info.SDID;
            record.CreateDateTime = info.CreateDateTime;
            record.ServiceID = info.ServiceID;
            record.DeviceGuid = info.DeviceGuid;
            record.DoorGuid = info.DoorGuid;
            // CapturePhotoBuffer is not copied onto the record. Only the decoded CapturePhoto
            // below is kept.
            record.Temperature = info.Temperature;
            //获取对应的设备
            if (record.DeviceGuid != DataStructure.IdentityGUID.Empty)
            {
                BaseViewNode node = DeviceTreeHelper.Single.GetNode(record.DeviceGuid);
                if (node != null)
                {
                    record.MJDevice = node.ObjectInfo as Device;
                }
            }
            // Looked up by PersonnelID. An ID with no node leaves Job and PersonnelType null.
            BaseViewNode person = PersonnelTreeHelper.Single.GetNode(info.PersonnelID);
            if (person != null)
            {
                Personnel p = person.ObjectInfo as Personnel;
                record.Job = p.Job;
                record.PersonnelType = p.PersonnelType;
            }
            if (info.CapturePhotoBuffer != null && info.CapturePhotoBuffer.Length > 1)
            {
                using (var ms = new MemoryStream(info.CapturePhotoBuffer))
                {
                    using (System.Drawing.Bitmap tempBitmap = new System.Drawing.Bitmap(ms))
                    {
                        record.CapturePhoto = ImageHelper.GetImageSourceCompress(tempBitmap, 300, 300);
                    }
                }
            }
            return record;
        }
        /// <summary>
        /// S7
        /// </summary>
        /// <param name="doorNode"></param>
        /// <param name="baseInfo"></param>
        /// <returns></returns>
        public static SwingCardInfo CreateSwingCardRecordToS7(BaseViewNode doorNode, DevBaseInfo baseInfo)
        {
            // Returns null when either input is missing. Otherwise baseInfo is used as an
            // S7CommInfo.
            if (doorNode == null || baseInfo == null)
            {
                return null;
            }
            S7CommInfo commInfo = baseInfo as S7CommInfo;
            // MonitorType is not set, so it keeps its default, which the Brush getter later turns
            // into Device.
            SwingCardInfo info = new SwingCardInfo();
            info.CardNo = commInfo.CardNo1;
            info.State = commInfo.State;
            info.CreateDateTime = commInfo.StartTime;
            // The device identity is the door node's parent, so the door node must sit directly
            // under its device in the tree.
            info.DeviceGuid = doorNode.Parent.Identity;
            // The person is found through the card number bound to them, not through an ID
            // reported by the controller.
            BaseViewNode node = PersonnelTreeHelper.Single.GetBindingPersonnel(info.CardNo);
            // DoorGuid comes from the Door object's own identity, while the F390, F398 and F396
            // builders use the door node's identity.
            info.DoorGuid = (doorNode.ObjectInfo as Door).Identity;
            info.DevLocation = doorNode.Location;

            if (node != null)
            {
                // The node text is the first choice of name. It is kept when the node has no
                // positive ID or no matching Personnel entry.
                info.Name = node.NodeName;

                // When the bound node has a positive ID, the name is taken from the
                // personnel record rather than the node text.
                if (node.ObjectInfo.ID > 0)
                {
                    Dictionary<int, BaseViewNode> typeDic;
                    if (PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(DataStructure.ObjectType.Personnel, out typeDic))
                    {
                        if (typeDic.ContainsKey(node.ObjectInfo.ID))
                        {
                            Personnel tempPer = typeDic[node.ObjectInfo.ID].ObjectInfo as Personnel;
                            info.Name = tempPer.Name;
                        }
                    }
                }
            }


            return info;
        }

        /// <summary>
        /// 创建F402刷卡记录
        /// </summary>
        /// <param name="doorNode"></param>
        /// <param name="baseInfo"></param>
        /// <returns></returns>
        public static  SwingCardInfo CreateSwingCardRecordToDK(BaseViewNode doorNode, DevBaseInfo baseInfo)
        {
            if(doorNode == null || baseInfo == null)
            {
                return null;
            }
            // Same steps as the S7 builder, but with a DK402CommInfo. SDID is also copied from the
            // controller data.
            DK402CommInfo commInfo = baseInfo as DK402CommInfo;
            SwingCardInfo info = new SwingCardInfo();
            info.SDID = commInfo.SDID;
            info.CardNo = commInfo.CardNo1;
            info.State = commInfo.State;
            info.CreateDateTime = commInfo.StartTime;
            info.DeviceGuid = doorNode.Parent.Identity;
            // As in the S7 builder, the person is resolved through the bound card number.
            BaseViewNode node = PersonnelTreeHelper.Single.GetBindingPersonnel(info.CardNo);
            info.DoorGuid = (doorNode.ObjectInfo as Door).Identity;
            info.DevLocation = doorNode.Location;

            if (node != null)
            {
                info.Name = node.NodeName;

                // A positive ID found in the Personnel map replaces the node text with
                // Personnel.Name, just as in the S7 builder.
                if (node.ObjectInfo.ID > 0)
                {
                    Dictionary<int, BaseViewNode> typeDic;
                    if (PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(DataStructure.ObjectType.Personnel, out typeDic))
                    {
                        if (typeDic.ContainsKey(node.ObjectInfo.ID))
                        {
                            Personnel tempPer = typeDic[node.ObjectInfo.ID].ObjectInfo as Personnel;
                            info.Name = tempPer.Name;
                        }
                    }
                }
            }


            return info;
        }
        /// <summary>
        /// 创建F390刷卡记录
        /// </summary>
        /// <param name="doorNode"></param>
        /// <param name="cardRecord"></param>
        /// <returns></returns>
        public static SwingCardInfo CreateSwingCardRecordToF390(BaseViewNode doorNode, F370_390.SDK.CardRecord cardRecord)
        {
            if (doorNode == null || cardRecord == null)
            {
                return null;
            }
            // Nothing is built until the device tree has been loaded. An empty or missing tree
            // gives null.
            if (DeviceTreeHelper.Single.AllNodeDic != null
                && DeviceTreeHelper.Single.AllNodeDic.Count > 0)
            {
                // The parent node provides DeviceGuid, so the door node must sit under its device.
                BaseViewNode parentNode = doorNode.Parent;

                // The person is looked up by the ID the controller stored for them. If no node
                // matches, no record is built and the call returns null.
                BaseViewNode pNode = PersonnelTreeHelper.Single.GetNodeMachine(cardRecord.PersonnelID);

                if (doorNode != null && pNode != null)
                {
                    // Only the first bound card gives CardNo and CardType. A person with no cards
                    // gets a record with no card number.
                    List<Card> cardList = CardHelper.Single.GetBindingCardInfo(pNode.Identity.ID);
                    SwingCardInfo info = new SwingCardInfo();
                    info.CreateDateTime = cardRecord.CreateTime;
                    info.DeviceGuid = parentNode.Identity;
                    // The verify mode is stored as State, and the F390CommDoor branch of Brush
                    // casts it back to VerifyMode for colour and text.
                    info.State = (int)cardRecord.VerifyMode;
                    info.MonitorType = DataStructure.MonitorType.Device;
                    // Every F390 record is an entry, an access record and has SDID fixed at 1,
                    // whatever the controller reported.
                    info.AccessSign = (int)AccessSignType.IN;
                    info.DoorGuid = doorNode.Identity;
                    info.SDID = 1;
                    if (cardList != null && cardList.Count > 0)
                    {
                        info.CardNo = cardList[0].CardNo;
                        info.CardType = cardList[0].CardType;
                    }
                    Personnel p = pNode.ObjectInfo as Personnel;
                    info.Name = p.Name;
                    info.PersonnelID = p.ID;
                    info.PhoneNumber = p.PhoneNumber;
                    info.CredentialsNum = p.CredentialsNum;
                    info.Sex = p.Sex;
                    // Nation is stored already localized, not as the raw value on Personnel.
                    info.Nation = LanguageManager.GetString(p.Nation);
                    info.PerLocation = pNode.Location;
                    // Keeps the last 190 characters. A 250-character path becomes Substring(60),
                    // which drops the start of the path and keeps its end.
                    if (info.PerLocation.Length > 190)
                    {
                        info.PerLocation = info.PerLocation.Substring(info.PerLocation.Length - 190);
                    }
                    return info;
                }
            }

            return null;
        }

        /// <summary>
        /// 创建F398刷卡记录
        /// </summary>
        /// <param name="doorNode"></param>
        /// <param name="faceRecord"></param>
        /// <returns></returns>
        public static SwingCardInfo CreateSwingCardRecordToF398(BaseViewNode doorNode, F398.Struct.FaceRecord faceRecord)
        {
            if (doorNode == null || faceRecord == null)
            {
                return null;
            }
            if (DeviceTreeHelper.Single.AllNodeDic != null
                && DeviceTreeHelper.Single.AllNodeDic.Count > 0)
            {
                BaseViewNode parentNode = doorNode.Parent;

                // Unlike F390, a face that is not linked to a person still gives a record, named
                // and coded from the face record itself.
                BaseViewNode pNode = PersonnelTreeHelper.Single.GetNodeFaceID(faceRecord.id);




                // Created before the person branch so that both outcomes share the time, device
                // and door fields set below.
                SwingCardInfo info = new SwingCardInfo();
                if (pNode != null)
                {
                    List<Card> cardList = CardHelper.Single.GetBindingCardInfo(pNode.Identity.ID);
                    
                    if (cardList != null && cardList.Count > 0)
                    {
                        info.CardNo = cardList[0].CardNo;
                        info.CardType = cardList[0].CardType;
                    }
                    Personnel p = pNode.ObjectInfo as Personnel;
                    info.Name = p.Name;
                    info.PersonnelID = p.ID;
                    info.PhoneNumber = p.PhoneNumber;
                    info.CredentialsNum = p.CredentialsNum;
                    info.Sex = p.Sex;
                    info.Nation = LanguageManager.GetString(p.Nation);
                    info.PerLocation = pNode.Location;
                }
                else
                {
                    info.Name = faceRecord.name;
                    info.CredentialsNum = faceRecord.code;
                }
                if (doorNode != null)
                {
                    // ts is converted through its string form by
                    // FormatConvertHelper.ConvertDateTime.
                    info.CreateDateTime = FormatConvertHelper.ConvertDateTime(faceRecord.ts.ToString());
                    info.DeviceGuid = parentNode.Identity;

                    // State and AccessSign come from the parent device's OpenDoorValid and
                    // AccessSignType settings, not from the face record. All records from one
                    // device share them until those settings change.
                    info.State = (int)(parentNode.ObjectInfo as F398CommDevice).OpenDoorValid;
                    info.MonitorType = DataStructure.MonitorType.Device;
                    info.AccessSign = (int)(parentNode.ObjectInfo as F398CommDevice).AccessSignType;
                    info.DoorGuid = doorNode.Identity;
                    info.SDID = 1;
                    if (info.PerLocation.Length > 190)
                    {
                        info.PerLocation = info.PerLocation.Substring(info.PerLocation.Length - 190);
                    }
                    return info;
                }
            }

            return null;
        }


        /// <summary>
        /// 创建F396刷卡记录
        /// </summary>
        /// <param name="doorNode"></param>
        /// <param name="m_LogDataInfoRecord"></param>
        /// <returns></returns>
        public static SwingCardInfo CreateSwingCardRecordToF396(BaseViewNode doorNode, F396.Struct.LogDataInfoRecord m_LogDataInfoRecord)
        {
            if (doorNode == null || m_LogDataInfoRecord == null)
            {
                return null;
            }
            int userId;
            // A UserId that is not an int ends the call with null before any lookup.
            if (int.TryParse(m_LogDataInfoRecord.UserId, out userId) == false)
            {
                return null;
            }
            SwingCardInfo info = new SwingCardInfo();

            // The door object supplies DoorGuid in both branches below.
            BaseObject door = doorNode.ObjectInfo;

            BaseViewNode node = PersonnelTreeHelper.Single.GetNodeMachine(userId);
            // A photo in the log is decoded as Base64 whatever the person lookup finds. Invalid
            // Base64 makes Convert.FromBase64String throw FormatException to the caller.
            if (!string.IsNullOrWhiteSpace(m_LogDataInfoRecord.LogPhoto))
            {
                info.CapturePhotoBuffer = Convert.FromBase64String(m_LogDataInfoRecord.LogPhoto);
            }
            if (node != null)
            {
                // As in the other builders, only the first bound card is used.
                List<Card> cardList = CardHelper.Single.GetBindingCardInfo(node.Identity.ID);

                // Time must be exactly 14 digits in yyyyMMddHHmmss order, or ParseExact throws to
                // the caller.
                info.CreateDateTime = DateTime.ParseExact(m_LogDataInfoRecord.Time, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture); ;
                info.DeviceGuid = doorNode.Parent.Identity;
                // Only the exact string "IN" gives 1. Any other value, including null or lower
                // case, gives 2.
                info.AccessSign = (m_LogDataInfoRecord.InOut == "IN") ? 1 : 2;
                info.DeviceGuid = doorNode.Parent.Identity;
                info.DoorGuid = door.Identity;
                // remote_open makes a Software record with State 99. Every other DoorMode makes a
                // Device record with State 2. In the F396Door branch of Brush these become
                // LimeGreen and lime, with text from VerifyMode396 if it defines that value.
                if (m_LogDataInfoRecord.DoorMode == "remote_open")
                {
                    info.State = 99;
                    info.MonitorType = DataStructure.MonitorType.Software;
                }
                else
                {
                    info.State = 2;
                    info.MonitorType = DataStructure.MonitorType.Device;
                }
                // Temperature feeds the 37.3 check in the F396Door branch of Brush, which sets
                // Brush2 and Brush3.
                info.Temperature = m_LogDataInfoRecord.Temperature;
                info.SDID = 1;
                if (cardList != null && cardList.Count > 0)
                {
                    info.CardNo = cardList[0].CardNo;
                    info.CardType = cardList[0].CardType;
                }
                Personnel p = node.ObjectInfo as Personnel;
                info.Name = p.Name;
                info.PersonnelID = p.ID;
                info.PhoneNumber = p.PhoneNumber;
                info.CredentialsNum = p.CredentialsNum;
                info.Sex = p.Sex;
                info.Nation = LanguageManager.GetString(p.Nation);
                info.PerLocation = node.Location;
                // Trimmed to its last 190 characters, as in the F390 builder.
                if (info.PerLocation.Length > 190)
                {
                    info.PerLocation = info.PerLocation.Substring(info.PerLocation.Length - 190);
                }
            }
            else
            {
                // A user unknown to the personnel tree still gets a record with the same time,
                // door, mode and temperature handling, but no card or personal data.
                info.CreateDateTime = DateTime.ParseExact(m_LogDataInfoRecord.Time, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
                info.DeviceGuid = doorNode.Parent.Identity;
                if (m_LogDataInfoRecord.DoorMode == "remote_open")
                {
                    info.State = 99;
                    info.MonitorType = DataStructure.MonitorType.Software;
                }
                else
                {
                    info.State = 2;
                    info.MonitorType = DataStructure.MonitorType.Device;
                }
                info.AccessSign = (m_LogDataInfoRecord.InOut == "IN") ? 1 : 2;

                info.DoorGuid = door.Identity;
                info.Temperature = m_LogDataInfoRecord.Temperature;
                info.SDID = 1;
                // Placeholder name and PersonnelID 0. CreateRecord(SwingCardInfo) then finds no
                // personnel node unless one exists with ID 0.
                info.Name = "-";
                info.PersonnelID = 0;
                info.CredentialsNum = "";
                // Both halves are the same localized text. If this record later passes through
                // CreateRecord(DataRow), the two segments give Department that text.
                info.PerLocation = string.Format("{0}/{0}", LanguageManager.GetString(CommKey.Comm_Key2810));
            }
            return info;
        }

    }
}
