/*
 * Organize is a serializable Container for the organization object type. Its two static lookups
 * find the ID of an Organize row in ObjectInfo, either for any service or for one service, and
 * then fetch that object through the Organize cache manager. Each runs as a query callback
 * followed by a cache callback. Outcomes are reported as (false, null) for a query error or a
 * missing manager, (true, null) for no matching row, and otherwise the cache flag with the entity
 * cast to Organize. Serialization adds nothing beyond Container.
 */
using System;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 机构
    /// </summary>
    [SerializableAttribute()]
    public class Organize : Container
    {
        public override ObjectType ObjectType
        {
            get
            {
                return DataStructure.ObjectType.Organize;
            }
        }

        /// <summary>
        /// Returns the first Organize found for any service. The query has no ordering, so with
        /// several organizations the database chooses which row comes first.
        /// </summary>
        public static void GetOrganize(Action<bool, Organize> resultAction)
        {
            string sqlStr = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // The type is compared by its integer value, the same form ObjectInfoManager
                    // uses in its TypeID filters.
                    sqlStr = string.Format("select top 1 [ID] from ObjectInfo where TypeID = {0}", (int)ObjectType.Organize);
                    break;

                case DataBaseType.MySql:
                    sqlStr = string.Format("select ID from ObjectInfo where TypeID = {0} limit 1", (int)ObjectType.Organize);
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
                        if (BaseObjectManager.TryGetInstanceManager(ObjectType.Organize, out manager))
                        {
                            manager.TryGetCacheItem(ObjectType.Organize, id,
                            (result, entity) =>
                            {
                                if (resultAction != null)
                                {
                                    // An entity that is not an Organize becomes null through the
                                    // as cast, while the cache's flag is passed on unchanged.
                                    resultAction.Invoke(result, entity as Organize);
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
                            // with a null Organize, so the caller knows none was found.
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
        /// Looks up the Organize row for serviceID, then fetches the cache item keyed by
        /// the row's ID. Callback results match the overload
        /// without a serviceID.
        /// </summary>
        public static void GetOrganize(int serviceID, Action<bool, Organize> resultAction)
        {   
            string sqlStr = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // The ServiceID filter limits the result to that one service.
                    sqlStr = string.Format("select top 1 [ID] from ObjectInfo where TypeID = {0} and ServiceID = {1}", (int)ObjectType.Organize, serviceID);
                    break;

                case DataBaseType.MySql:
                    sqlStr = string.Format("select ID from ObjectInfo where TypeID = {0} and ServiceID = {1} limit 1", (int)ObjectType.Organize, serviceID);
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
                        if (BaseObjectManager.TryGetInstanceManager(ObjectType.Organize, out manager))
                        {
                            // The lookup key is the ID from the query.
                            manager.TryGetCacheItem(ObjectType.Organize, id,
                            (result, entity) =>
                            {
                                if (resultAction != null)
                                {
                                    resultAction.Invoke(result, entity as Organize);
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
        /// No fields of its own are serialized. Write and read both pass to Container, so the two
        /// stay in step.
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
