/*
 * Represents one display page of an LED screen: its index, how many seconds it is shown (60 by
 * default) and its text rows. Write serialises Index, Second and the rows into a new byte array,
 * and Read restores them from a buffer in that same order while advancing the caller's offset. LED
 * keeps a list of these pages and stores it inside its own serialised data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;
using System.Collections.ObjectModel;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// LED显示内容页结构
    /// </summary>
    [Serializable]
    public class LEDPage : BaseNotifyPropertyChanged, IStructSerializable
    {
        #region 自定义字段
        private int m_Second = 60;
        #endregion

        #region 属性

        private int m_Index;
        public int Index
        {
            get { return m_Index; }
            set
            {
                m_Index = value;
                this.OnPropertyChanged("Index");
            }
        }


        /// <summary>
        /// 显示秒数
        /// </summary>
        public int Second
        {
            get { return m_Second; }
            set
            {
                m_Second = value;
                this.OnPropertyChanged("Second");
            }
        }


        private ObservableCollection<RowContent> m_Rows;
        public ObservableCollection<RowContent> Rows
        {
            get { return m_Rows; }
            set
            {
                m_Rows = value;
                this.OnPropertyChanged("Rows");
            }
        }

        #endregion

        #region 构造方法

        public LEDPage()
        {
            Rows = new ObservableCollection<RowContent>();
        }

        #endregion

        #region 读取与写入流接口

        public void Read(byte[] buffer, ref int offSet)
        {
            // Rows is reset first, so when the stored row list is null or empty the page ends up
            // with an empty collection rather than null or the rows it held before.
            Rows = new ObservableCollection<RowContent>();

            ///序号
            Index = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ///显示秒数
            Second = BaseParseUtility.ReadInt32(buffer, ref offSet);

            ///行集合
            var rowList = BaseParseUtility.ReadClassList<List<RowContent>, RowContent>(buffer, ref offSet);
            if (rowList != null && rowList.Count > 0)
            {
                Rows = new ObservableCollection<RowContent>(rowList);
            }
        }


        public byte[] Write()
        {
            // Each call builds a new stream and returns its bytes; the order Index, Second, rows
            // must match Read exactly.
            MemoryStream stream = new MemoryStream();

            ///序号
            BaseParseUtility.WriteObject(stream, Index);
            ///显示秒数
            BaseParseUtility.WriteObject(stream, Second);
            ///行集合
            BaseParseUtility.WriteClassList<List<RowContent>, RowContent>(stream, Rows.ToList());

            return stream.ToArray();
        }

        #endregion
    }
}
