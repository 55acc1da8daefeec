/*
 * Represents a patrol check-in record: who checked in, for which user group and door, when, and
 * with which cause code, plus display strings for binding. The record moves between a byte buffer
 * (Read and Write, in matching order) and the PatrolSignCard table (FillObject, Insert, Update,
 * Delete). In the table the door identity is split into DoorTypeID and DoorID columns and rebuilt
 * on load. CreateTime and ModifyTime are stamped from the local clock at insert and update time
 * rather than taken from the properties. Each SQL command chooses bracket or backtick quoting by
 * DBServiceHelper.CurrentDBType and reports its outcome through an optional callback.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    public class PatrolSignCard : BaseNotifyPropertyChanged,IStructSerializable
    {
        #region Fields

        private int m_ID;

        private int m_PersonnelID;

        private int m_UserGroup;

        /// <summary>
        /// Door identity; in the database it is stored as its TypeID and ID in two separate
        /// columns.
        /// </summary>
        private IdentityGUID m_DoorGuid;

        private DateTime m_SignCardTime;

        private DateTime m_CreateTime;

        /// <summary>
        /// Filled only from the database; Read and Write skip it.
        /// </summary>
        private DateTime m_ModifyTime;

        /// <summary>
        /// Numeric cause code; CauseDes turns it into text via SignCardCauseType.
        /// </summary>
        private int m_Cause;

        

        /// <summary>
        /// The two name fields, Department and DoorLocation are display data set by callers; none
        /// of them is serialized or stored by this class.
        /// </summary>
        private string m_PersonnelName;

        private string m_UserGroupName;
        

        #endregion

        #region Ctor

        /// <summary>
        /// Leaves every field at its default; DoorGuid stays unset until Read, FillObject or a
        /// caller assigns it, and Insert and Update read its TypeID and ID.
        /// </summary>
        public PatrolSignCard()
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// 主键
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            set
            {
                m_ID = value;
                OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// 人员ID
        /// </summary>
        public int PersonnelID
        {
            get { return m_PersonnelID; }
            set
            {
                m_PersonnelID = value;
                OnPropertyChanged("PersonnelID");
            }
        }

        /// <summary>
        /// 工作组ID
        /// </summary>
        public int UserGroup
        {
            get { return m_UserGroup; }
            set
            {
                m_UserGroup = value;
                OnPropertyChanged("UserGroup");
            }
        }

        /// <summary>
        /// 门GUID
        /// </summary>
        public IdentityGUID DoorGuid
        {
            get { return m_DoorGuid; }
            set
            {
                m_DoorGuid = value;
                OnPropertyChanged("DoorGuid");
            }
        }

        /// <summary>
        /// 打卡时间
        /// </summary>
        public DateTime SignCardTime
        {
            get { return m_SignCardTime; }
            set
            {
                m_SignCardTime = value;
                OnPropertyChanged("SignCardTime");
                // SignCardTimeDes is derived from SignCardTime, so bound views are told to refresh
                // it too.
                OnPropertyChanged("SignCardTimeDes");
            }
        }

        /// <summary>
        /// 打卡时间显示用
        /// </summary>
        public string SignCardTimeDes
        {
            get { return SignCardTime.ToString("yyyy-MM-dd :HH:mm:ss"); }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return m_CreateTime; }
            set
            {
                m_CreateTime = value;
                OnPropertyChanged("CreateTime");
                OnPropertyChanged("CreateTimeDes");
            }
        }

        /// <summary>
        /// 创建时间显示用
        /// </summary>
        public string CreateTimeDes
        {
            get { return CreateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifyTime
        {
            get { return m_ModifyTime; }
            set
            {
                m_ModifyTime = value;
                OnPropertyChanged("ModifyTime");
            }
        }

        /// <summary>
        /// 未巡原因ID
        /// </summary>
        public int Cause
        {
            get { return m_Cause; }
            set
            {
                m_Cause = value;
                OnPropertyChanged("Cause");
                // Raises CauseDes as well, because that text is computed from Cause.
                OnPropertyChanged("CauseDes");
            }
        }

        /// <summary>
        /// 人员名称
        /// </summary>
        public string PersonnelName
        {
            get { return m_PersonnelName; }
            set
            {
                m_PersonnelName = value;
                OnPropertyChanged("PersonnelName");
            }
        }

        /// <summary>
        /// 工作组名称
        /// </summary>
        public string UserGroupName
        {
            get { return m_UserGroupName; }
            set
            {
                m_UserGroupName = value;
                OnPropertyChanged("UserGroupName");
            }
        }

        /// <summary>
        /// 未巡原因文字显示
        /// </summary>
        public string CauseDes
        {
            // Casts the stored integer to SignCardCauseType and looks up its text through
            // LanguageManager; the cast succeeds even for a number with no named member.
            get { return LanguageManager.GetString((SignCardCauseType)Cause); }
        }

        private string m_Department;

        private string m_DoorLocation;

        public string Department 
        {
            get { return m_Department; }
            set
            {
                m_Department = value;
                OnPropertyChanged("Department");
            }
        }

        public string DoorLocation
        {
            get { return m_DoorLocation; }
            set
            {
                m_DoorLocation = value;
                OnPropertyChanged("DoorLocation");
            }
        }
        #endregion

        #region IStructSerializable 成员

        /// <summary>
        /// Reads ID, PersonnelID, UserGroup, DoorGuid, SignCardTime, CreateTime and Cause in that
        /// order, advancing offSet past each. ModifyTime and the display-only fields are not in the
        /// buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            PersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            UserGroup = BaseParseUtility.ReadInt32(buffer, ref offSet);
            DoorGuid = BaseParseUtility.ReadObject<IdentityGUID>(buffer, ref offSet);
            SignCardTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            CreateTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            Cause = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        /// <summary>
        /// Must write exactly the fields Read consumes, in the same order, or Read will misalign
        /// every field after the change.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, ID);
            BaseParseUtility.WriteObject(ms, PersonnelID);
            BaseParseUtility.WriteObject(ms, UserGroup);
            BaseParseUtility.WriteObject(ms, DoorGuid);
            BaseParseUtility.WriteObject(ms, SignCardTime);
            BaseParseUtility.WriteObject(ms, CreateTime);
            BaseParseUtility.WriteObject(ms, Cause);
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a record from a PatrolSignCard row; the name and display fields stay null for the
        /// caller to fill.
        /// </summary>
        public static PatrolSignCard FillObject(DataRow row)
        {
            var patrolSignCard = new PatrolSignCard();
            patrolSignCard.ID = DBHelper.GetData<int>(row["ID"]);
            patrolSignCard.PersonnelID = DBHelper.GetData<int>(row["PersonnelID"]);
            patrolSignCard.UserGroup= DBHelper.GetData<int>(row["UserGroup"]);
            var doorTypeID = DBHelper.GetData<int>(row["DoorTypeID"]);
            var doorID = DBHelper.GetData<int>(row["DoorID"]);
            // The door identity is rebuilt from its two stored parts with the third argument fixed
            // at 0. For example, DoorTypeID 3 and DoorID 12 become new IdentityGUID((ObjectType)3,
            // 12, 0).
            patrolSignCard.DoorGuid = new IdentityGUID((ObjectType)doorTypeID,doorID,0);
            patrolSignCard.SignCardTime = DBHelper.GetData<DateTime>(row["SignCardTime"]);
            patrolSignCard.CreateTime = DBHelper.GetData<DateTime>(row["CreateTime"]);
            patrolSignCard.ModifyTime = DBHelper.GetData<DateTime>(row["ModifyTime"]);
            patrolSignCard.Cause = DBHelper.GetData<int>(row["Cause"]);
            return patrolSignCard;
        }

        /// <summary>
        /// Adds a new row without writing the ID column. CreateTime and ModifyTime both get the
        /// same clock reading, and the CreateTime and ModifyTime properties are ignored.
        /// </summary>
        public virtual void Insert(Action<bool, string> resultAction)
        {
            string sql;
            // Read once so the two stamps in the row are identical.
            var now = DateTime.Now;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.Access:
                case DataBaseType.SqlServer:
                default:
                    // Timestamps go into quoted literals in yyyy-MM-dd HH:mm:ss form and numbers
                    // are inserted as they are; DoorGuid.TypeID is cast to int so the enum's
                    // number is stored.
                    sql = string.Format(
                        @"  
                    INSERT INTO [PatrolSignCard]
                      ([PersonnelID]
           ,[UserGroup]
           ,[DoorTypeID]
           ,[DoorID]
           ,[SignCardTime]
           ,[CreateTime]
           ,[ModifyTime]
           ,[Cause])
     VALUES
           ({0}
           ,{1}
           ,{2}
           ,{3}
           ,'{4}'
           ,'{5}'
           ,'{6}'
           ,{7})",
                 PersonnelID, UserGroup, (int)DoorGuid.TypeID, DoorGuid.ID, SignCardTime.ToString("yyyy-MM-dd HH:mm:ss"),
                        now.ToString("yyyy-MM-dd HH:mm:ss"), now.ToString("yyyy-MM-dd HH:mm:ss"), Cause);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(
                        @"  
                     INSERT INTO `PatrolSignCard`
                      (`PersonnelID`
           ,`UserGroup`
           ,`DoorTypeID`
           ,`DoorID`
           ,`SignCardTime`
           ,`CreateTime`
           ,`ModifyTime`
           ,`Cause`)
     VALUES
           ({0}
           ,{1}
           ,{2}
           ,{3}
           ,'{4}'
           ,'{5}'
           ,'{6}'
           ,{7})",
                  PersonnelID, UserGroup, (int)DoorGuid.TypeID, DoorGuid.ID, SignCardTime.ToString("yyyy-MM-dd HH:mm:ss"),
                        now.ToString("yyyy-MM-dd HH:mm:ss"), now.ToString("yyyy-MM-dd HH:mm:ss"), Cause);
                    break;
            }

            // Success is reported when the database service returns no exception; erc is ignored,
            // and without a resultAction the outcome is dropped.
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
        /// Rewrites every column except CreateTime for the row whose ID matches; ModifyTime is set
        /// to the current clock, not to the property value.
        /// </summary>
        public virtual void Update(Action<bool, string> resultAction)
        {
            string sql;
            var now = DateTime.Now;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.Access:
                case DataBaseType.SqlServer:
                default:
                    // ID is placeholder {7}, used only in the WHERE clause, while {0} to {6} fill
                    // the SET list.
                    sql = string.Format(@"
                    UPDATE [PatrolSignCard]
                    SET [PersonnelID] = {0}
                    ,[UserGroup] = {1}
                    ,[DoorTypeID] = {2}
                    ,[DoorID] = {3}
                    ,[SignCardTime] = '{4}'
                    ,[ModifyTime] = '{5}'
                    ,[Cause] = {6}
                    WHERE [ID]={7}", PersonnelID, UserGroup, (int)DoorGuid.TypeID, DoorGuid.ID, SignCardTime.ToString("yyyy-MM-dd HH:mm:ss"), now.ToString("yyyy-MM-dd HH:mm:ss"), Cause, ID);
                    break;
                // Same statement as the default branch, with backtick quoting for MySQL.
                case DataBaseType.MySql:
                    sql = string.Format(@"
                    UPDATE `PatrolSignCard`
                    SET `PersonnelID` = {0}
                    ,`UserGroup` = {1}
                    ,`DoorTypeID` = {2}
                    ,`DoorID` = {3}
                    ,`SignCardTime` = '{4}'
                    ,`ModifyTime` = '{5}'
                    ,`Cause` = {6}
                    WHERE `ID`={7}", PersonnelID, UserGroup, (int)DoorGuid.TypeID, DoorGuid.ID, SignCardTime.ToString("yyyy-MM-dd HH:mm:ss"), now.ToString("yyyy-MM-dd HH:mm:ss"), Cause, ID);
                    break;
            }

            // Passes the exception message on failure and an empty string on success, the same
            // contract as Insert and Delete.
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
        /// Removes the row matching ID; the object itself keeps its values.
        /// </summary>
        public virtual void Delete(Action<bool, string> resultAction)
        {
            string sql;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.Access:
                case DataBaseType.SqlServer:
                default:
                    sql = string.Format("DELETE FROM [PatrolSignCard] WHERE [ID] = {0}", ID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format("DELETE FROM `PatrolSignCard` WHERE `ID` = {0}", ID);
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
    }
}
