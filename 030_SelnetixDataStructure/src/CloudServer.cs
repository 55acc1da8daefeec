/*
 * Represents the cloud intercom host as a Container whose type is CloudService, and provides a
 * static lookup that finds the single stored host. GetService queries ObjectCloud for the first ID
 * carrying the CloudService type code. It then hands that ID to the cloud object manager's cache,
 * which delivers the entity through a callback. The class adds no fields of its own, so its binary
 * layout is exactly Container's.
 */
using System;
using System.Linq;
using System.IO;
using System.Data;
using Selnetix.Comm.Helper;
using Selnetix.Comm;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 云对讲主机
    /// </summary>
    [Serializable]
    public class CloudServer : Container
    {
        public override ObjectType ObjectType
        {
            get { return Selnetix.DataStructure.ObjectType.CloudService; }
        }

        #region 静态方法
        /// <summary>
        /// Reports through resultAction in one of three ways. It passes (true, host) when the row
        /// is found and the cache resolves it, and (true, null) when no row exists. It passes
        /// (false, null) when the query fails or no manager is registered for CloudService. A null
        /// callback is allowed, since every branch checks it before calling.
        /// </summary>
        public static void GetService(Action<bool, CloudServer> resultAction)
        {
            string sql = null;
            // SQL Server and Access use TOP 1 while MySQL uses LIMIT 1; any other database type
            // leaves sql null.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                    {
                        sql = string.Format("select top 1 [ID] from ObjectCloud where TypeID = {0}", (int)ObjectType.CloudService);
                    }
                    break;
                case DataBaseType.MySql:
                    {
                        sql = string.Format("select ID from ObjectCloud where TypeID = {0} limit 1", (int)ObjectType.CloudService);
                    }
                    break;
            }

            DBServiceHelper.DBService.ExcuteSqlQuery(sql
                , (dataTable, exception) =>
                {
                    if (null == exception)
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            int dataID = DBHelper.GetData<Int32>(dataTable.Rows[0][0]);
                            BaseObjectManagerCloud manager;
                            if (BaseObjectManagerCloud.TryGetInstanceManager(ObjectType.CloudService, out manager))
                            {
                                // The cache's result flag is passed on unchanged; an entity that
                                // is not a CloudServer arrives as null through the as cast.
                                manager.TryGetCacheItem((ObjectType)((int)ObjectType.CloudService), dataID
                                    , (result, entity) =>
                                    {
                                        if (resultAction != null)
                                        {
                                            resultAction(result, entity as CloudServer);
                                        }
                                    });
                            }
                            else
                            {
                                if (resultAction != null)
                                {
                                    resultAction(false, null);
                                }
                            }
                        }
                        else
                        {
                            if (resultAction != null)
                            {
                                resultAction(true, null);
                            }
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction(false, null);
                        }
                    }
                });
        }

        #endregion 静态方法

        protected override void WriteRestData(Stream stream)
        {
            //写入基类中的数据
            base.WriteRestData(stream);
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            //读取基类中的数据
            base.ReadRestData(fullData, ref offSet);
        }
    }
}
