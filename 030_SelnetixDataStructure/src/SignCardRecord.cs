/*
 * Holds an attendance make-up punch record that notifies bound views when its type or time
 * changes, turns itself into bytes and back, and stores itself in a SQL Server or MySQL table.
 * Insert, Update and Delete build SQL text for the database type reported by DBServiceHelper and
 * pass it to ExcuteSqlNonQuery, whose callback is turned into a success flag and message for the
 * caller. WriteV2 and ReadV2 share one field order, FillObject rebuilds a record from a DataRow,
 * and EscapeSqlText prepares the free-text Cause before it is placed inside quotes.
 */
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.Language;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 考勤补卡记录
    /// </summary>
    public class SignCardRecord : BaseTagRecord, ICloneable
    {
        #region property
        /// <summary>
        /// Backing field for Type; setting it through the property is what raises the change
        /// notices.
        /// </summary>
        private SignCardType m_Type;
        /// <summary>
        /// 补卡类型
        /// </summary>
        public SignCardType Type
        {
            get { return m_Type; }
            // TypeDes and TypeBrush are computed from Type, so they are announced here too;
            // without these calls a view bound to the description or colour would keep showing the
            // old type.
            set
            {
                m_Type = value;
                OnPropertyChanged("Type");
                OnPropertyChanged("TypeDes");
                OnPropertyChanged("TypeBrush");
            }
        }
        /// <summary>
        /// 补卡类型描述
        /// </summary>
        public string TypeDes
        {
            // Looked up from LanguageManager on every read, so it reflects whatever language is
            // active at that moment.
            get { return LanguageManager.GetString(Type); }
        }

        private DateTime m_SignCardTime;
        /// <summary>
        /// 补卡时间
        /// </summary>
        public DateTime SignCardTime
        {
            get { return m_SignCardTime; }
            // SignCardTimeDes is derived from this value, so its change is raised alongside.
            set
            {
                m_SignCardTime = value;
                OnPropertyChanged("SignCardTime");
                OnPropertyChanged("SignCardTimeDes");
            }
        }
        public string SignCardTimeDes
        {
            // 24-hour clock with seconds, the same pattern used for the time values placed in the
            // SQL text below.
            get { return SignCardTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        public SolidColorBrush TypeBrush
        {
            get
            {
                // Any value other than Single or AllDay, including an undefined number cast from
                // ReadV2, falls to the white brush.
                switch (Type)
                {

                    case SignCardType.Single:
                        return Brushes.Lime;
                    case SignCardType.AllDay:
                        return Brushes.Orange;
                    default:
                        return Brushes.White;
                }
            }
        }
        #endregion

        /// <summary>
        /// Fixed discriminator that marks every instance of this class as the SignCard kind.
        /// </summary>
        public override AttendanceSignCardType Tag { get { return AttendanceSignCardType.SignCard; } }

        #region METHOD

        #region DataBase
        #region Public Method
        /// <summary>
        /// ReadV2 must consume these fields in this same order; Type comes back there through
        /// ReadInt32 and a cast to SignCardType.
        /// </summary>
        public override byte[] WriteV2()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, ID);
            BaseParseUtility.WriteObject(ms, Name);
            BaseParseUtility.WriteObject(ms, Department);
            BaseParseUtility.WriteObject(ms, PersonnelID);
            BaseParseUtility.WriteObject(ms, Type);
            BaseParseUtility.WriteObject(ms, SignCardTime);
            BaseParseUtility.WriteObject(ms, CreateTime);
            BaseParseUtility.WriteObject(ms, ModifyTime);
            BaseParseUtility.WriteObject(ms, Cause);
            return ms.ToArray();
        }
        /// <summary>
        /// offSet is advanced past each field, so after this returns it points at whatever follows
        /// the record in the buffer.
        /// </summary>
        public override void ReadV2(byte[] buffer, ref int offSet)
        {
            ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Name =  BaseParseUtility.ReadString(buffer, ref offSet);
            Department = BaseParseUtility.ReadString(buffer, ref offSet);
            PersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Type =(SignCardType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            SignCardTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            CreateTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            ModifyTime =BaseParseUtility. ReadDateTime(buffer, ref offSet);
            Cause = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// ID is left out of the column list and is not set on this object afterwards. CreateTime
        /// and ModifyTime are written as the current time rather than from the properties, which
        /// stay as they were.
        /// </summary>
        public override void Insert(Action<bool,string> resultAction)
        {
            Write();
            string sql = "";
            // SQL Server uses bracket quoting. MySQL needs backticks and backslash
            // escaping. For any other type, sql stays empty.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    sql = string.Format(@"INSERT INTO [SignCardRecord]
                      ([PersonnelID]
                       ,[Type]
                       ,[SignCardTime]
                       ,[CreateTime]
                       ,[ModifyTime]
                       ,[Cause])
                 VALUES
                       ({0}
                       ,{1}
                       ,'{2}'
                       ,'{3}'
                       ,'{4}'
                       ,'{5}')", new object[] { PersonnelID, (int)Type, SignCardTime.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlText(Cause, false) });
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"INSERT INTO `SignCardRecord`
                      (`PersonnelID`
                       ,`Type`
                       ,`SignCardTime`
                       ,`CreateTime`
                       ,`ModifyTime`
                       ,`Cause`)
                 VALUES
                       ({0}
                       ,{1}
                       ,'{2}'
                       ,'{3}'
                       ,'{4}'
                       ,'{5}')", new object[] { PersonnelID, (int)Type, SignCardTime.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlText(Cause, true) });
                    break;
            }

            // The erc value is not used; success means the callback's exception is null. A null
            // resultAction makes the call fire-and-forget.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (resultAction != null)
                {
                    if (exception == null)
                    {
                        resultAction(true, "");
                    }
                    else
                    {
                        resultAction(false, exception.Message);
                    }
                }
            });
        }

        /// <summary>
        /// ModifyTime is refreshed before Write() and before the SQL is built, so the property and
        /// the stored column carry the same value; CreateTime is not in the SET list and stays
        /// unchanged.
        /// </summary>
        public override void Update(Action<bool,string> resultAction)
        {
            string sql = string.Empty;
            ModifyTime = DateTime.Now;
            Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    sql = string.Format(@"
UPDATE [SignCardRecord]
   SET [PersonnelID] = {0}
      ,[Type] = {1}
      ,[SignCardTime] = '{2}'
      ,[ModifyTime] = '{3}'
      ,[Cause] = '{4}'
 WHERE [ID] = {5}", PersonnelID, (int)Type, SignCardTime.ToString("yyyy-MM-dd HH:mm:ss"), ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlText(Cause, false), ID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"
UPDATE `SignCardRecord`
   SET `PersonnelID` = {0}
      ,`Type` = {1}
      ,`SignCardTime` = '{2}'
      ,`ModifyTime` = '{3}'
      ,`Cause` = '{4}'
 WHERE `ID` = {5}", PersonnelID, (int)Type, SignCardTime.ToString("yyyy-MM-dd HH:mm:ss"), ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlText(Cause, true), ID);
                    break;
            }

            // Same mapping as Insert: a null exception reports success with an empty message,
            // otherwise its Message.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, ex) =>
            {
                if (resultAction != null)
                {
                    if (ex == null)
                    {
                        resultAction(true, string.Empty);
                    }
                    else
                    {
                        resultAction(false, ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Removes the row by ID alone, without calling Write() first.
        /// </summary>
        public override void Delete(Action<bool,string> resultAction)
        {
            string sql = "";
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    sql = string.Format(@"DELETE FROM [SignCardRecord] WHERE [ID] = {0}", ID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"DELETE FROM `SignCardRecord` WHERE `ID` = {0}", ID);
                    break;
            }

            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                 if (resultAction != null)
                {
                    if (exception == null)
                    {
                        resultAction(true, "");
                    }
                    else
                    {
                        resultAction(false, exception.Message);
                    }
                }
            });
        }
        #endregion

        #region Other Method

        /// <summary>
        /// Builds a fresh record from the current values; the setters raise change notices on the
        /// new object, which has no listeners yet.
        /// </summary>
        public object Clone()
        {
            return new SignCardRecord() { ID = ID, PersonnelID = PersonnelID, CreateTime = CreateTime, ModifyTime = ModifyTime, Type = Type, SignCardTime = SignCardTime, Cause = Cause, Name = Name, Department = Department };
        }

        /// <summary>
        /// Name and Department are not read from the row and keep their defaults, so a caller
        /// showing them must fill them separately.
        /// </summary>
        public static SignCardRecord FillObject(DataRow row)
        {
            return new SignCardRecord()
            {
                ID = DBHelper.GetData<int>(row["ID"]),
                PersonnelID = DBHelper.GetData<int>(row["PersonnelID"]),
                Type = DBHelper.GetData<SignCardType>(row["Type"]),
                SignCardTime = DBHelper.GetData<DateTime>(row["SignCardTime"]),
                CreateTime = DBHelper.GetData<DateTime>(row["CreateTime"]),
                Cause = DBHelper.GetData<string>(row["Cause"]),
                ModifyTime = DBHelper.GetData<DateTime>(row["ModifyTime"])
            };
        }

        /// <summary>
        /// Null or empty text is returned unchanged, and string.Format renders a null Cause as
        /// nothing between the quotes. With escapeBackslash set, a'b\c becomes a''b\\c; without it,
        /// a''b\c.
        /// </summary>
        private static string EscapeSqlText(string text, bool escapeBackslash)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            if (escapeBackslash)
            {
                text = text.Replace("\\", "\\\\");
            }
            return text.Replace("'", "''");
        }
        #endregion

        #endregion

        #endregion
    }
}
