/*
 * Holds one attendance record for the remote project and keeps it bindable. Each setter raises a
 * change notification, and some setters also raise notices for the read-only display properties
 * built from them: formatted dates, localized direction text and a brush colour. Records are
 * filled either from a result table by column position in CreateRecordList or from a byte buffer
 * by Read. They go out either as rows of a table with named columns in ConvertToRows or as bytes
 * from Write. Read and Write must keep the same field order, so a field added to one has to go at
 * the same place in the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System.IO;
using Selnetix.Language;
using Selnetix.Config;
using Selnetix.FC8800.Struct;

namespace Selnetix.HCC
{
    public class HCCKQRecord : BaseNotifyPropertyChanged,IStructSerializable
    {
        /// <summary>
        /// A new record starts with the project code from system settings, so rows built by
        /// ConvertToRows carry it unless a caller overwrites SYS_PROJECTCODE; CreateRecordList and
        /// Read replace it with the stored value.
        /// </summary>
        public HCCKQRecord()
        {
            this.SYS_PROJECTCODE = SystemSettingConfig.Single.HCCProjectCode;
        }

        #region 字段

        private Guid m_ID;//唯一标识
        private string m_ID_CARD;//身份证号
        /// <summary>
        /// New records default to the current time for the check, create and modify times, to
        /// direction IN and to type OTHER. CreateRecordList keeps the direction and type defaults
        /// when the stored number is not a defined enum value.
        /// </summary>
        private DateTime m_CHECK_DATE = DateTime.Now;//考勤时间
        private AccessSignType m_DIRECTION = AccessSignType.IN;//考勤类别
        private ATTEND_TYPE m_ATTEND_TYPE = ATTEND_TYPE.OTHER;//类型
        private string m_SYS_PROJECTCODE;//登记到哪个住建委项目
        private int m_VALID;
        private string m_CJR;//创建人
        private string m_CJDEPTID;//创建单位
        private DateTime m_CJSJ = DateTime.Now;//创建时间
        private string m_XGR;//修改人
        private string m_XGDEPTID;//修改单位
        private DateTime m_XGSJ = DateTime.Now;//修改时间

        /// <summary>
        /// Like VALID and ID, the check code passes through CreateRecordList, Read and Write, but
        /// ConvertToRows puts none of the three into a row.
        /// </summary>
        private string m_CheckCode;//校验码

        #endregion

        #region 属性

        /// <summary>
        /// 唯一标识
        /// </summary>
        public Guid ID
        {
            get { return m_ID; }
            set { m_ID = value;OnPropertyChanged("ID"); }
        }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string ID_CARD
        {
            get { return m_ID_CARD; }
            set { m_ID_CARD = value; OnPropertyChanged("ID_CARD"); }
        }

        /// <summary>
        /// 考勤时间
        /// </summary>
        public DateTime CHECK_DATE
        {
            get { return m_CHECK_DATE; }
            set 
            { 
                m_CHECK_DATE = value; 
                OnPropertyChanged("CHECK_DATE"); 
                // CHECK_DATEDes is computed from CHECK_DATE, so its change notice is raised here
                // for bound views to refresh.
                OnPropertyChanged("CHECK_DATEDes"); 
            }
        }
        public string CHECK_DATEDes
        {
            get { return this.CHECK_DATE.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 考勤类别
        /// </summary>
        public AccessSignType DIRECTION
        {
            get { return this.m_DIRECTION; }
            set
            {
                this.m_DIRECTION = value;
                OnPropertyChanged("DIRECTION");
                OnPropertyChanged("DIRECTIONDes");
                OnPropertyChanged("DIRECTIONBrush");
            }
        }
        public string DIRECTIONDes
        {
            get { return LanguageManager.GetString(DIRECTION); }
        }
        /// <summary>
        /// Blue for IN and yellow for any other direction; the DIRECTION setter raises this
        /// property's change notice.
        /// </summary>
        public System.Windows.Media.SolidColorBrush DIRECTIONBrush
        {
            get 
            {
                if (this.DIRECTION == AccessSignType.IN)
                {
                    return System.Windows.Media.Brushes.Blue;
                }
                else
                {
                    return System.Windows.Media.Brushes.Yellow;
                }
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public ATTEND_TYPE ATTEND_TYPE
        {
            get { return m_ATTEND_TYPE; }
            set { m_ATTEND_TYPE = value; OnPropertyChanged("ATTEND_TYPE"); }
        }
        public string ATTEND_TYPEDes
        {
            get { return LanguageManager.GetString(this.ATTEND_TYPE); }
        }

        /// <summary>
        ///  登记到哪个住建委项目
        /// </summary>
        public string SYS_PROJECTCODE
        {
            get { return m_SYS_PROJECTCODE; }
            set { m_SYS_PROJECTCODE = value; OnPropertyChanged("SYS_PROJECTCODE"); }
        }

        public int VALID
        {
            get { return m_VALID; }
            set { m_VALID = value; OnPropertyChanged("VALID"); }
        }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CJR
        {
            get { return m_CJR; }
            set { m_CJR = value; OnPropertyChanged("CJR"); }
        }

        /// <summary>
        /// 创建单位
        /// </summary>
        public string CJDEPTID
        {
            get { return m_CJDEPTID; }
            set { m_CJDEPTID = value; OnPropertyChanged("CJDEPTID"); }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CJSJ
        {
            get { return m_CJSJ; }
            set { m_CJSJ = value; OnPropertyChanged("CJSJ"); OnPropertyChanged("CJSJDes"); }
        }
        public string CJSJDes
        {
            get { return CJSJ.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 修改人
        /// </summary>
        public string XGR
        {
            get { return m_XGR; }
            set { m_XGR = value; OnPropertyChanged("XGR"); }
        }

        /// <summary>
        /// 修改单位
        /// </summary>
        public string XGDEPTID
        {
            get { return m_XGDEPTID; }
            set { m_XGDEPTID = value; OnPropertyChanged("XGDEPTID"); }
        }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime XGSJ
        {
            get { return m_XGSJ; }
            set { m_XGSJ = value; OnPropertyChanged("XGSJ"); OnPropertyChanged("XGSJDes"); }
        }
        public string XGSJDes
        {
            get { return XGSJ.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 校验码
        /// </summary>
        public string CheckCode
        {
            get { return this.m_CheckCode; }
            set 
            { 
                this.m_CheckCode = value;
                OnPropertyChanged("CheckCode");
            }
        }

        #endregion

        #region 方法
        public static List<HCCKQRecord> CreateRecordList(System.Data.DataTable table)
        {
            // A null table gives a null list, while a table with no rows gives an empty list, so
            // callers have to handle both.
            List<HCCKQRecord> list = null;
            if (table != null)
            {
                list = new List<HCCKQRecord>();
                HCCKQRecord record;
                int directe;
                int attendType;
                // Columns are read by position, not by name, so the result table must have its
                // fourteen columns in exactly this order: ID, ID_CARD, CHECK_DATE, DIRECTION,
                // ATTEND_TYPE, SYS_PROJECTCODE, VALID, CJR, CJDEPTID, CJSJ, XGR, XGDEPTID, XGSJ,
                // CheckCode.
                foreach (System.Data.DataRow row in table.Rows)
                {
                    record = new HCCKQRecord();
                    // The ID arrives as text, and Guid.Parse throws on text that is not a GUID.
                    // Nothing here catches it, so one bad row stops the whole conversion.
                    record.ID = Guid.Parse(DBHelper.GetData<string>(row[0]));
                    record.ID_CARD = DBHelper.GetData<string>(row[1]);
                    record.CHECK_DATE = DBHelper.GetData<DateTime>(row[2]);
                    directe = DBHelper.GetData<int>(row[3]);
                    // Numbers outside the enum are skipped rather than cast. If AccessSignType
                    // defines no value 99, a stored direction of 99 leaves DIRECTION at its IN
                    // default.
                    if (Enum.IsDefined(typeof(AccessSignType), directe))
                    {
                        record.DIRECTION = (AccessSignType)directe;
                    }
                    attendType = DBHelper.GetData<int>(row[4]);
                    if (Enum.IsDefined(typeof(ATTEND_TYPE), attendType))
                    {
                        record.ATTEND_TYPE = (ATTEND_TYPE)attendType;
                    }
                    record.SYS_PROJECTCODE = DBHelper.GetData<string>(row[5]);
                    record.VALID = DBHelper.GetData<int>(row[6]);
                    record.CJR = DBHelper.GetData<string>(row[7]);
                    record.CJDEPTID = DBHelper.GetData<string>(row[8]);
                    record.CJSJ = DBHelper.GetData<DateTime>(row[9]);
                    record.XGR = DBHelper.GetData<string>(row[10]);
                    record.XGDEPTID = DBHelper.GetData<string>(row[11]);
                    record.XGSJ = DBHelper.GetData<DateTime>(row[12]);
                    record.CheckCode = DBHelper.GetData<string>(row[13]);

                    list.Add(record);
                }
            }
            return list;
        }

        /// <summary>
        /// 将通行记录转化成行，以内存中的形式
        /// </summary>
        /// <param name="table">表格</param>
        /// <param name="recordList">通行记录</param>
        public static void ConvertToRows(System.Data.DataTable table, List<HCCKQRecord> recordList)
        {
            // A null or empty list adds nothing and leaves the table as it was.
            if (recordList != null && recordList.Count > 0)
            {
                System.Data.DataRow row;
                foreach (var record in recordList)
                {
                    // NewRow gives a row with the table's schema, so the table must already have
                    // every column named below. ID, VALID and CheckCode are not set and keep the
                    // table's column defaults.
                    row = table.NewRow();
                    row["ID_CARD"] = record.ID_CARD;
                    // Dates go in as text with milliseconds, so the milliseconds survive, unlike
                    // the Des display strings, which stop at seconds.
                    row["CHECK_DATE"] = record.CHECK_DATE.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    // DIRECTION is stored as its integer value, while ATTEND_TYPE is stored as the
                    // enum value itself and is left to the column to convert.
                    row["DIRECTION"] = ((int)record.DIRECTION);
                    row["ATTEND_TYPE"] = record.ATTEND_TYPE;
                    row["SYS_PROJECTCODE"] = record.SYS_PROJECTCODE;
                    row["CJR"] = record.CJR;
                    row["CJDEPTID"] = record.CJDEPTID;
                    row["CJSJ"] = record.CJSJ.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    row["XGR"] = record.XGR;
                    row["XGDEPTID"] = record.XGDEPTID;
                    row["XGSJ"] = record.XGSJ.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    table.Rows.Add(row);
                }
            }
        }

        #endregion

        #region IStructConvert 成员

        /// <summary>
        /// Reads fields in the order Write writes them and moves offSet past each one, so the
        /// caller can read the next item from the same buffer. Enum values are cast without the
        /// IsDefined check that CreateRecordList uses.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            ID = Guid.Parse(BaseParseUtility.ReadString(buffer, ref offSet));
            ID_CARD = BaseParseUtility.ReadString(buffer, ref offSet);
            CHECK_DATE = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            DIRECTION = (AccessSignType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            ATTEND_TYPE = (ATTEND_TYPE)BaseParseUtility.ReadInt32(buffer, ref offSet);
            SYS_PROJECTCODE = BaseParseUtility.ReadString(buffer, ref offSet);
            VALID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            CJR = BaseParseUtility.ReadString(buffer, ref offSet);
            CJDEPTID = BaseParseUtility.ReadString(buffer, ref offSet);
            CJSJ = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            XGR = BaseParseUtility.ReadString(buffer, ref offSet);
            XGDEPTID = BaseParseUtility.ReadString(buffer, ref offSet);
            XGSJ = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            CheckCode = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        public byte[] Write()
        {
            // Each field is appended in a fixed order that Read depends on; the ID goes out as its
            // string form and comes back through Guid.Parse.
            MemoryStream stream = new MemoryStream();

            BaseParseUtility.WriteObject(stream, ID.ToString());
            BaseParseUtility.WriteObject(stream, ID_CARD);
            BaseParseUtility.WriteObject(stream, CHECK_DATE);
            BaseParseUtility.WriteObject<AccessSignType>(stream, DIRECTION);
            BaseParseUtility.WriteObject<ATTEND_TYPE>(stream, ATTEND_TYPE);
            BaseParseUtility.WriteObject(stream, SYS_PROJECTCODE);
            BaseParseUtility.WriteObject(stream, VALID);
            BaseParseUtility.WriteObject(stream, CJR);
            BaseParseUtility.WriteObject(stream, CJDEPTID);
            BaseParseUtility.WriteObject(stream, CJSJ);
            BaseParseUtility.WriteObject(stream, XGR);
            BaseParseUtility.WriteObject(stream, XGDEPTID);
            BaseParseUtility.WriteObject(stream, XGSJ);
            BaseParseUtility.WriteObject(stream, CheckCode);

            return stream.ToArray();
        }

        #endregion
    }
}
