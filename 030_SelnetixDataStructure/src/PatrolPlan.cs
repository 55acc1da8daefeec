/*
 * Holds a patrol plan (name, user group, remark and its list of route-line plans) as a bindable
 * object. It converts the plan to and from a flat byte buffer and reads and writes it in the
 * PatrolPlan table. Each property setter raises change notification through the base class. Read
 * must consume fields in the same order Write emits them: ID, Name, UserGroup, the route list,
 * Remark. In the database, the Data column holds the bytes of the route list alone; Insert and
 * Update encode it and FillObject decodes it. Each SQL command picks its text by
 * DBServiceHelper.CurrentDBType and reports its outcome through an optional callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    public class PatrolPlan : BaseNotifyPropertyChanged, IStructSerializable
    {
        private string m_Name;

        private int m_UserGroup;

        /// <summary>
        /// Display name for UserGroup; it is not part of Read, Write or the database columns, so
        /// callers must fill it themselves.
        /// </summary>
        private string m_UserGroupName;

        private ObservableCollection<PatrolRouteLinePlan> m_RouteLineList;

        private string m_Remark;

        /// <summary>
        /// Selection flag for the UI; it is neither serialized nor stored in the table.
        /// </summary>
        private bool m_IsChecked;
        public PatrolPlan()
        {
            // Starts with an empty list so Write, Insert and Update can call
            // RouteLineList.ToList() on a freshly created plan without a null check.
            RouteLineList = new ObservableCollection<PatrolRouteLinePlan>();
        }

        /// <summary>
        /// 巡逻计划ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

     

        /// <summary>
        /// 用户组ID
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
        /// 用户组名称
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
        /// Assigning a whole new collection raises RouteLineList; adding or removing items inside
        /// the collection notifies through the ObservableCollection itself instead.
        /// </summary>
        public ObservableCollection<PatrolRouteLinePlan> RouteLineList
        {
            get { return m_RouteLineList; }
            set
            {
                m_RouteLineList = value;
                OnPropertyChanged("RouteLineList");
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return m_Remark; }
            set
            {
                m_Remark = value;
                OnPropertyChanged("Remark");
            }
        }


        /// <summary>
        /// 选中状态
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }


        #region IStructSerializable 成员
        /// <summary>
        /// Advances offSet past every field it reads, so the caller can continue with the next
        /// object in the same buffer; the field order here must stay in step with Write.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            UserGroup = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // The route lines are decoded into a List and wrapped in a new ObservableCollection,
            // replacing the previous collection object rather than refilling it.
            var result =BaseParseUtility.ReadClassList<List<PatrolRouteLinePlan>, PatrolRouteLinePlan>(buffer, ref offSet);
            RouteLineList = new ObservableCollection<PatrolRouteLinePlan>(result);
            Remark = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// Produces exactly the layout Read expects; UserGroupName and IsChecked are left out.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, ID);
            BaseParseUtility.WriteObject(ms, Name);
            BaseParseUtility.WriteObject(ms, UserGroup);
            // ToList copies the observable collection into the List type the list writer is
            // declared with.
            BaseParseUtility.WriteClassList<List<PatrolRouteLinePlan>, PatrolRouteLinePlan>(ms, RouteLineList.ToList());
            BaseParseUtility.WriteObject(ms, Remark);
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a plan from a PatrolPlan table row. Unlike Read, the Data column carries only the
        /// encoded route list, so decoding starts at offset 0 and ID, Name, UserGroup and Remark
        /// come from their own columns.
        /// </summary>
        public static PatrolPlan FillObject(DataRow row)
        {
            var plan = new PatrolPlan();
            plan.ID = DBHelper.GetData<int>(row["ID"]);
            plan.Name = DBHelper.GetData<string>(row["Name"]);
            plan.UserGroup = DBHelper.GetData<int>(row["UserGroup"]);
            plan.Remark = DBHelper.GetData<string>(row["Remark"]);
            int offset = 0;
            var data = DBHelper.GetData<byte[]>(row["Data"]);
            var result = BaseParseUtility.ReadClassList<List<PatrolRouteLinePlan>, PatrolRouteLinePlan>(data, ref offset);
            plan.RouteLineList = new ObservableCollection<PatrolRouteLinePlan>(result);
            return plan;
        }

        /// <summary>
        /// Prepares text for a single-quoted SQL literal: each ' becomes '' and, for MySQL, each \
        /// also becomes \\. Example for MySQL: a\'b turns into a\\''b. Null stays null, and
        /// string.Format prints a null argument as empty text, so a null Name ends up as ''.
        /// </summary>
        private static string EscapeSqlText(string value, bool isMySql)
        {
            if (value == null)
            {
                return null;
            }
            if (isMySql)
            {
                value = value.Replace("\\", "\\\\");
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Adds a row from Name, UserGroup, Remark and the encoded route list; ID is not in the
        /// column list.
        /// </summary>
        public virtual void Insert(Action<bool, string> resultAction)
        {
            var now = DateTime.Now;
            string sql;

            // Encodes only the route list, the same bytes FillObject later decodes from the Data
            // column.
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteClassList<List<PatrolRouteLinePlan>, PatrolRouteLinePlan>(ms, RouteLineList.ToList());
            var data = ms.ToArray();
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.Access:
                case DataBaseType.SqlServer:
                // Access, SQL Server and every other database type share the bracket-quoted
                // statement.
                default:
                    // The blob goes in as a hex literal: BitConverter.ToString yields text like
                    // 01-AB-FF, and removing the dashes gives 0x01ABFF.
                    sql = string.Format(
                        @"  
                    INSERT INTO [PatrolPlan]
                        ([Name]
           ,[UserGroup]
           ,[Remark]
           ,[Data])
                        VALUES
                        ('{0}'
                         ,{1}
                        ,'{2}'
                        ,0x{3})",
                        EscapeSqlText(Name, false),UserGroup,EscapeSqlText(Remark, false), BitConverter.ToString(data).Replace("-", ""));
                    break;
                case DataBaseType.MySql:
                    // An empty route list would leave a bare 0x with no digits, so a single zero
                    // byte is written in its place.
                    if (data != null && data.Length == 0)
                    {
                        data = new byte[1];
                    }
                    sql = string.Format(
                        @"  
                     INSERT INTO `PatrolPlan`
                        (`Name`
            ,`UserGroup`
           ,`Remark`
           ,`Data`)
                        VALUES
                        ('{0}'
                        ,{1}
                        ,'{2}'
                        ,0x{3})",
                 EscapeSqlText(Name, true),UserGroup,EscapeSqlText(Remark, true), BitConverter.ToString(data).Replace("-", ""));
                    break;
            }

            // Runs the statement through the shared database service. erc is ignored and success
            // is judged only by whether an exception came back, whose message is passed on. With
            // no resultAction the outcome is dropped.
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
        /// Rewrites the row whose ID equals this plan's ID with the current Name, UserGroup, Remark
        /// and encoded route list; ID itself is only used to find the row.
        /// </summary>
        public virtual void Update(Action<bool, string> resultAction)
        {
            var now = DateTime.Now;
            string sql;

            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteClassList<List<PatrolRouteLinePlan>, PatrolRouteLinePlan>(ms, RouteLineList.ToList());
            var data = ms.ToArray();

            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.Access:
                case DataBaseType.SqlServer:
                default:
                    // Placeholder {0} is ID for the WHERE clause, while {1} to {4} fill the SET
                    // list.
                    sql = string.Format(@"
                    UPDATE [PatrolPlan]
                    SET [Name] = '{1}'
                    ,[UserGroup] = {2}
                    ,[Remark] = '{3}'
                    ,[Data] = 0x{4}
                    WHERE [ID]={0}",ID, EscapeSqlText(Name, false), UserGroup, EscapeSqlText(Remark, false), BitConverter.ToString(data).Replace("-", ""));
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"
                    UPDATE `PatrolPlan`
                    SET `Name` = '{1}'
                    ,`UserGroup` = {2}
                    ,`Remark` = '{3}'
                    ,`Data`= 0x{4}
                    WHERE `ID`={0}", ID, EscapeSqlText(Name, true), UserGroup, EscapeSqlText(Remark, true), BitConverter.ToString(data).Replace("-", ""));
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

        /// <summary>
        /// Removes the row matching ID; the in-memory object keeps its values.
        /// </summary>
        public virtual void Delete(Action<bool, string> resultAction)
        {
            string sql;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.Access:
                case DataBaseType.SqlServer:
                default:
                    sql = string.Format("DELETE FROM [PatrolPlan] WHERE [ID] = {0}", ID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format("DELETE FROM `PatrolPlan` WHERE `ID` = {0}", ID);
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
