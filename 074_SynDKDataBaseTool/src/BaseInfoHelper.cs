/*
 * Reads the old database's company, department, device and personnel tables through
 * SynDBHandler.Single.DBService into plain objects. Each Query builds its SQL and hands it to
 * ExcuteSqlQuery with a callback. That callback fills the object's properties from the DataTable
 * rows, or logs an error when it receives an exception. resultAction is invoked at the end of
 * every callback, on success or failure, so callers should read the properties only once it has
 * run. Departments are linked into a tree by ParentID, and door rows are grouped into devices by
 * serial number. The YKTID fields keep their default 0 here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace SynDKDataBaseTool
{
    /// <summary>
    /// 企业信息表（老版数据库 Corporation）
    /// </summary>
    public class CorporationTableInfo
    {
        /// <summary>
        /// 企业信息，未查到时为 null
        /// </summary>
        public CorporationInfo Info { get; set; }

        public void Query(Action resultAction)
        {
            // TOP 1 means only one company row is read. A null CorName becomes an empty string,
            // while an empty table or an exception leaves Info as it was.
            string sql = @"SELECT TOP 1 [CorName] FROM [Corporation]";
            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        Info = new CorporationInfo();
                        Info.CorName = DBHelper.GetData<string>(dataTable.Rows[0]["CorName"]) ?? string.Empty;
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("查询企业信息表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
                // Called on both paths, so the caller gets control back whether the query worked
                // or not.
                resultAction.Invoke();
            }, false);
        }
    }

    public class CorporationInfo
    {
        /// <summary>
        /// 单位名称
        /// </summary>
        public string CorName { get; set; }
    }

    /// <summary>
    /// 人员位置（部门）表，读成树
    /// </summary>
    public class PerLocationTableInfo
    {
        public PerLocationTableInfo()
        {
            // The list starts empty and only top-level departments are added to it.
            PerLocationList = new List<PerLocationInfo>();
        }

        /// <summary>
        /// 记录数
        /// </summary>
        public int RecordCount { get; private set; }

        /// <summary>
        /// 顶层部门（ParentID 为 0），子部门在 Childs 中
        /// </summary>
        public List<PerLocationInfo> PerLocationList { get; set; }

        public void Query(Action resultAction)
        {
            // Reads every department in one query, then builds the tree in two passes. The first
            // pass makes a flat list of all rows; the second attaches each row to its parent, and
            // that lookup needs the full list before it starts.
            string sql = @"SELECT [DeptID], [ParentID], [DeptName] FROM [Department]";
            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        // RecordCount counts every row, including rows that end up outside the
                        // tree.
                        RecordCount = dataTable.Rows.Count;
                        var tmpList = new List<PerLocationInfo>();
                        foreach (DataRow row in dataTable.Rows)
                        {
                            var info = new PerLocationInfo();
                            info.ID = DBHelper.GetData<int>(row["DeptID"]);
                            info.ParentID = DBHelper.GetData<int>(row["ParentID"]);
                            info.Name = (DBHelper.GetData<string>(row["DeptName"]) ?? string.Empty).Trim();
                            tmpList.Add(info);
                        }
                        // Example: rows (1, 0, A), (2, 1, B), (3, 9, C) give PerLocationList = [A]
                        // with A.Childs = [B]. C's parent 9 is not in the table, so C appears
                        // neither in the list nor in any Childs.
                        foreach (var info in tmpList)
                        {
                            if (info.ParentID == 0)
                            {
                                PerLocationList.Add(info);
                            }
                            else
                            {
                                // Find returns the first department with that ID, so with
                                // duplicate IDs the children hang under the earliest such row. A
                                // row whose match is itself is skipped by the parent != info
                                // check.
                                var parent = tmpList.Find(c => c.ID == info.ParentID);
                                if (parent != null && parent != info)
                                {
                                    parent.Childs.Add(info);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("查询人员位置表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
                resultAction.Invoke();
            }, false);
        }
    }

    /// <summary>
    /// 部门树的节点，YKTID 在新库中创建后填写
    /// </summary>
    public class PerLocationInfo
    {
        public PerLocationInfo()
        {
            // Childs starts empty so the tree pass can add to it without a null check.
            Childs = new List<PerLocationInfo>();
        }

        /// <summary>
        /// 一卡通ID
        /// </summary>
        public int YKTID { get; set; }

        /// <summary>
        /// 老库中的部门ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 父部门ID
        /// </summary>
        public int ParentID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<PerLocationInfo> Childs { get; set; }
    }

    /// <summary>
    /// 设备表（老版数据库 Equipment），同一设备的多行各是一个门
    /// </summary>
    public class DeviceTableInfo
    {
        public DeviceTableInfo()
        {
            DevDic = new Dictionary<string, DeviceInfo>();
        }

        /// <summary>
        /// 设备数
        /// </summary>
        public int RecordCount { get; private set; }

        /// <summary>
        /// 设备集，键为设备序列号
        /// </summary>
        public Dictionary<string, DeviceInfo> DevDic { get; set; }

        public void Query(Action resultAction)
        {
            // Each Equipment row is one door. Rows are grouped by the trimmed full serial, so the
            // dictionary key keeps the whole string while DeviceInfo.SN keeps only its tail.
            string sql = @"SELECT [IPAddr], [DID], [EquptSN], [EquptName], [PortNum] FROM [Equipment]";
            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in dataTable.Rows)
                        {
                            // Trimmed before being used as the key, so serials that differ only by
                            // surrounding spaces land on the same device.
                            string sn = (DBHelper.GetData<string>(row["EquptSN"]) ?? string.Empty).Trim();
                            var door = new DoorInfo();
                            door.Name = (DBHelper.GetData<string>(row["EquptName"]) ?? string.Empty).Trim();
                            door.PortNum = DBHelper.GetData<int>(row["PortNum"]);
                            DeviceInfo info;
                            // IPAddr, DID and SN come from the first row seen for a serial; later
                            // rows of that device only add a door.
                            if (!DevDic.TryGetValue(sn, out info))
                            {
                                info = new DeviceInfo();
                                info.IPAddr = (DBHelper.GetData<string>(row["IPAddr"]) ?? string.Empty).Trim();
                                // The SN line that follows keeps the tail. A 12-character serial
                                // yields the 8 characters from index 4, and one of 8 or fewer
                                // characters stays whole.
                                info.DID = DBHelper.GetData<int>(row["DID"]);
                                // 型号在前，后8位为序列号
                                info.SN = sn.Length > 8 ? sn.Substring(sn.Length - 8) : sn;
                                // Keyed by the full serial, not the shortened SN, so two serials
                                // with the same last 8 characters stay separate devices.
                                DevDic.Add(sn, info);
                            }
                            info.DoorList.Add(door);
                        }
                        // Counts distinct serials, not rows: three rows of one controller give
                        // RecordCount 1 and a DoorList of three doors.
                        RecordCount = DevDic.Count;
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("查询设备表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
                // Invoked on every path, after RecordCount has been set.
                resultAction.Invoke();
            }, false);
        }
    }

    /// <summary>
    /// 一台设备及其门
    /// </summary>
    public class DeviceInfo
    {
        public DeviceInfo()
        {
            DoorList = new List<DoorInfo>();
        }

        /// <summary>
        /// IP地址，串口设备为空
        /// </summary>
        public string IPAddr { get; set; }

        /// <summary>
        /// 串口设备的地址码
        /// </summary>
        public int DID { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string SN { get; set; }

        /// <summary>
        /// 是否串口设备（没有IP）
        /// </summary>
        public bool IsSerialPortDev { get { return string.IsNullOrEmpty(IPAddr); } }

        /// <summary>
        /// 门集
        /// </summary>
        public List<DoorInfo> DoorList { get; set; }
    }

    /// <summary>
    /// 门信息
    /// </summary>
    public class DoorInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 端口号（门号，从1起）
        /// </summary>
        public int PortNum { get; set; }
    }

    /// <summary>
    /// 人员表（老版数据库 Personnel）
    /// </summary>
    public class PersonnelTableInfo
    {
        public PersonnelTableInfo()
        {
            PersonnelList = new List<PersonnelInfo>();
        }

        /// <summary>
        /// 记录数
        /// </summary>
        public int RecordCount { get; private set; }

        /// <summary>
        /// 人员集
        /// </summary>
        public List<PersonnelInfo> PersonnelList { get; set; }

        /// <summary>
        /// The birthday expression depends on the current database type, so both Access and SQL
        /// Server return the date under the single column name Birthday1.
        /// </summary>
        public void Query(Action resultAction)
        {
            // Access 用 CDate 转日期；SqlServer 中存的是天数，减2后转 datetime 得到同一日期
            string birthday = SynDBHandler.Single.CurrentDBType == DataBaseType.Access ? "CDate([Birthday])" : "CAST([Birthday]-2 as datetime)";
            string sql = string.Format(@"SELECT [PName], [PCode], [Sex], [CardData], [PPassword], [DepartmentID], [Nation], [Country], {0} as Birthday1 FROM [Personnel]", birthday);
            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        // Set before the loop, so it equals the row count even while PersonnelList
                        // is still being filled.
                        RecordCount = dataTable.Rows.Count;
                        foreach (DataRow row in dataTable.Rows)
                        {
                            var info = new PersonnelInfo();
                            info.Name = (DBHelper.GetData<string>(row["PName"]) ?? string.Empty).Trim();
                            info.PCode = (DBHelper.GetData<string>(row["PCode"]) ?? string.Empty).Trim();
                            info.Sex = (DBHelper.GetData<string>(row["Sex"]) ?? string.Empty).Trim();
                            info.CardNo = (DBHelper.GetData<string>(row["CardData"]) ?? string.Empty).Trim();
                            info.Password = (DBHelper.GetData<string>(row["PPassword"]) ?? string.Empty).Trim();
                            info.DepartmentID = DBHelper.GetData<int>(row["DepartmentID"]);
                            // Unlike the text fields above, Nation and Country are taken without
                            // trimming and without the empty-string default.
                            info.Nation = DBHelper.GetData<string>(row["Nation"]);
                            info.Country = DBHelper.GetData<string>(row["Country"]);
                            // Reads the aliased column built from the expression above, not the
                            // raw Birthday column.
                            info.Birthday = DBHelper.GetData<DateTime>(row["Birthday1"]);
                            PersonnelList.Add(info);
                        }
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("查询人员表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
                // Always invoked, so an empty PersonnelList with RecordCount 0 can mean either
                // that there were no rows or that an error was logged.
                resultAction.Invoke();
            }, false);
        }
    }

    /// <summary>
    /// 一个人员
    /// </summary>
    public class PersonnelInfo
    {
        /// <summary>
        /// 新库中创建后的一卡通ID
        /// </summary>
        public int YKTID { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 人员编号
        /// </summary>
        public string PCode { get; set; }

        /// <summary>
        /// 性别（男/女）
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 部门ID（PerLocationInfo.ID）
        /// </summary>
        public int DepartmentID { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        public string Nation { get; set; }

        /// <summary>
        /// 国家
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// 生日
        /// </summary>
        public DateTime Birthday { get; set; }
    }
}
