/*
 * Loads networked device records from the NetDevice table for the base object manager, where many
 * controller models share one table and are told apart by TypeID. It supplies the full-table
 * query, a single-row query by ID and type, batched ID queries for loading every device, and
 * identity building from a row. The batched path runs a count first, then builds one query per
 * block of 200 IDs for the current database type and hands the list, or null after an error, to
 * the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.DataStructure
{
    public class NetDeviceManager : BaseObjectManager
    {
        /// <summary>
        /// Every device model listed here is loaded through the NetDevice table.
        /// </summary>
        public override ObjectType[] TypeIDList()
        {
            return new ObjectType[] { ObjectType.Device,ObjectType.MJNetDevice,ObjectType.DK402,ObjectType.DK808,
                ObjectType.S7,ObjectType.BHCommDevice,ObjectType.BH801,ObjectType.BH802,ObjectType.BH804,
                ObjectType.BL101,ObjectType.BL201,ObjectType.BL401,ObjectType.BR101,ObjectType.BR201,
                ObjectType.BR401,ObjectType.FC8810A,ObjectType.FC8820A,ObjectType.FC8840A,ObjectType.MC5812T,
                ObjectType.MC5824T,ObjectType.MC5848T,ObjectType.MC5812R,ObjectType.MC5824R,ObjectType.MC5848R,
                ObjectType.FC8910A,ObjectType.FC8920A,ObjectType.FC8940A,ObjectType.CU5816A,ObjectType.F390CommDevice,
                ObjectType.F390,ObjectType.F380,ObjectType.F370,ObjectType.F360,ObjectType.F371,ObjectType.F392,ObjectType.F372,
                ObjectType.F398CommDevice,ObjectType.F395,ObjectType.F397,ObjectType.F398,
                ObjectType.BM601,ObjectType.BM602,ObjectType.BM604};
        }

        protected override string GetInitSql()
        {
            return string.Format("select * from NetDevice");
        }

        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            // Both ID and TypeID are matched, since different models share this table.
            return string.Format("select * from NetDevice where ID = {0} and TypeID = {1}", identityGuid.ID, (int)identityGuid.TypeID);
        }

        /// <summary>
        /// Answers through resultAction after the count query returns; if resultAction is null no
        /// query is issued.
        /// </summary>
        protected override void GetAllRecordSql(ObjectType objType, Action<List<string>> resultAction)
        {
            if (resultAction == null)
            {
                return;
            }
            /* 这里需要一个一个的查询 */
            string sql = "select count(*) from NetDevice";
            // The rest of the work runs in this callback once the row count is known.
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    List<string> list = new List<string>();
                    // Row count taken from the first cell of the count result.
                    int count = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                    if (count > 200)
                    {
                        // For 201 devices, i runs 201 then 1, giving two queries with skips of 0
                        // and 200; the second block holds the last device.
                        for (int i = count, j = 0; i > 0; i = i - 200, j++)
                        {
                            //生成语句
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                case DataBase.DataBaseType.MySql:
                                    // MySQL form: first ID not among the earliest 200*j IDs, then
                                    // up to 200 IDs in ID order.
                                    sql = string.Format(@"select u1.ID from NetDevice u1 where u1.ID >= 
                                        ( select min(u2.ID) from NetDevice u2 where u2.ID not in (
                                          select * from (select ID from NetDevice order by ID limit {1}) as u3)) order by u1.ID limit {0}", 200, 200 * j);
                                    break;
                                case DataBase.DataBaseType.Access:
                                case DataBase.DataBaseType.SqlServer:
                                default:
                                    // Top-based form used for Access, SQL Server and any other
                                    // database type.
                                    sql = string.Format(@"select top {0} u1.[ID] from NetDevice u1 where u1.[ID] >= 
                                        ( select min(u2.[ID]) from NetDevice u2 where u2.[ID] not in (
                                          select top {1} u3.[ID] from NetDevice u3 order by u3.[ID])) order by u1.[ID]", 200, 200 * j);
                                    break;
                            }

                            list.Add(sql);
                        }
                    }
                    else
                    {
                        // For 200 devices or fewer, including none, one query returns every ID.
                        list.Add("select ID from NetDevice");
                    }
                    resultAction(list);
                }
                else
                {
                    Log.WriteLog(string.Format("生成获取所有联网设备的Sql语句异常, 原因: {0}", exception.Message), LogLevel.Error);
                    // Logs the count failure and calls back with null so the caller is still
                    // notified.
                    resultAction(null);
                }

            }, false);
        }

        /// <summary>
        /// A null row gives a default identity; otherwise type, ID and ServiceID all come from the
        /// row, with TypeID cast to ObjectType.
        /// </summary>
        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            IdentityGUID guid = new IdentityGUID();
            if (dataRow != null)
            {
                guid = new IdentityGUID((ObjectType)(DBHelper.GetData<int>(dataRow["TypeID"])),
                    DBHelper.GetData<int>(dataRow["ID"]), DBHelper.GetData<int>(dataRow["ServiceID"]));
            }
            return guid;
        }
    }
}
