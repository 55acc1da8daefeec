/*
 * Represents one expansion-board entry with an order, a name, a list of selectable times and the
 * chosen time, and raises a change notification from each setter for bound views. The constructors
 * fill the time list with defaults. Read and Write serialize the four values in a fixed sequence,
 * so a parsed entry carries the list stored in the buffer instead of the defaults.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Selnetix.DataStructure
{
    public class ExpandItemRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        #region 属性

        private int m_Order;

        public int Order
        {
            get { return m_Order; }
            set
            {
                m_Order = value;
                OnPropertyChanged("Order");
            }
        }


        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        private ObservableCollection<double> m_TimeList;
        public ObservableCollection<double> TimeList
        {
            get { return m_TimeList; }
            set
            {
                m_TimeList = value;
                OnPropertyChanged("TimeList");
            }
        }

        private double m_SelectedTime;
        public double SelectedTime
        {
            get { return m_SelectedTime; }
            set
            {
                m_SelectedTime = value;
                OnPropertyChanged("SelectedTime");
            }
        }


        #endregion

        public ExpandItemRecord()
        {
            // Builds 52 choices: 0.5, the integers 1 through 50, and 65535. SelectedTime starts at
            // 2, which is one of those choices.
            TimeList = new ObservableCollection<double>();
            TimeList.Add(0.5);
            for (int i = 1; i <= 50; i++)
            {
                TimeList.Add(i);
            }
            TimeList.Add(65535);
            this.SelectedTime = 2;
        }

        public ExpandItemRecord(int order, string name)
            : this()
        {
            this.Order = order;
            this.Name = name;
        }
        #region 读写函数
        public void Read(byte[] buffer, ref int offSet)
        {
            Order = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            List<double> timeList = BaseParseUtility.ReadObject<List<double>, double>(buffer, ref offSet);
            // Replaces the default list with a new collection and raises the TimeList
            // notification, so views bound to the property pick up the new instance.
            TimeList = new ObservableCollection<double>(timeList);
            SelectedTime = BaseParseUtility.ReadDouble(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, Order);
            BaseParseUtility.WriteObject(ms, Name);
            // Copies the observable collection into a List<double> to match the list type Read
            // asks for at this position.
            BaseParseUtility.WriteObject<List<double>, double>(ms,TimeList.ToList());
            BaseParseUtility.WriteObject(ms, SelectedTime);
            return ms.ToArray();
        }
        #endregion
    }
}
