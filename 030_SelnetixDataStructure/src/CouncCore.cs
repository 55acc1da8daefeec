/*
 * Holds data classes for an operator log, leave records, serial-port device details and an S7
 * controller and its door, mixing WPF-bindable properties, SQL persistence and a positional binary
 * format. OperatorLogInfo and AskForLeaveRecord build literal INSERT, UPDATE or DELETE text for
 * the active database type and send it through DBServiceHelper.DBService. Results come back
 * through an optional callback as a success flag and a message. SerialPortDeviceInfo, CU_S7 and
 * S7Door write their fields to a stream and read them back from a byte buffer through
 * BaseParseUtility, with a shared offset. Each reader must consume the fields in exactly the order
 * its writer produced them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using System.IO;

using System.Data;
using System.Globalization;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// One row of the OperatorLog table, bindable in the UI and able to insert itself, splitting
    /// long content across several rows.
    /// </summary>
    public class OperatorLogInfo : BaseNotifyPropertyChanged
    {
        private int m_OperatorID;

        public int OperatorID
        {
            get { return m_OperatorID; }
            set
            {
                m_OperatorID = value;
                OnPropertyChanged("OperatorID");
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
        private int m_Cmd;

        public int Cmd
        {
            get { return m_Cmd; }
            set
            {
                m_Cmd = value;
                OnPropertyChanged("Cmd");
            }
        }
        private string m_Content;

        public string Content
        {
            get { return m_Content; }
            set
            {
                m_Content = value;
                OnPropertyChanged("Content");
            }
        }
        private string m_Result;

        public string Result
        {
            get { return m_Result; }
            set
            {
                m_Result = value;
                OnPropertyChanged("Result");
                // ForegroundBrush depends on Result, so bound views are told to re-read it
                // whenever Result changes.
                OnPropertyChanged("ForegroundBrush");
            }
        }
        private string m_CmdType;

        public string CmdType
        {
            get { return m_CmdType; }
            set
            {
                m_CmdType = value;
                OnPropertyChanged("CmdType");
            }
        }
        private DateTime m_CreateDateTime;

        public DateTime CreateDateTime
        {
            get { return m_CreateDateTime; }
            set
            {
                m_CreateDateTime = value;
                OnPropertyChanged("CreateDateTime");
                // CreateDateTimeDes is computed from CreateDateTime, so it is announced here too,
                // or bound text would show the old time.
                OnPropertyChanged("CreateDateTimeDes");
            }
        }
        public string CreateDateTimeDes
        {
            get
            {
                return CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        /// <summary>
        /// Lime when Result equals the localized success text, Red for anything else, including
        /// null or a differently worded success message.
        /// </summary>
        public System.Windows.Media.SolidColorBrush ForegroundBrush
        {
            get
            {
                if (Result == LanguageManager.GetString(CommKey.Comm_Succeed)
                    || Result == LanguageManager.GetString(CommKey.Comm_Succeed))
                {
                    return System.Windows.Media.Brushes.Lime;
                }
                else
                {
                    return System.Windows.Media.Brushes.Red;
                }
            }
        }

        public int ID { get; set; }
        public int ServiceID { get; set; }
        /// <summary>
        /// Per-instance lock, so it only orders concurrent Insert calls made on this same object,
        /// not inserts from different OperatorLogInfo instances.
        /// </summary>
        private object insert_lock = new object();

        /// <summary>
        /// Prepares text for placement inside single-quoted SQL literals by doubling each single
        /// quote; null passes through as null. Shared with AskForLeaveRecord for its Cause column.
        /// </summary>
        internal static string EscapeSqlText(string value)
        {
            if (value == null) return null;
            // MySQL treats a backslash as an escape inside string literals, so backslashes are
            // doubled first on that database only; for example a\b'c becomes a\\b''c on MySQL and
            // a\b''c elsewhere.
            if (DBServiceHelper.CurrentDBType == DataBaseType.MySql)
            {
                value = value.Replace("\\", "\\\\");
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Builds one batch of INSERT statements, one per content chunk, and runs it as a single
        /// non-query; resultAction, if given, receives true and an empty message, or false and the
        /// exception message.
        /// </summary>
        public void Insert(Action<bool, string> resultAction)
        {
            lock (insert_lock)
            {
                // Cmd is stored as an 8-character upper-case hex string, for example 255 becomes
                // FF and then 000000FF; a negative value already formats to 8 digits, so -1 gives
                // FFFFFFFF.
                string tmpMsgID = this.Cmd.ToString("X").PadLeft(8, '0');

                List<string> tmpContentLis = new List<string>();
                // Content up to 500 characters, including null and empty, stays in one row; only
                // longer text is cut into 500-character pieces.
                if (this.Content != null && this.Content.Length > 500)
                {
                    int tmpTimes = 500;
                    int tmpCount = 0;
                    // Ceiling division for the chunk count: 1000 characters give exactly 2, while
                    // 1200 give 1200 / 500 + 1 = 3.
                    if ((this.Content.Length % tmpTimes) == 0)
                    {
                        tmpCount = this.Content.Length / tmpTimes;
                    }
                    else
                    {
                        tmpCount = (this.Content.Length / tmpTimes) + 1;
                    }
                    for (int i = 0; i < tmpCount; i++)
                    {
                        // Shortens only the last piece to what remains. For 1200 characters, i = 2
                        // gives 1000 + 500 > 1200, so the length becomes 1200 - 1000 = 200 and the
                        // pieces are [0,500), [500,1000) and [1000,1200).
                        if (((i * 500) + tmpTimes) > this.Content.Length)
                        {
                            tmpTimes = this.Content.Length - (i * tmpTimes);
                        }
                        else
                        {
                            tmpTimes = 500;
                        }
                        // Each piece goes to the front of the list, so statements are emitted last
                        // piece first; for 1200 characters the order is the 200-character tail,
                        // then 500..999, then 0..499.
                        tmpContentLis.Insert(0, this.Content.Substring(i * 500, tmpTimes));
                    }
                }
                else
                {
                    // A null Content ends up as an empty quoted value, because EscapeSqlText
                    // returns null and string.Format renders a null argument as empty text.
                    tmpContentLis.Add(this.Content);
                }

                StringBuilder tmpSb = new StringBuilder();

                // SQL Server, Access and any unlisted database type share the bracket-quoted form;
                // only MySQL gets backtick identifiers. Both branches produce the same columns and
                // values.
                switch (DBServiceHelper.CurrentDBType)
                {
                    case DataBaseType.SqlServer:
                    case DataBaseType.Access:
                    default:
                        {
                            tmpContentLis.ForEach(c =>
                            {
                                string tmpSql = string.Format(@"INSERT INTO [OperatorLog]
                           ([OperatorID]
                           ,[Name]
                           ,[Cmd]
                           ,[Content]
                           ,[CreateDateTime]
                           ,[ResultCode]
                           ,[Type])
                     VALUES
                           ({0}
                           ,'{1}'
                           ,'{2}'
                           ,'{3}'
                           ,'{4}'
                           ,'{5}'
                           ,'{6}');"
                                    , this.OperatorID, EscapeSqlText(this.Name)
                                    , tmpMsgID, EscapeSqlText(c)
                                    , this.CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlText(this.Result), EscapeSqlText(this.CmdType));
                                // Each statement ends with a semicolon and its own line, so all
                                // chunks run together as one multi-statement command.
                                tmpSb.AppendLine(tmpSql);
                            });
                        } break;
                    case DataBaseType.MySql:
                        {
                            tmpContentLis.ForEach(c =>
                            {
                                string tmpSql = string.Format(@"INSERT INTO `OperatorLog`
                           (`OperatorID`
                           ,`Name`
                           ,`Cmd`
                           ,`Content`
                           ,`CreateDateTime`
                           ,`ResultCode`
                           ,`Type`)
                     VALUES
                           ({0}
                           ,'{1}'
                           ,'{2}'
                           ,'{3}'
                           ,'{4}'
                           ,'{5}'
                           ,'{6}');"
                                    , this.OperatorID, EscapeSqlText(this.Name)
                                    , tmpMsgID, EscapeSqlText(c)
                                    , this.CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlText(this.Result), EscapeSqlText(this.CmdType));
                                tmpSb.AppendLine(tmpSql);
                            });
                        } break;
                }
                // A single call sends every chunk, so one failure reports one error message for
                // the whole batch, not per chunk.
                DBServiceHelper.DBService.ExcuteSqlNonQuery(tmpSb.ToString(), (erc, exception) =>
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
                }, false);
            }
        }

        public OperatorLogInfo()
        {
        }

        /// <summary>
        /// 插入但不开启线程
        /// </summary>
        /// <param name="log"></param>
        public static void InsertLog(OperatorLog log)
        {
            // A null log is ignored. Otherwise its fields are copied onto a new OperatorLogInfo
            // and inserted with no callback, so success or failure is not reported back.
            if (log == null) return;
            var tmpInfo = new OperatorLogInfo()
            {
                Cmd = log.CMD,
                Content = log.Content,
                OperatorID = log.OperatorID,
                Name = log.OperatorName,
                CreateDateTime = log.CreateTime,
                Result = log.Result,
                CmdType = log.CMDType,
            };
            // Insert takes the per-instance lock of this brand-new object, so nothing here orders
            // it against other InsertLog calls.
            tmpInfo.Insert(null);
        }

        /// <summary>
        /// With a null operator every field keeps its default, so OperatorID and ServiceID stay 0
        /// and Name stays null.
        /// </summary>
        public OperatorLogInfo(Operator curOperator)
        {
            if (curOperator != null)
            {
                this.OperatorID = curOperator.ID;
                this.Name = curOperator.Name;
                // ServiceID is given the same value as the operator's ID.
                this.ServiceID = this.OperatorID;
            }
        }
    }

    /// <summary>
    /// A leave request for one person, with a colour and text for display, a positional binary
    /// form, SQL insert, update and delete, and construction from a query result row.
    /// </summary>
    public class AskForLeaveRecord : BaseTagRecord, ICloneable
    {
        private AskForLeaveType m_Type;

        public AskForLeaveType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // TypeDes and TypeBrush are both derived from Type, so both are announced whenever
                // the leave type changes.
                OnPropertyChanged("Type");
                OnPropertyChanged("TypeDes");
                OnPropertyChanged("TypeBrush");
            }
        }

        /// <summary>
        /// Leave types map to four colours: Lime for paid, year, time-off-in-lieu and other leave,
        /// Orange for marriage, maternity and accompanying leave, Red for casual, sick and
        /// bereavement leave.
        /// </summary>
        public System.Windows.Media.SolidColorBrush TypeBrush
        {
            get
            {
                switch (Type)
                {
                    case AskForLeaveType.PaidLeave:
                    case AskForLeaveType.YearLeave:
                    case AskForLeaveType.TakeWorkingDaysOff:
                    case AskForLeaveType.OtherLeave:
                        {
                            return System.Windows.Media.Brushes.Lime;
                        }
                    case AskForLeaveType.MarriageLeave:
                    case AskForLeaveType.MaternityLeave:
                    case AskForLeaveType.AccompanyMaternityLeave:
                        {
                            return System.Windows.Media.Brushes.Orange;
                        }
                    case AskForLeaveType.CasualLeave:
                    case AskForLeaveType.SickLeave:
                    case AskForLeaveType.BereavementLeave:
                        {
                            return System.Windows.Media.Brushes.Red;
                        }
                    // Any other value, including an integer cast from the database or a buffer
                    // that matches no listed member, falls back to Blue.
                    default:
                        {
                            return System.Windows.Media.Brushes.Blue;
                        }
                }

            }
        }

        public string TypeDes
        {
            get
            {
                // The display text is looked up by the enum value, so it follows the current
                // language of LanguageManager.
                return LanguageManager.GetString(this.Type);
            }
        }

        private DateTime m_BeginTime;

        public DateTime BeginTime
        {
            get { return m_BeginTime; }
            set
            {
                m_BeginTime = value;
                OnPropertyChanged("BeginTime");
                OnPropertyChanged("BeginTimeDes");
            }
        }

        public string BeginTimeDes
        {
            get
            {
                return this.BeginTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        private DateTime m_EndTime;

        public DateTime EndTime
        {
            get { return m_EndTime; }
            set
            {
                m_EndTime = value;
                OnPropertyChanged("EndTime");
                OnPropertyChanged("EndTimeDes");
            }
        }

        public string EndTimeDes
        {
            get
            {
                return this.EndTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        private double m_TimeDuration;
        public double TimeDuration
        {
            get { return m_TimeDuration; }
            set
            {
                m_TimeDuration = value;
                OnPropertyChanged("TimeDuration");
            }
        }

        public AskForLeaveRecord()
        {

        }

        /// <summary>
        /// Fixed discriminator identifying this record kind, reported regardless of the record's
        /// data.
        /// </summary>
        public override AttendanceSignCardType Tag
        {
            get { return AttendanceSignCardType.AskForLeave; }
        }

        /// <summary>
        /// Writes eleven fields in a fixed order with no field names or count, so ReadV2 must read
        /// the same types in the same order. The leave type is written as an int so it can be cast
        /// back from ReadInt32.
        /// </summary>
        public override byte[] WriteV2()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, this.ID);
            BaseParseUtility.WriteObject(stream, this.PersonnelID);
            BaseParseUtility.WriteObject(stream, this.Name);
            BaseParseUtility.WriteObject(stream, this.Department);

            BaseParseUtility.WriteObject(stream, (int)this.Type);
            BaseParseUtility.WriteObject(stream, this.BeginTime);
            BaseParseUtility.WriteObject(stream, this.EndTime);
            BaseParseUtility.WriteObject(stream, this.TimeDuration);
            BaseParseUtility.WriteObject(stream, this.CreateTime);
            BaseParseUtility.WriteObject(stream, ModifyTime);
            BaseParseUtility.WriteObject(stream, Cause);
            return stream.ToArray();
        }

        /// <summary>
        /// Reads from offSet and leaves it just past Cause, so a caller can go on parsing whatever
        /// follows in the same buffer.
        /// </summary>
        public override void ReadV2(byte[] buffer, ref int offSet)
        {
            this.ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.PersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Name = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Department = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Type = (AskForLeaveType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.BeginTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            this.EndTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            this.TimeDuration = BaseParseUtility.ReadDouble(buffer, ref offSet);

            this.CreateTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            this.ModifyTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            this.Cause = BaseParseUtility.ReadString(buffer, ref offSet);
        }


        /// <summary>
        /// Inserts without an ID value, stamps CreateTime and ModifyTime with the current clock
        /// time, and does not copy those times back onto this object.
        /// </summary>
        public override void Insert(Action<bool, string> resultAction)
        {
            // Write runs before the SQL is built, in both Insert and Update.
            this.Write();

            string tmpSql = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    {
                        // TimeDuration is formatted with the invariant culture so the decimal
                        // separator is always a dot; 1.5 stays 1.5 instead of becoming 1,5 under a
                        // comma culture and breaking the numeric literal.
                        tmpSql = string.Format(@"INSERT INTO [AskForLeaveRecord]
                       ([PersonnelID]
                       ,[Type]
                       ,[BeginTime]
                       ,[EndTime]
                       ,[TimeDuration]
                       ,[CreateTime]
                       ,[ModifyTime]
                       ,[Cause])
                 VALUES
                       ({0}
                       ,{1}
                       ,'{2}'
                       ,'{3}'
                       ,{4}
                       ,'{5}'
                       ,'{6}'
                       ,'{7}')",
                         this.PersonnelID,
                        (int)this.Type, this.BeginTime.ToString("yyyy-MM-dd HH:mm:ss"),
                        this.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), this.TimeDuration.ToString(CultureInfo.InvariantCulture), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), OperatorLogInfo.EscapeSqlText(this.Cause)
                        );
                    }
                    break;
                case DataBaseType.MySql:
                    {
                        tmpSql = string.Format(@"INSERT INTO `AskForLeaveRecord`
                       (`PersonnelID`
                       ,`Type`
                       ,`BeginTime`
                       ,`EndTime`
                       ,`TimeDuration`
                       ,`CreateTime`
                       ,`ModifyTime`
                       ,`Cause`)
                 VALUES
                       ({0}
                       ,{1}
                       ,'{2}'
                       ,'{3}'
                       ,{4}
                       ,'{5}'
                       ,'{6}'
                       ,'{7}')",
                        this.PersonnelID,
                        (int)this.Type, this.BeginTime.ToString("yyyy-MM-dd HH:mm:ss"),
                        this.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), this.TimeDuration.ToString(CultureInfo.InvariantCulture), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), OperatorLogInfo.EscapeSqlText(this.Cause)
                        );
                    }
                    break;
            }
            // The SQL Server, Access and MySQL texts differ only in identifier quoting; the
            // callback contract is the same as OperatorLogInfo.Insert.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(tmpSql, (erc, exception) =>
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
            }, false);
        }

        /// <summary>
        /// Rewrites every editable column of the row whose ID matches this object, leaving
        /// CreateTime untouched.
        /// </summary>
        public override void Update(Action<bool, string> resultAction)
        {
            string tmpSql = string.Empty;
            // ModifyTime is set before the SQL is built, so the object and the stored row carry
            // the same modification time.
            this.ModifyTime = DateTime.Now;
            this.Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    {
                        tmpSql = string.Format(@"
    UPDATE [AskForLeaveRecord]
       SET [PersonnelID] = {0}
          ,[Type] = {1}
          ,[BeginTime] = '{2}'
          ,[EndTime] = '{3}'
          ,[TimeDuration] = {4}
          ,[ModifyTime] = '{5}'
          ,[Cause] = '{6}'
     WHERE [ID] = {7}",
                        this.PersonnelID, (int)this.Type, this.BeginTime.ToString("yyyy-MM-dd HH:mm:ss"), this.EndTime.ToString("yyyy-MM-dd HH:mm:ss"),
                        this.TimeDuration.ToString(CultureInfo.InvariantCulture), this.ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"), OperatorLogInfo.EscapeSqlText(this.Cause), this.ID);
                    }
                    break;
                case DataBaseType.MySql:
                    {
                        tmpSql = string.Format(@"
    UPDATE `AskForLeaveRecord`
       SET `PersonnelID` = {0}
          ,`Type` = {1}
          ,`BeginTime` = '{2}'
          ,`EndTime` = '{3}'
          ,`TimeDuration` = {4}
          ,`ModifyTime` = '{5}'
          ,`Cause` = '{6}'
     WHERE `ID` = {7}",
                        this.PersonnelID, (int)this.Type, this.BeginTime.ToString("yyyy-MM-dd HH:mm:ss"), this.EndTime.ToString("yyyy-MM-dd HH:mm:ss"),
                        this.TimeDuration.ToString(CultureInfo.InvariantCulture), this.ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"), OperatorLogInfo.EscapeSqlText(this.Cause), this.ID);
                    }
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(tmpSql, (erc, ex) =>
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
            }, false);
        }

        /// <summary>
        /// Removes the row by ID alone; an ID that matches no row is still reported as success,
        /// because only an exception marks failure.
        /// </summary>
        public override void Delete(Action<bool, string> resultAction)
        {
            string tmpSql = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    {
                        tmpSql = string.Format(@"DELETE FROM [AskForLeaveRecord] WHERE [ID] = {0}", this.ID);
                    }
                    break;
                case DataBaseType.MySql:
                    {
                        tmpSql = string.Format(@"DELETE FROM `AskForLeaveRecord` WHERE `ID` = {0}", this.ID);
                    }
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(tmpSql, (erc, exception) =>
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
            }, false);
        }

        #region ICloneable 成员

        /// <summary>
        /// Returns a new record built from eleven properties; Type goes through its setter, so the
        /// copy raises its own change notifications as it is built.
        /// </summary>
        public object Clone()
        {
            return new AskForLeaveRecord()
            {
                ID = this.ID,
                PersonnelID = this.PersonnelID,
                CreateTime = this.CreateTime,
                ModifyTime = this.ModifyTime,
                Type = this.Type,
                BeginTime = this.BeginTime,
                EndTime = this.EndTime,
                Cause = this.Cause,
                Name = this.Name,
                Department = this.Department,
                TimeDuration = this.TimeDuration
            };
        }

        #endregion

        /// <summary>
        /// Builds a record from a query row, converting each named column with DBHelper.GetData.
        /// Name and Department are not read from the row and stay unset.
        /// </summary>
        public static AskForLeaveRecord FillObject(DataRow row)
        {
            AskForLeaveRecord tmpResult = new AskForLeaveRecord()
            {
                ID = DBHelper.GetData<int>(row["ID"]),
                PersonnelID = DBHelper.GetData<int>(row["PersonnelID"]),
                Type = DBHelper.GetData<AskForLeaveType>(row["Type"]),
                BeginTime = DBHelper.GetData<DateTime>(row["BeginTime"]),
                EndTime = DBHelper.GetData<DateTime>(row["EndTime"]),
                CreateTime = DBHelper.GetData<DateTime>(row["CreateTime"]),
                Cause = DBHelper.GetData<string>(row["Cause"]),
                TimeDuration = DBHelper.GetData<double>(row["TimeDuration"]),
                ModifyTime = DBHelper.GetData<DateTime>(row["ModifyTime"])
            };
            return tmpResult;
        }
    }
    /// <summary>
    /// Device details serialized as a positional record: the type, then serial number, MAC, model,
    /// address and version.
    /// </summary>
    public class SerialPortDeviceInfo : BaseNotifyPropertyChanged, IStructSerializable
    {
        public ObjectType TypeID { get; set; }

        private string m_SerialNumber;

        public string SerialNumber
        {
            get { return m_SerialNumber; }
            set
            {
                m_SerialNumber = value;
                OnPropertyChanged("SerialNumber");
            }
        }

        private string m_MAC;

        public string MAC
        {
            get { return m_MAC; }
            set
            {
                m_MAC = value;
                OnPropertyChanged("MAC");
            }
        }

        private string m_Model;

        public string Model
        {
            get { return m_Model; }
            set
            {
                m_Model = value;
                OnPropertyChanged("Model");
            }
        }

        private int m_Address;

        public int Address
        {
            get { return m_Address; }
            set
            {
                m_Address = value;
                OnPropertyChanged("Address");
            }
        }

        private string m_Version;

        public string Version
        {
            get { return m_Version; }
            set
            {
                m_Version = value;
                OnPropertyChanged("Version");
            }
        }

        #region IStructSerializable 成员

        public byte[] Write()
        {
            MemoryStream tmpStream = new MemoryStream();

            // TypeID is written through the generic writer, and Read takes it back as an Int32
            // cast to ObjectType, so both sides must agree on a 4-byte encoding for the enum.
            BaseParseUtility.WriteObject<ObjectType>(tmpStream, this.TypeID);
            BaseParseUtility.WriteObject(tmpStream, this.SerialNumber);
            BaseParseUtility.WriteObject(tmpStream, this.MAC);
            BaseParseUtility.WriteObject(tmpStream, this.Model);
            BaseParseUtility.WriteObject(tmpStream, this.Address);
            BaseParseUtility.WriteObject(tmpStream, this.Version);

            return tmpStream.ToArray();
        }

        /// <summary>
        /// Must consume fields in the same order Write produced them; offSet ends just past
        /// Version.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.TypeID = (ObjectType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.SerialNumber = BaseParseUtility.ReadString(buffer, ref offSet);
            this.MAC = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Model = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Address = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Version = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        #endregion
    }


    #region CU类

    /// <summary>
    /// Controller device of S7 type. It adds password and mode settings to the MJNetDevice
    /// serialized form and derives a system password from the serial number.
    /// </summary>
    public class CU_S7 : MJNetDevice
    {

        public override ObjectType ObjectType
        {
            get { return ObjectType.S7; }
        }

        public override ObjectType DoorType
        {
            get { return ObjectType.S7Door; }
        }

        /// <summary>
        /// 通讯密码
        /// </summary>
        public string CommPassword { get; set; }
        /// <summary>
        /// Starts with a built-in value, which ReadRestData replaces with whatever the buffer
        /// holds.
        /// </summary>
        private string m_CommunicationPwd = "123456";
        /// <summary>
        /// 通讯密码
        /// </summary>
        public string CommunicationPwd
        {
            get
            {
                return m_CommunicationPwd;
            }
            set
            {
                m_CommunicationPwd = value;
            }
        }
        /// <summary>
        /// 系统密码
        /// </summary>
        public string SysPassword { get; set; }
        /// <summary>
        /// 开锁密码
        /// </summary>
        public string CodePassword { get; set; }
        /// <summary>
        /// 是否使用读卡器
        /// </summary>
        public bool UseReadCardMachine { get; set; }
        /// <summary>
        /// 作为客户端工作而不是服务器
        /// </summary>
        public bool IsClientMode { get; set; }

        /// <summary>
        /// The base fields come first, then the six S7 fields in order; ReadRestData mirrors this
        /// order exactly.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
            BaseParseUtility.WriteObject(stream, this.CommPassword);
            BaseParseUtility.WriteObject(stream, this.CommunicationPwd);
            BaseParseUtility.WriteObject(stream, this.SysPassword);
            BaseParseUtility.WriteObject(stream, this.CodePassword);
            BaseParseUtility.WriteObject(stream, this.UseReadCardMachine);
            BaseParseUtility.WriteObject(stream, this.IsClientMode);
        }

        /// <summary>
        /// Calls the base reader first, so offSet already points at the S7 fields when the
        /// passwords are read.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
            this.CommPassword = BaseParseUtility.ReadString(fullData, ref offSet);
            this.CommunicationPwd = BaseParseUtility.ReadString(fullData, ref offSet);
            this.SysPassword = BaseParseUtility.ReadString(fullData, ref offSet);
            this.CodePassword = BaseParseUtility.ReadString(fullData, ref offSet);
            // Each flag is read only if bytes remain. A buffer that ends after CodePassword still
            // parses, and the flag keeps its current value.
            if (fullData.Length > offSet)
            {
                this.UseReadCardMachine = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            }
            if (fullData.Length > offSet)
            {
                this.IsClientMode = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            }
        }

        /// <summary>
        /// Builds a six-character string from the characters at positions 2, 5, 6, 7, 10 and 11 of
        /// the serial number; for ABCDEFGHIJKL that gives CFGHKL.
        /// </summary>
        public static string GetSysPassword(MJNetDevice s7)
        {
            string tmpPassword = string.Empty;
            // A null device, a blank serial, or one shorter than 12 characters gives an empty
            // string; with 12 or more characters index 11 always exists.
            if (s7 != null && !string.IsNullOrWhiteSpace(s7.SerialNumber)
                && s7.SerialNumber.Length >= 12)
            {
                tmpPassword += s7.SerialNumber[2];
                tmpPassword += s7.SerialNumber[5];
                tmpPassword += s7.SerialNumber[6];
                tmpPassword += s7.SerialNumber[7];
                tmpPassword += s7.SerialNumber[10];
                tmpPassword += s7.SerialNumber[11];
            }
            return tmpPassword;
        }
    }

    #endregion

    #region Door

    /// <summary>
    /// Door of an S7 controller. It has opening timing, format and language codes, allowed time
    /// intervals, holidays and weekend settings, all added to the Door serialized form.
    /// </summary>
    public class S7Door : Door
    {
        /// <summary>
        /// Lists start empty or pre-filled so WriteRestData can enumerate them without null checks
        /// on a newly built door.
        /// </summary>
        public S7Door()
        {
            this.PermitInterval = new List<DK402TimeInterval>();
            this.Holidays = new List<DateTime>();
            this.WeekHoliday = new List<int>();
            //默认6秒
            this.OpenDoorSecond = 6;
            //默认报警2秒
            this.AlarmSecond = 2;
            // The default codes for opening mode, data format, language, display and safe mode are
            // stored as given; ReadRestData overwrites them when loading.
            this.OpenDoorMode = 50;
            this.WiegandType = 48;
            this.Language = 48;
            this.LCD = 37;
            this.SafeMode = 48;
            //默认添加几个节假日
            this.Holidays.Add(new DateTime(DateTime.Now.Year, 1, 1));
            // Along with the add above, eight dates go in: January 1 to 2, May 1 to 3 and October
            // 1 to 3, all in the year current when the door is constructed.
            this.Holidays.Add(new DateTime(DateTime.Now.Year, 1, 2));
            this.Holidays.Add(new DateTime(DateTime.Now.Year, 5, 1));
            this.Holidays.Add(new DateTime(DateTime.Now.Year, 5, 2));
            this.Holidays.Add(new DateTime(DateTime.Now.Year, 5, 3));
            this.Holidays.Add(new DateTime(DateTime.Now.Year, 10, 1));
            this.Holidays.Add(new DateTime(DateTime.Now.Year, 10, 2));
            this.Holidays.Add(new DateTime(DateTime.Now.Year, 10, 3));
        }
        public override ObjectType ObjectType
        {
            get { return ObjectType.S7Door; }
        }

        public override ObjectType DeviceType
        {
            get { return ObjectType.S7; }
        }
        /// <summary>
        /// 有效开门秒
        /// </summary>
        public byte OpenDoorSecond { get; set; }
        /// <summary>
        /// 开门方式
        /// </summary>
        public byte OpenDoorMode { get; set; }
        /// <summary>
        /// 报警秒
        /// </summary>
        public byte AlarmSecond { get; set; }
        /// <summary>
        /// 启用胁迫码
        /// </summary>
        public bool UseSafeMode { get; set; }
        /// <summary>
        /// 门监视
        /// </summary>
        public bool DoorStateMonitor { get; set; }

        /// <summary>
        /// 数据格式
        /// </summary>
        public int WiegandType { get; set; }

        /// <summary>
        /// 语言
        /// </summary>
        public int Language { get; set; }
        /// <summary>
        /// 允许进入时间段
        /// </summary>
        public List<DK402TimeInterval> PermitInterval { get; set; }

        /// <summary>
        /// 节假日
        /// </summary>
        public List<DateTime> Holidays { get; set; }

        /// <summary>
        /// 周末
        /// </summary>
        public List<int> WeekHoliday { get; set; }

        /// <summary>
        /// 节假日功能(0：继续执行周功能。1：执行星期天功能。2：关闭功能。
        /// 3：不开门。)
        /// </summary>
        public int HolidayFuncMode { get; set; }

        /// <summary>
        /// 是否使用周末功能
        /// </summary>
        public bool UseWeekendFunc { get; set; }

        /// <summary>
        /// 显示屏模式
        /// </summary>
        public byte LCD { get; set; }

        /// <summary>
        /// Free text stored with the door's serialized data, between LCD and CardLoseEfficacyTime.
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 卡失效时间
        /// </summary>
        public TimeSpan CardLoseEfficacyTime { get; set; }
        /// <summary>
        /// 安全模式
        /// </summary>
        public int SafeMode { get; set; }

        /// <summary>
        /// Field order after the base data is fixed and must match ReadRestData exactly, including
        /// each field's width: byte, bool, int and the list formats.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
            BaseParseUtility.WriteObject(stream, this.OpenDoorSecond);
            BaseParseUtility.WriteObject(stream, this.OpenDoorMode);
            BaseParseUtility.WriteObject(stream, this.AlarmSecond);
            BaseParseUtility.WriteObject(stream, this.UseSafeMode);
            BaseParseUtility.WriteObject(stream, this.DoorStateMonitor);
            BaseParseUtility.WriteObject(stream, this.WiegandType);
            BaseParseUtility.WriteObject(stream, this.Language);
            // Time intervals go through the class-list writer, which serializes each
            // DK402TimeInterval item.
            BaseParseUtility.WriteClassList<List<DK402TimeInterval>, DK402TimeInterval>(stream, this.PermitInterval);

            // Holidays are written as an explicit count followed by each date, rather than through
            // the generic list writer used for WeekHoliday, so the reader loops over the count.
            BaseParseUtility.WriteObject(stream, this.Holidays.Count);
            this.Holidays.ForEach(c =>
            {
                BaseParseUtility.WriteObject(stream, c);
            });
            // The weekend day numbers use the generic list writer and must be read with the
            // matching ReadObject of List of int.
            BaseParseUtility.WriteObject<List<int>, int>(stream, this.WeekHoliday);
            BaseParseUtility.WriteObject(stream, this.HolidayFuncMode);
            BaseParseUtility.WriteObject(stream, this.UseWeekendFunc);

            BaseParseUtility.WriteObject(stream, this.LCD);
            BaseParseUtility.WriteObject(stream, this.Content);
            BaseParseUtility.WriteObject<TimeSpan>(stream, this.CardLoseEfficacyTime);
            BaseParseUtility.WriteObject(stream, this.SafeMode);
        }

        /// <summary>
        /// Calls the base reader first, then reads the door fields in the order WriteRestData wrote
        /// them.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
            // Fresh lists replace the constructor defaults, so the eight preset holidays are not
            // kept in front of the loaded ones.
            this.PermitInterval = new List<DK402TimeInterval>();
            this.Holidays = new List<DateTime>();

            this.OpenDoorSecond = BaseParseUtility.ReadByte(fullData, ref offSet);
            this.OpenDoorMode = BaseParseUtility.ReadByte(fullData, ref offSet);
            this.AlarmSecond = BaseParseUtility.ReadByte(fullData, ref offSet);
            this.UseSafeMode = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.DoorStateMonitor = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.WiegandType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.Language = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.PermitInterval = BaseParseUtility.ReadClassList<List<DK402TimeInterval>, DK402TimeInterval>(fullData, ref offSet);

            // The stored count drives the loop; a count of 0 leaves Holidays empty instead of
            // null.
            int tmpHolidaysCount = BaseParseUtility.ReadInt32(fullData, ref offSet);
            for (int i = 0; i < tmpHolidaysCount; i++)
            {
                this.Holidays.Add(BaseParseUtility.ReadDateTime(fullData, ref offSet));
            }
            // Replaces the whole WeekHoliday list with the one read from the buffer.
            this.WeekHoliday = BaseParseUtility.ReadObject<List<int>, int>(fullData, ref offSet);
            this.HolidayFuncMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.UseWeekendFunc = BaseParseUtility.ReadBoolean(fullData, ref offSet);

            this.LCD = BaseParseUtility.ReadByte(fullData, ref offSet);
            this.Content = BaseParseUtility.ReadString(fullData, ref offSet);
            this.CardLoseEfficacyTime = BaseParseUtility.ReadObject<TimeSpan>(fullData, ref offSet);
            // SafeMode is read only if bytes remain. A shorter buffer keeps the current value,
            // which on a newly constructed door is the constructor default.
            if (fullData.Length > offSet)
            {
                this.SafeMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            }
        }

    }

    #endregion
}
