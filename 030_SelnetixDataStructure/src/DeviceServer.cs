/*
 * DeviceServer is a serializable Container for the device server object type. Its lookups find a
 * DeviceServer row in ObjectInfo and then return the object held by the DeviceServer cache
 * manager. Each lookup runs in steps: a query for the first matching ID, then TryGetCacheItem,
 * then the callback. The callback's bool is false on a query error or when no manager is
 * registered. It is true with null when no row exists. Otherwise it is the cache's own result
 * flag, with the entity cast to DeviceServer. Serialization adds nothing to Container.
 */
using System;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 设备服务器
    /// </summary>
    [SerializableAttribute()]
    public class DeviceServer : Container
    { 
        public override ObjectType ObjectType
        {
            get
            {
                return DataStructure.ObjectType.DeviceServer;
            }
        }
        /// <summary>
        /// Returns the first DeviceServer found for any service. The query has no ordering, so when
        /// several services each have one, the database decides which row comes first.
        /// </summary>
        public static void GetService(Action<bool, DeviceServer> resultAction)
        {
            string sqlStr = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // TypeID is compared against the enum's integer value, the same form
                    // ObjectInfoManager uses in its queries.
                    sqlStr = string.Format("select top 1 [ID] from ObjectInfo where TypeID = {0}", (int)ObjectType.DeviceServer);
                    break;

                case DataBaseType.MySql:
                    sqlStr = string.Format("select ID from ObjectInfo where TypeID = {0} limit 1", (int)ObjectType.DeviceServer);
                    break;
            }


            DBServiceHelper.DBService.ExcuteSqlQuery(sqlStr, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        int id = dataTable.Rows[0][0].GetData<Int32>();
                        BaseObjectManager manager;
                        if (BaseObjectManager.TryGetInstanceManager(ObjectType.DeviceServer, out manager))
                        {
                            manager.TryGetCacheItem(ObjectType.DeviceServer, id,
                            (result, entity) =>
                            {
                                if (resultAction != null)
                                {
                                    // A cached entity that is not a DeviceServer arrives as null
                                    // through the as cast, together with whatever flag the cache
                                    // reported.
                                    resultAction.Invoke(result, entity as DeviceServer);
                                }
                            });
                        }
                        else
                        {
                            if (resultAction != null)
                            {
                                resultAction.Invoke(false, null);
                            }
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            // Finding no row is not treated as an error: the callback gets success
                            // with a null server, so the caller knows none was found.
                            resultAction.Invoke(true, null);
                        }
                    }
                }
                else
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke(false, null);
                    }
                }
            });
        }

        /// <summary>
        /// Confirms a DeviceServer row exists for serviceID, then fetches the cache item with
        /// the object ID the query found.
        /// </summary>
        public static void GetService(int serviceID, Action<bool, DeviceServer> resultAction)
        {
            string sqlStr = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // The added ServiceID filter limits the result to the server of that one
                    // service.
                    sqlStr = string.Format("select top 1 [ID] from ObjectInfo where TypeID = {0} and ServiceID = {1}", (int)ObjectType.DeviceServer, serviceID);
                    break;

                case DataBaseType.MySql:
                    sqlStr = string.Format("select ID from ObjectInfo where TypeID = {0} and ServiceID = {1} limit 1", (int)ObjectType.DeviceServer, serviceID);
                    break;
            }


            DBServiceHelper.DBService.ExcuteSqlQuery(sqlStr, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        BaseObjectManager manager;
                        if (BaseObjectManager.TryGetInstanceManager(ObjectType.DeviceServer, out manager))
                        {
                            // The cache key is the object ID found by the query.
                            int id = dataTable.Rows[0][0].GetData<Int32>();
                            manager.TryGetCacheItem(ObjectType.DeviceServer, id,
                            (result, entity) =>
                            {
                                if (resultAction != null)
                                {
                                    resultAction.Invoke(result, entity as DeviceServer);
                                }
                            });
                        }
                        else
                        {
                            if (resultAction != null)
                            {
                                resultAction.Invoke(false, null);
                            }
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction.Invoke(true, null);
                        }
                    }
                }
                else
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke(false, null);
                    }
                }
            });
        }

        /// <summary>
        /// Nothing of its own is serialized. Write and read both pass to Container, which keeps the
        /// two in step.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }
    }
}
