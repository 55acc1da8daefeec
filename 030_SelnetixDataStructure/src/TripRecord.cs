/*
 * Holds an attendance business trip record with a begin time, end time and duration in hours,
 * raising change notices for bound views and saving itself to SQL Server or MySQL. Insert, Update
 * and Delete build SQL text for the database type reported by DBServiceHelper and send it to
 * ExcuteSqlNonQuery, turning the callback into a success flag and message for the caller. WriteV2
 * and ReadV2 share one byte layout, FillObject rebuilds a record from a DataRow, and EscapeSqlText
 * prepares Cause before it goes inside quotes.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 公出记录
    /// </summary>
    public class TripRecord : BaseTagRecord, IStructSerializable, ICloneable
    {
        #region Property
        /// <summary>
        /// Backing field for BeginTime; only the property setter raises change notices.
        /// </summary>
        private DateTime m_BeginTime;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return m_BeginTime; }
            // BeginTimeDes is derived from this value, so its change is raised together with
            // BeginTime.
            set
            {
                m_BeginTime = value;
                OnPropertyChanged("BeginTime");
                OnPropertyChanged("BeginTimeDes");
            }
        }
        public string BeginTimeDes
        {
            // 24-hour clock with seconds, matching the pattern used for times in the SQL text.
            get { return BeginTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        private DateTime m_EndTime;
        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime EndTime
        {
            get { return m_EndTime; }
            // EndTimeDes depends on this value and is announced with it.
            set
            {
                m_EndTime = value;
                OnPropertyChanged("EndTime");
                OnPropertyChanged("EndTimeDes");
            }
        }
        public string EndTimeDes
        {
            get { return EndTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// Stored as set; nothing in this class computes it from BeginTime and EndTime, so a caller
        /// changing either time must update it as well.
        /// </summary>
        private double m_TimeDuration;
        /// <summary>
        /// 时长(小时)
        /// </summary>
        public double TimeDuration
        {
            get { return m_TimeDuration; }
            set
            {
                m_TimeDuration = value;
                OnPropertyChanged("TimeDuration");
            }
        }
        #endregion

        /// <summary>
        /// Fixed discriminator that marks every instance of this class as the Trip kind.
        /// </summary>
        public override AttendanceSignCardType Tag { get { return AttendanceSignCardType.Trip; } }

        #region DataBase

        #region Public Method
        /// <summary>
        /// ReadV2 must read these ten fields in this same order; TimeDuration sits between EndTime
        /// and CreateTime and comes back through ReadDouble.
        /// </summary>
        public override byte[] WriteV2()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, ID);
            BaseParseUtility.WriteObject(ms, Name);
            BaseParseUtility.WriteObject(ms, Department);
            BaseParseUtility.WriteObject(ms, PersonnelID);
            BaseParseUtility.WriteObject(ms, BeginTime);
            BaseParseUtility.WriteObject(ms, EndTime);
            BaseParseUtility.WriteObject(ms, TimeDuration);
            BaseParseUtility.WriteObject(ms, CreateTime);
            BaseParseUtility.WriteObject(ms, ModifyTime);
            BaseParseUtility.WriteObject(ms, Cause);
            return ms.ToArray();
        }
        /// <summary>
        /// offSet moves past each field, leaving it just after this record, so several records can
        /// be read from one buffer one after another.
        /// </summary>
        public override void ReadV2(byte[] buffer, ref int offSet)
        {
            ID =BaseParseUtility. ReadInt32(buffer, ref offSet);
            Name = BaseParseUtility.ReadString(buffer,ref offSet);
            Department = BaseParseUtility.ReadString(buffer, ref offSet);
            PersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            BeginTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            EndTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            TimeDuration = BaseParseUtility.ReadDouble(buffer, ref offSet);
            CreateTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            ModifyTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            Cause = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// ID is not in the column list and is not set on this object afterwards. CreateTime and
        /// ModifyTime are written as the current time, not from the properties, which keep their
        /// old values.
        /// </summary>
        public override void Insert(Action<bool,string> resultAction)
        {
            Write();
            string sql = "";
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    // TimeDuration goes in unquoted and is formatted with the invariant culture,
                    // so the decimal separator inside the VALUES list is always a point.
                    sql = string.Format(@"INSERT INTO [TripRecord]
                   ([PersonnelID]
                   ,[BeginTime]
                   ,[EndTime]
                   ,[TimeDuration]
                   ,[CreateTime]
                   ,[ModifyTime]
                   ,[Cause])
             VALUES
                   ({0}
                   ,'{1}'
                   ,'{2}'
                   ,{3}
                   ,'{4}'
                   ,'{5}'
                   ,'{6}')", PersonnelID, BeginTime.ToString("yyyy-MM-dd HH:mm:ss"), EndTime.ToString("yyyy-MM-dd HH:mm:ss"), TimeDuration.ToString(CultureInfo.InvariantCulture), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlText(Cause, false));
                    break;
                case DataBaseType.MySql:
                    // Same statement as for SQL Server, but with backtick quoting and backslash
                    // escaping in Cause; 7.5 hours is written as 7.5 under any culture.
                    sql = string.Format(@"INSERT INTO `TripRecord`
                   (`PersonnelID`
                   ,`BeginTime`
                   ,`EndTime`
                   ,`TimeDuration`
                   ,`CreateTime`
                   ,`ModifyTime`
                   ,`Cause`)
             VALUES
                   ({0}
                   ,'{1}'
                   ,'{2}'
                   ,{3}
                   ,'{4}'
                   ,'{5}'
                   ,'{6}')", PersonnelID, BeginTime.ToString("yyyy-MM-dd HH:mm:ss"), EndTime.ToString("yyyy-MM-dd HH:mm:ss"), TimeDuration.ToString(CultureInfo.InvariantCulture), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlText(Cause, true));
                    break;
            }

            // erc is ignored; a null exception means success. With a null resultAction the outcome
            // is not reported.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (resultAction !=null)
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
        /// ModifyTime is set to now before Write() and the SQL, so the object and the row carry the
        /// same value; CreateTime is left out of SET.
        /// </summary>
        public override void Update(Action<bool,string> resultAction)
        {
            string sql = string.Empty;
            ModifyTime = DateTime.Now;
            Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    // TimeDuration is formatted with the invariant culture here too, so 2.25 hours
                    // stays 2.25 even where the current culture uses a comma.
                    sql = string.Format(@"
UPDATE [TripRecord]
   SET [PersonnelID] = {0}
      ,[BeginTime] = '{1}'
      ,[EndTime] = '{2}'
      ,[TimeDuration] = '{3}'
      ,[ModifyTime] = '{4}'
      ,[Cause] = '{5}'
 WHERE [ID] = {6}", PersonnelID, BeginTime.ToString("yyyy-MM-dd HH:mm:ss"), EndTime.ToString("yyyy-MM-dd HH:mm:ss"), TimeDuration.ToString(CultureInfo.InvariantCulture), ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlText(Cause, false), ID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"
UPDATE `TripRecord`
   SET `PersonnelID` = {0}
      ,`BeginTime` = '{1}'
      ,`EndTime` = '{2}'
      ,`TimeDuration` = '{3}'
      ,`ModifyTime` = '{4}'
      ,`Cause` = '{5}'
 WHERE `ID` = {6}", PersonnelID, BeginTime.ToString("yyyy-MM-dd HH:mm:ss"), EndTime.ToString("yyyy-MM-dd HH:mm:ss"), TimeDuration.ToString(CultureInfo.InvariantCulture), ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlText(Cause, true), ID);
                    break;
            }

            // A null exception reports success with an empty message; otherwise the exception's
            // Message is passed on.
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
        /// Removes the row by ID alone and does not call Write() first.
        /// </summary>
        public override void Delete(Action<bool, string> resultAction)
        {
            string sql = "";
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    sql = string.Format(@"DELETE FROM [TripRecord] WHERE [ID] = {0}", ID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"DELETE FROM `TripRecord` WHERE `ID` = {0}", ID);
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
        /// Builds a new record from the current values, TimeDuration included; the setters fire
        /// change notices on an object that has no listeners yet.
        /// </summary>
        public object Clone()
        {
            return new TripRecord() { ID = ID, PersonnelID = PersonnelID, CreateTime = CreateTime, ModifyTime = ModifyTime, BeginTime = BeginTime,EndTime = EndTime, Cause = Cause, Name = Name, Department = Department ,TimeDuration = TimeDuration};
        }

        /// <summary>
        /// Name and Department are not read from the row and stay at their defaults until the
        /// caller fills them.
        /// </summary>
        public static TripRecord FillObject(DataRow row)
        {
            TripRecord mapInfo = new TripRecord()
            {
                ID = DBHelper.GetData<int>(row["ID"]),
                PersonnelID = DBHelper.GetData<int>(row["PersonnelID"]),
                BeginTime = DBHelper.GetData<DateTime>(row["BeginTime"]),
                EndTime = DBHelper.GetData<DateTime>(row["EndTime"]),
                CreateTime = DBHelper.GetData<DateTime>(row["CreateTime"]),
                Cause = DBHelper.GetData<string>(row["Cause"]),
                TimeDuration =  DBHelper.GetData<double>(row["TimeDuration"]),
                ModifyTime = DBHelper.GetData<DateTime>(row["ModifyTime"])
            };
            return mapInfo;
        }

        private static string EscapeSqlText(string text, bool escapeBackslash)
        {
            // Null or empty text is returned unchanged; string.Format then puts nothing between
            // the quotes for a null Cause.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            // Backslashes are doubled only for MySQL, where a backslash inside a quoted string is
            // an escape character; a\b becomes a\\b.
            if (escapeBackslash)
            {
                text = text.Replace("\\", "\\\\");
            }
            // Doubling the quote keeps it inside the SQL literal: it's becomes it''s.
            return text.Replace("'", "''");
        }
        #endregion

        #endregion
    }
}
