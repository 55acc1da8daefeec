/*
 * Models one time-slot combination as five checkable slots numbered 1 to 5, and turns the checked
 * set into a combination number for the device. GetByte and GetByteV2 sort the checked slot
 * numbers, join them as decimal digits and parse the result; GetByte returns it as two bytes and
 * GetByteV2 as an int. The static Create and GetByte build and encode a table of ten such
 * combinations, two bytes each. Read and Write serialize the checked flag and the slot list
 * through BaseParseUtility.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Controls;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
#endregion

namespace Selnetix.F370_390.SDK
{
    public class TimeIntervalF390AssembleRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        public TimeIntervalF390AssembleRecord()
        {
            m_AssembleList = new ObservableCollection<AssembleRecord>();
            for (int i = 1; i <= 5; i++)
            {
                // Slot names come from a localized format string filled in with the slot number.
                this.m_AssembleList.Add(new AssembleRecord(i, string.Format(LanguageManager.GetString(CommKey.Comm_Key3269), i)));
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_IsChecked;
        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                this.m_IsChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 时间段组合列表
        /// 5个时间段，分别适用各个星期的单个时间段
        /// </summary>
        private ObservableCollection<AssembleRecord> m_AssembleList;
        public ObservableCollection<AssembleRecord> AssembleList
        {
            get
            {
                return m_AssembleList;
            }
            set
            {
                this.m_AssembleList = value;
                this.OnPropertyChanged("TimeIntervalGroupList");
            }
        }

        /// <summary>
        /// 二进制数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetByte()
        {
            string tmpStr = string.Empty;//时段号字符串集合
            int tmpNum = 0;//时段组合号
            byte[] out_buffer = new byte[2];//如果出现异常，默认返回"00"组合

            ObservableCollection<AssembleRecord> realityRecordList = new ObservableCollection<AssembleRecord>(AssembleList);
            List<AssembleRecord> tmpList = realityRecordList.ToList().FindAll(c => c.IsChecked == true);//找到选中的时段号
            List<int> tagList = tmpList.Select(c => c.Tag).ToList();
            // The comparison orders ascending, so checked slots 3 and 1 become 1, 3 and join as
            // the string "13".
            tagList.Sort((value1, value2) => value1 <= value2 ? value1 == value2 ? 0 : -1 : 1);//升序排序
            tagList.ForEach(c => tmpStr += c);
            // With nothing checked the string is empty and parsing fails, so the default two zero
            // bytes are returned. Otherwise the number is cast to ushort and encoded by
            // BitConverter in the machine's byte order: 13 gives 0x0D, 0x00 on a little-endian
            // system, and all five slots give 12345.
            if (int.TryParse(tmpStr, out tmpNum))
            {
                return BitConverter.GetBytes((ushort)tmpNum);
            }
            else
            {
                return out_buffer;
            }
        }

        public int GetByteV2()
        {
            string tmpStr = string.Empty;//时段号字符串集合
            int tmpNum = 0;//时段组合号

            ObservableCollection<AssembleRecord> realityRecordList = new ObservableCollection<AssembleRecord>(AssembleList);
            List<AssembleRecord> tmpList = realityRecordList.ToList().FindAll(c => c.IsChecked == true);//找到选中的时段号
            List<int> tagList = tmpList.Select(c => c.Tag).ToList();
            tagList.Sort((value1, value2) => value1 <= value2 ? value1 == value2 ? 0 : -1 : 1);//升序排序
            tagList.ForEach(c => tmpStr += c);
            // Failed parsing leaves tmpNum at 0, so a combination with no checked slot returns 0.
            int.TryParse(tmpStr, out tmpNum);
            return tmpNum;
        }

        #region 操作TimeIntervalGroupTableF390的方法

        /// <summary>
        /// 生成列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<TimeIntervalF390AssembleRecord> Create()
        {
            ObservableCollection<TimeIntervalF390AssembleRecord> resultList = new ObservableCollection<TimeIntervalF390AssembleRecord>();
            // Builds ten combinations, each with all five slots unchecked.
            for (int i = 0; i < 10; i++)
            {
                TimeIntervalF390AssembleRecord record = new TimeIntervalF390AssembleRecord();
                resultList.Add(record);
            }
            return resultList;
        }

        public static List<Byte> GetByte(List<TimeIntervalF390AssembleRecord> recordList)
        {
            List<Byte> resultBuffer = new List<byte>();
            // Joins the two-byte codes in list order, so ten records give 20 bytes; a null or
            // empty list gives an empty result.
            if (recordList != null && recordList.Count > 0)
            {
                recordList.ForEach(c =>
                {
                    resultBuffer.AddRange(c.GetByte());
                });
            }

            return resultBuffer;
        }

        #endregion

        #region IStructSerializable 成员

        public void Read(byte[] buffer, ref int offSet)
        {
            this.IsChecked = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            // The slot list is replaced with the deserialized one, so the five constructor slots
            // are discarded and the slot count follows the buffer.
            List<AssembleRecord> list = BaseParseUtility.ReadClassList<List<AssembleRecord>, AssembleRecord>(buffer, ref offSet);
            AssembleList = new ObservableCollection<AssembleRecord>(list);
        }

        /// <summary>
        /// Must keep the flag-then-list order that Read expects.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, this.IsChecked);
            BaseParseUtility.WriteClassList<List<AssembleRecord>, AssembleRecord>(stream, AssembleList.ToList());
            return stream.ToArray();
        }

        #endregion
    }
}
