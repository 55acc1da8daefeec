/*
 * Holds the settings of one door as a WPF-bindable object: open time, relay output, lock, open
 * mode, three on/off flags and three schedules of time intervals. Each setter raises
 * PropertyChanged, also for the derived Des text and Brush color properties computed from it.
 * Write serializes the settings into a byte array through BaseParseUtility in a fixed field order,
 * and Read parses them back in that same order from a shared offset. The last three fields are
 * optional on read, so buffers that end after the timing-locked schedule still load. IsChecked
 * lives only in memory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Media;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.Language;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class CU5816ADoor : BaseNotifyPropertyChanged, IStructSerializable
    {
        private int m_Index;
        private string m_Name;
        private double m_OpenDoorTime;
        private RelayOutputType m_RelayOutputType;
        private bool m_UseLock;
        /// <summary>
        /// Starts as Normal, so OpenDoorModeBrush shows white for a new door.
        /// </summary>
        private OpenDoorMode m_OpenDoorMode = OpenDoorMode.Normal;
        private ObservableCollection<BLTimeIntervalInfo> m_DoorWorkModeTimeList;
        private bool m_UseOutputDoorSwitch;
        private ObservableCollection<BLTimeIntervalInfo> m_OutputDoorSwitchTimeList;
        private bool m_UseTimingLockedDoor;
        private ObservableCollection<BLTimeIntervalInfo> m_TimingLockedDoorTimeList;
        private bool m_IsChecked;
        /// <summary>
        /// Starts as Mode3; Read overwrites it only when bytes remain after UseNormallyOpen, so a
        /// door loaded from a shorter buffer keeps its prior value.
        /// </summary>
        private NormallyOpenMode m_NormallyOpenMode = NormallyOpenMode.Mode3;
        private bool m_UseNormallyOpen;
        private bool m_UseDoorWorkMode;

        /// <summary>
        /// Creates all three schedule collections up front, since Write calls ToList on them and
        /// that throws on null; the two assignments below go through the setters and so also raise
        /// change notices.
        /// </summary>
        public CU5816ADoor()
        {
            DoorWorkModeTimeList = new ObservableCollection<BLTimeIntervalInfo>();
            TimingLockedDoorTimeList = new ObservableCollection<BLTimeIntervalInfo>();
            OutputDoorSwitchTimeList = new ObservableCollection<BLTimeIntervalInfo>();

            OpenDoorTime = 3;
            UseLock = false;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so lists and defaults exist before Index and
        /// Name are set.
        /// </summary>
        public CU5816ADoor(int index, string name) : this()
        {
            Index = index;
            Name = name;
        }

        public int Index
        {
            get { return m_Index; }
            set
            {
                m_Index = value;
                OnPropertyChanged("Index");
            }
        }

        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        public double OpenDoorTime
        {
            get { return m_OpenDoorTime; }
            set
            {
                m_OpenDoorTime = value;
                OnPropertyChanged("OpenDoorTime");
            }
        }

        /// <summary>
        /// 输出阀值
        /// </summary>
        public RelayOutputType RelayOutputType
        {
            get { return m_RelayOutputType; }
            set
            {
                m_RelayOutputType = value;
                // RelayOutputTypeDes and RelayOutputTypeBrush have no setters of their own, so
                // without these notices bound text and color would stay stale.
                OnPropertyChanged("RelayOutputType");
                OnPropertyChanged("RelayOutputTypeDes");
                OnPropertyChanged("RelayOutputTypeBrush");
            }
        }

        public string RelayOutputTypeDes
        {
            // Text is looked up by the enum value itself, so it follows the current language.
            get { return LanguageManager.GetString(RelayOutputType); }
        }

        public SolidColorBrush RelayOutputTypeBrush
        {
            get
            {
                // Only Output maps to lime; every other value shows red.
                return RelayOutputType == RelayOutputType.Output
                           ? System.Windows.Media.Brushes.Lime
                           : System.Windows.Media.Brushes.Red;
            }
        }

        /// <summary>
        /// 上锁状态,默认打开
        /// </summary>
        public bool UseLock
        {
            get { return m_UseLock; }
            set
            {
                m_UseLock = value;
                OnPropertyChanged("UseLock");
                OnPropertyChanged("UseLockDes");
                OnPropertyChanged("LockBrush");
            }

        }

        public string UseLockDes
        {
            get { return UseLock == false ? LanguageManager.GetString(CommKey.Comm_Key2951) : LanguageManager.GetString(CommKey.Comm_Key2952); }
        }

        public SolidColorBrush LockBrush
        {
            // False gives lime and true red; UseLockDes splits on the same false/true.
            get { return UseLock == false ? Brushes.Lime : Brushes.Red; }
        }


        /// <summary>
        /// 门开启方式
        /// </summary>
        public OpenDoorMode OpenDoorMode
        {
            get { return m_OpenDoorMode; }
            set
            {
                m_OpenDoorMode = value;
                OnPropertyChanged("OpenDoorMode");
                OnPropertyChanged("OpenDoorModeDes");
                OnPropertyChanged("OpenDoorModeBrush");
            }
        }

        public string OpenDoorModeDes
        {
            get { return LanguageManager.GetString(OpenDoorMode); }
        }

        public SolidColorBrush OpenDoorModeBrush
        {
            get
            {
                // Only NormallyOpen gives lime; Normal and any other value give white.
                switch (OpenDoorMode)
                {
                    case OpenDoorMode.Normal:
                        return Brushes.White;
                    case OpenDoorMode.NormallyOpen:
                        return Brushes.Lime;

                    default:
                        return System.Windows.Media.Brushes.White;
                }
            }
        }

        /// <summary>
        /// 门自动操作模式(平时长开 自动长闭)
        /// </summary>
        public ObservableCollection<BLTimeIntervalInfo> DoorWorkModeTimeList
        {
            // Read assigns a new instance here rather than refilling the old one, so anything
            // holding the previous collection must rebind on the change notice.
            get { return m_DoorWorkModeTimeList; }
            set
            {
                m_DoorWorkModeTimeList = value;
                OnPropertyChanged("DoorWorkModeTimeList");
            }
        }

        /// <summary>
        /// 使用(报警)输出门开关
        /// </summary>
        public bool UseOutputDoorSwitch
        {
            get { return m_UseOutputDoorSwitch; }
            set
            {
                m_UseOutputDoorSwitch = value;
                OnPropertyChanged("UseOutputDoorSwitch");
                OnPropertyChanged("UseOutputDoorSwitchDes");
                OnPropertyChanged("OutputDoorSwitchBrush");
            }
        }

        public string UseOutputDoorSwitchDes
        {
            // Uses the same key pair as UseTimingLockedDoorDes, so both flags show identical
            // texts.
            get { return UseOutputDoorSwitch == false ? LanguageManager.GetString(CommKey.Comm_Key2970) : LanguageManager.GetString(CommKey.Comm_Key2969); }

        }

        public SolidColorBrush OutputDoorSwitchBrush
        {
            // As with LockBrush, false is lime and true red.
            get { return UseOutputDoorSwitch == false ? Brushes.Lime : Brushes.Red; }
        }


        /// <summary>
        /// (报警)输出门开关定时
        /// </summary>
        public ObservableCollection<BLTimeIntervalInfo> OutputDoorSwitchTimeList
        {
            get { return m_OutputDoorSwitchTimeList; }
            set
            {
                m_OutputDoorSwitchTimeList = value;
                OnPropertyChanged("OutputDoorSwitchTimeList");
            }
        }

        /// <summary>
        /// 定时关门
        /// </summary>
        public bool UseTimingLockedDoor
        {
            get { return m_UseTimingLockedDoor; }
            set
            {
                m_UseTimingLockedDoor = value;
                OnPropertyChanged("UseTimingLockedDoor");
                OnPropertyChanged("UseTimingLockedDoorDes");
                OnPropertyChanged("TimingLockedDoorBrush");
            }
        }

        public string UseTimingLockedDoorDes
        {
            get { return UseTimingLockedDoor == false ? LanguageManager.GetString(CommKey.Comm_Key2970) : LanguageManager.GetString(CommKey.Comm_Key2969); }

        }

        public SolidColorBrush TimingLockedDoorBrush
        {
            get { return UseTimingLockedDoor == false ? Brushes.Lime : Brushes.Red; }
        }


        /// <summary>
        /// 定时关门设置
        /// </summary>
        public ObservableCollection<BLTimeIntervalInfo> TimingLockedDoorTimeList
        {
            get { return m_TimingLockedDoorTimeList; }
            set
            {
                m_TimingLockedDoorTimeList = value;
                OnPropertyChanged("TimingLockedDoorTimeList");
            }
        }

        /// <summary>
        /// Neither Write nor Read touches this, so a check mark does not survive a round trip.
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public bool UseNormallyOpen
        {
            get { return m_UseNormallyOpen; }
            set
            {
                m_UseNormallyOpen = value;
                OnPropertyChanged("UseNormallyOpen");
            }
        }

        public bool UseDoorWorkMode
        {
            get { return m_UseDoorWorkMode; }
            set
            {
                m_UseDoorWorkMode = value;
                OnPropertyChanged("UseDoorWorkMode");
            }
        }

        public NormallyOpenMode NormallyOpenMode
        {
            get { return m_NormallyOpenMode; }
            set
            {
                m_NormallyOpenMode = value;
                OnPropertyChanged("NormallyOpenMode");
            }
        }

        #region IStructSerializable Members

        /// <summary>
        /// Reads fields in exactly the order Write emits them, each call moving offSet past what it
        /// consumed; changing type or order on one side without the other misreads every later
        /// field.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Index = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            OpenDoorTime = BaseParseUtility.ReadDouble(buffer, ref offSet);
            // Enums travel as Int32 and are cast back without range checks, so an unknown number
            // becomes an undefined enum value.
            RelayOutputType = (RelayOutputType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            UseLock = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            OpenDoorMode = (OpenDoorMode)BaseParseUtility.ReadInt32(buffer, ref offSet);


            // Each schedule is read as a List, then wrapped in a new ObservableCollection, which
            // fires one notice for the whole list.
            var ddd =
                BaseParseUtility.ReadClassList<System.Collections.Generic.List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(
                    buffer, ref offSet);

            DoorWorkModeTimeList = new ObservableCollection<BLTimeIntervalInfo>(ddd);

            // Each flag precedes its own schedule, matching Write.
            UseOutputDoorSwitch = BaseParseUtility.ReadBoolean(buffer, ref offSet);

            var alarmOutputDoorSwitchTimeList =
                BaseParseUtility.ReadClassList<System.Collections.Generic.List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(
                    buffer, ref offSet);

            OutputDoorSwitchTimeList = new ObservableCollection<BLTimeIntervalInfo>(alarmOutputDoorSwitchTimeList);

            UseTimingLockedDoor = BaseParseUtility.ReadBoolean(buffer, ref offSet);

            var lockedDoorTimeList =
                BaseParseUtility.ReadClassList<System.Collections.Generic.List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(
                    buffer, ref offSet);

            TimingLockedDoorTimeList = new ObservableCollection<BLTimeIntervalInfo>(lockedDoorTimeList);

            // Optional tail: if the buffer ends right after the timing-locked schedule (offSet
            // equals buffer.Length), both branches are skipped and the three trailing properties
            // keep their current values; a buffer with just one more boolean sets UseNormallyOpen
            // only.
            if (buffer.Length > offSet)
            {
                UseNormallyOpen = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            }

            // A single length check guards both the flag and the Int32 mode after it, so they are
            // read as a pair.
            if (buffer.Length > offSet)
            {
                UseDoorWorkMode = BaseParseUtility.ReadBoolean(buffer, ref offSet);
                NormallyOpenMode = (NormallyOpenMode) BaseParseUtility.ReadInt32(buffer, ref offSet);
            }
        }

        /// <summary>
        /// Builds the byte form in a fresh MemoryStream; since the three trailing fields are always
        /// written, buffers from this method take both optional branches in Read.
        /// </summary>
        public byte[] Write()
        {
            var stream = new MemoryStream();

            BaseParseUtility.WriteObject(stream, Index);
            BaseParseUtility.WriteObject(stream, Name);
            BaseParseUtility.WriteObject(stream, OpenDoorTime);
            BaseParseUtility.WriteObject(stream, (int)RelayOutputType);
            BaseParseUtility.WriteObject(stream, UseLock);
            BaseParseUtility.WriteObject(stream, OpenDoorMode);


            // ToList copies the current items into a plain List for WriteClassList; later edits to
            // the collection do not affect the bytes already written.
            BaseParseUtility.WriteClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(stream, DoorWorkModeTimeList.ToList());

            BaseParseUtility.WriteObject(stream, UseOutputDoorSwitch);
            BaseParseUtility.WriteClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(stream, OutputDoorSwitchTimeList.ToList());

            BaseParseUtility.WriteObject(stream, UseTimingLockedDoor);
            BaseParseUtility.WriteClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(stream, TimingLockedDoorTimeList.ToList());

            // These three come last so that Read can treat them as optional.
            BaseParseUtility.WriteObject(stream, UseNormallyOpen);
            BaseParseUtility.WriteObject(stream, UseDoorWorkMode);
            BaseParseUtility.WriteObject(stream, (int)NormallyOpenMode);




            // ToArray returns all written bytes regardless of the stream position.
            return stream.ToArray();
        }
        #endregion
    }
}
