/*
 * Models an LED display device: its network address, pixel size, brightness, power state, the
 * texts shown for door entry and exit results, the set of door points it serves, and a list of
 * pages whose rows carry the text. Every property setter raises PropertyChanged with the
 * property's name, even when the value is unchanged. WriteRestData appends these values to a
 * stream after the base Device data. ReadRestData reads them back from a byte buffer in the same
 * order, advancing a shared offset, so the two methods must stay aligned field for field or every
 * later value is misread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// LED屏实体
    /// </summary>
    [Serializable]
    public class LED : Device, INotifyPropertyChanged
    {
        #region 自定义字段
        /// <summary>
        /// Defaults to 30 for a new object; ReadRestData always overwrites it with the stored
        /// value.
        /// </summary>
        private int m_BrushCardEventSecond = 30;
        #endregion

        #region 属性

        /// <summary>
        /// IP地址
        /// </summary>
        private string m_IP;
        public string IP
        {
            get { return m_IP; }
            set
            {
                m_IP = value;
                this.OnPropertyChanged("IP");
            }
        }


        /// <summary>
        /// 端口号
        /// </summary>
        private int m_Port;
        public int Port
        {
            get { return m_Port; }
            set
            {
                m_Port = value;
                this.OnPropertyChanged("Port");
            }
        }


        /// <summary>
        /// LED屏宽度
        /// </summary>
        private int m_Width;
        public int Width
        {
            get { return m_Width; }
            set
            {
                m_Width = value;
                this.OnPropertyChanged("Width");
            }
        }


        /// <summary>
        /// LED屏高度
        /// </summary>
        private int m_Height;
        public int Height
        {
            get { return m_Height; }
            set
            {
                m_Height = value;
                this.OnPropertyChanged("Height");
            }
        }


        /// <summary>
        /// 显示页集合
        /// </summary>
        private ObservableCollection<LEDPage> m_PageList;
        /// <summary>
        /// Assigning a new collection raises PropertyChanged for PageList, but adding or removing
        /// pages only raises the collection's own change events.
        /// </summary>
        public ObservableCollection<LEDPage> PageList
        {
            get { return m_PageList; }
            set
            {
                m_PageList = value;
                this.OnPropertyChanged("PageList");
            }
        }


        /// <summary>
        /// 刷门禁卡记录显示秒数
        /// </summary>
        public int BrushCardEventSecond
        {
            get { return m_BrushCardEventSecond; }
            set
            {
                m_BrushCardEventSecond = value;
                this.OnPropertyChanged("BrushCardEventSecond");
            }
        }


        /// <summary>
        /// 进门成功显示的内容
        /// </summary>
        private string m_EnterTheDoorSuccessContent;
        public string EnterTheDoorSuccessContent
        {
            get { return m_EnterTheDoorSuccessContent; }
            set
            {
                m_EnterTheDoorSuccessContent = value;
                this.OnPropertyChanged("EnterTheDoorSuccessContent");
            }
        }


        /// <summary>
        /// 进门失败显示的内容
        /// </summary>
        private string m_EnterTheDoorFaildContent;
        public string EnterTheDoorFaildContent
        {
            get { return m_EnterTheDoorFaildContent; }
            set
            {
                m_EnterTheDoorFaildContent = value;
                this.OnPropertyChanged("EnterTheDoorFaildContent");
            }
        }


        /// <summary>
        /// 出门成功显示的内容
        /// </summary>
        private string m_LeaveTheDoorSuccessContent;
        public string LeaveTheDoorSuccessContent
        {
            get { return m_LeaveTheDoorSuccessContent; }
            set
            {
                m_LeaveTheDoorSuccessContent = value;
                this.OnPropertyChanged("LeaveTheDoorSuccessContent");
            }
        }

        /// <summary>
        /// 出门失败显示的内容
        /// </summary>
        private string m_LeaveTheDoorFaildContent;
        public string LeaveTheDoorFaildContent
        {
            get { return m_LeaveTheDoorFaildContent; }
            set
            {
                m_LeaveTheDoorFaildContent = value;
                this.OnPropertyChanged("LeaveTheDoorFaildContent");
            }
        }


        /// <summary>
        /// 包含门禁点集合（GUID）
        /// </summary>
        private HashSet<IdentityGUID> m_IncludeDoorList;
        /// <summary>
        /// Membership follows IdentityGUID's equality, so a door that is added twice is kept once;
        /// replacing the whole set raises PropertyChanged, but Add and Remove on it do not.
        /// </summary>
        public HashSet<IdentityGUID> IncludeDoorList
        {
            get
            {
                return m_IncludeDoorList;

            }
            set
            {
                m_IncludeDoorList = value;
                this.OnPropertyChanged("IncludeDoorList");
            }
        }


        /// <summary>
        /// LED屏电源开关
        /// </summary>
        private bool m_PowerSwitch = true;
        /// <summary>
        /// Starts switched on for a new object; Lighteness below likewise starts at 4 until it is
        /// set or loaded.
        /// </summary>
        public bool PowerSwitch
        {
            get { return m_PowerSwitch; }
            set
            {
                m_PowerSwitch = value;
                this.OnPropertyChanged("PowerSwitch");
            }
        }


        /// <summary>
        /// LED屏亮度
        /// </summary>
        private int m_Lighteness = 4;
        public int Lighteness
        {
            get { return m_Lighteness; }
            set
            {
                m_Lighteness = value;
                this.OnPropertyChanged("Lighteness");
            }
        }

        #endregion

        #region 构造方法

        /// <summary>
        /// Creates empty collections so that a freshly built object can be enumerated and written
        /// by WriteRestData without null checks.
        /// </summary>
        public LED()
        {
            PageList = new ObservableCollection<LEDPage>();
            IncludeDoorList = new HashSet<IdentityGUID>();
        }

        #endregion

        #region 属性

        /// <summary>
        /// Fixed for this class, so code that branches on a Device's ObjectType treats every
        /// instance as an LED.
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.LED; }
        }

        #endregion

        #region 实现基类方法

        /// <summary>
        /// Calls the base first so Device's fields come before LED's 13 values in the stream. The
        /// pages are copied into a List to match the List&lt;LEDPage&gt; type argument, while the
        /// door set is passed directly as a HashSet.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            //编写LED自身属性
            base.WriteRestData(stream);

            ///IP
            BaseParseUtility.WriteObject(stream, IP);
            ///端口号
            BaseParseUtility.WriteObject(stream, Port);
            ///宽度
            BaseParseUtility.WriteObject(stream, Width);
            ///高度
            BaseParseUtility.WriteObject(stream, Height);
            ///显示页集合
            BaseParseUtility.WriteClassList<List<LEDPage>, LEDPage>(stream, PageList.ToList());
            ///刷门禁记录显示秒数
            BaseParseUtility.WriteObject(stream, BrushCardEventSecond);
            ///进门成功显示内容
            BaseParseUtility.WriteObject(stream, EnterTheDoorSuccessContent);
            ///进门失败显示内容
            BaseParseUtility.WriteObject(stream, EnterTheDoorFaildContent);
            ///出门成功显示内容
            BaseParseUtility.WriteObject(stream, LeaveTheDoorSuccessContent);
            ///出门失败显示内容
            BaseParseUtility.WriteObject(stream, LeaveTheDoorFaildContent);
            ///包含门禁点
            BaseParseUtility.WriteClassList<HashSet<IdentityGUID>, IdentityGUID>(stream, IncludeDoorList);
            ///LED电源开关
            BaseParseUtility.WriteObject(stream, PowerSwitch);
            ///亮度
            BaseParseUtility.WriteObject(stream, Lighteness);
        }

        /// <summary>
        /// Mirrors WriteRestData: base data first, then the same 13 values in the same order with
        /// matching types. Each reader starts at offSet and moves it past what it consumed, so a
        /// caller that reads several objects from one buffer resumes at the right place.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {

            // Fresh collections are assigned before any reading, so the previous pages and doors
            // are dropped even if a later read throws partway through.
            PageList = new ObservableCollection<LEDPage>();
            IncludeDoorList = new HashSet<IdentityGUID>();
            //还原LED自身属性
            base.ReadRestData(fullData, ref offSet);

            ///IP
            IP = BaseParseUtility.ReadString(fullData, ref offSet);
            ///端口号
            Port = BaseParseUtility.ReadInt32(fullData, ref offSet);
            ///宽度
            Width = BaseParseUtility.ReadInt32(fullData, ref offSet);
            ///高度
            Height = BaseParseUtility.ReadInt32(fullData, ref offSet);
            ///显示页集合
            PageList = new ObservableCollection<LEDPage>(BaseParseUtility.ReadClassList<List<LEDPage>, LEDPage>(fullData, ref offSet));
            ///刷门禁记录显示的秒数
            BrushCardEventSecond = BaseParseUtility.ReadInt32(fullData, ref offSet);
            ///进门成功显示内容
            EnterTheDoorSuccessContent = BaseParseUtility.ReadString(fullData, ref offSet);
            ///进门失败显示内容
            EnterTheDoorFaildContent = BaseParseUtility.ReadString(fullData, ref offSet);
            ///出门成功显示内容
            LeaveTheDoorSuccessContent = BaseParseUtility.ReadString(fullData, ref offSet);
            ///出门失败显示内容
            LeaveTheDoorFaildContent = BaseParseUtility.ReadString(fullData, ref offSet);
            ///包含门禁点
            IncludeDoorList = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(fullData, ref offSet);
            ///LED电源开关
            PowerSwitch = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            ///亮度
            Lighteness = BaseParseUtility.ReadInt32(fullData, ref offSet);

            // Guarantees at least one page after loading: stored data with zero pages yields a
            // single default LEDPage with Index 0, Second 60 and no rows.
            if (PageList.Count == 0)
            {
                PageList.Add(new LEDPage());
            }
        }

        #endregion

        #region 属性通知接口

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the event to a local before the null check, so a handler removed between the
        /// check and the call cannot lead to invoking null.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
