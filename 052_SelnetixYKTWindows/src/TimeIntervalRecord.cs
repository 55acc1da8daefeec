/*
 * Two time-interval row types share one base: one lets a user pick a pass-through type, the other
 * an open-door mode. Each constructor fills an observable list with every value of its enum,
 * paired with its EnumHelper description in Enum.GetValues order, for use as choices. The selected
 * value is kept separately and is not checked against the list. The pass-through row also derives
 * a text colour from its selection and signals it whenever the selection changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Selnetix.Comm;

using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public class TimeIntervalThroughRecord : BaseTimeIntervalRecord
    {
        public TimeIntervalThroughRecord()
        {
            // The list is built per record, so each row owns its own copy. Replacing the list
            // through the setter signals the change.
            ThroughTypeList = new ObservableCollection<KeyValuePair<ThroughType, string>>();
            foreach (ThroughType type in Enum.GetValues(typeof(ThroughType)))
            {
                ThroughTypeList.Add(new KeyValuePair<ThroughType, string>(type, EnumHelper.GetEnumDes(type)));
            }
        }

        private ObservableCollection<KeyValuePair<ThroughType, string>> m_ThroughTypeList;
        /// <summary>
        /// 门状态列表
        /// </summary>
        public ObservableCollection<KeyValuePair<ThroughType, string>> ThroughTypeList 
        {
            get { return m_ThroughTypeList; }
            set 
            {
                m_ThroughTypeList = value;
                OnPropertyChanged("ThroughTypeList");
            }
        }

        /// <summary>
        /// Until it is set, this holds the enum's default value.
        /// </summary>
        private ThroughType m_SelectedThroughType;
        /// <summary>
        /// 门状态
        /// </summary>
        public ThroughType SelectedThroughType 
        {
            get { return m_SelectedThroughType; }
            set 
            {
                m_SelectedThroughType = value;
                OnPropertyChanged("SelectedThroughType");
                // ThroughBrush is computed from the selection, so it is signalled here too.
                OnPropertyChanged("ThroughBrush");
            }
        }

        /// <summary>
        /// 用于文本的颜色
        /// </summary>
        public SolidColorBrush ThroughBrush 
        {
            get 
            {
                // NormallyOpen gives lime green and NormallyClose a fixed RGB colour. ManagerCard
                // and any other value fall through to sky blue, and a new brush is built on each
                // read.
                switch (SelectedThroughType)
                {
                    case ThroughType.NormallyOpen:
                        return new SolidColorBrush(Colors.LimeGreen);
                    case ThroughType.NormallyClose:
                        return new SolidColorBrush(Color.FromRgb(218, 79, 73));
                    case ThroughType.ManagerCard:
                    default:
                        return new SolidColorBrush(Colors.SkyBlue);
                }
            }
        }
    }

    public class TimeIntervalModeRecord : BaseTimeIntervalRecord
    {
        public TimeIntervalModeRecord()
        {
            // This constructor follows the same pattern over the open-door mode enum. This row has
            // no derived colour, so its selection setter signals only itself.
            OpenDoorModeList = new ObservableCollection<KeyValuePair<Mellatro.Struct.OpenDoorMode, string>>();
            foreach (Mellatro.Struct.OpenDoorMode type in Enum.GetValues(typeof(Mellatro.Struct.OpenDoorMode)))
            {
                OpenDoorModeList.Add(new KeyValuePair<Mellatro.Struct.OpenDoorMode, string>(type, EnumHelper.GetEnumDes(type)));
            }
        }

        private ObservableCollection<KeyValuePair<Mellatro.Struct.OpenDoorMode, string>> m_OpenDoorModeList;
        /// <summary>
        /// 门状态列表
        /// </summary>
        public ObservableCollection<KeyValuePair<Mellatro.Struct.OpenDoorMode, string>> OpenDoorModeList
        {
            get { return m_OpenDoorModeList; }
            set
            {
                m_OpenDoorModeList = value;
                OnPropertyChanged("OpenDoorModeList");
            }
        }

        private Mellatro.Struct.OpenDoorMode m_SelectedOpenDoorMode;
        /// <summary>
        /// 门状态
        /// </summary>
        public Mellatro.Struct.OpenDoorMode SelectedOpenDoorMode
        {
            get { return m_SelectedOpenDoorMode; }
            set
            {
                m_SelectedOpenDoorMode = value;
                OnPropertyChanged("SelectedOpenDoorMode");
            }
        }
    }
}
