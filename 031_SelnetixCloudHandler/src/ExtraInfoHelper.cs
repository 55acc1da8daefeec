/*
 * Keeps an in-memory index of ExtraInfo table rows, grouped by key, and keeps it in step with
 * database writes. Init loads the rows through DBHandler's query callback and files each one as a
 * record under its key, while Add and Remove edit that index directly. Insert and Delete send SQL
 * through DBServiceHelper. Only when the command reports no exception do they call Add or Remove,
 * so the index follows the table, and then they pass success or the exception message to the
 * caller. GetIdentity finds the identity for a stored value, and GetValue finds the value stored
 * for an identity. Update writes to the table only.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Selnetix.DataStructure;
using Selnetix.Comm.Helper;
using Selnetix.Comm;
using Selnetix.Cloud.DBManager;

namespace Selnetix.Cloud.Handler
{
    public class ExtraInfoHelper
    {
        /// <summary>
        /// Lazily created shared instance behind Single. The first read of Single creates it, and
        /// later reads return the same object.
        /// </summary>
        private static ExtraInfoHelper m_Single;
        public static ExtraInfoHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new ExtraInfoHelper();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// The constructor is public, so other instances with their own separate, empty index can
        /// exist alongside the Single one.
        /// </summary>
        public ExtraInfoHelper()
        {
            ExtraInfoDic = new Dictionary<ExtraInfoKey, List<ExtraInfoRecord>>();
        }

        /// <summary>
        /// Maps each key to every record stored under it. A key is present only once a record for
        /// it has been added, so readers check with ContainsKey or TryGetValue before indexing.
        /// </summary>
        public Dictionary<ExtraInfoKey, List<ExtraInfoRecord>> ExtraInfoDic { get; set; }

        /// <summary>
        /// Rows are appended to whatever the index already holds. Running Init twice therefore
        /// files each row a second time.
        /// </summary>
        public void Init()
        {
            string sql = @"select * from ExtraInfo";

            DBHandler.Single.DBService.ExcuteSqlQuery(sql, delegate(DataTable dataTable, Exception exceptio)
            {
                // A null or empty table leaves the index as it is.
                if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        ExtraInfoRecord tmp = new ExtraInfoRecord();

                        ObjectType typeId = DBHelper.GetData<ObjectType>(row["TypeID"]);
                        int id = DBHelper.GetData<Int32>(row["ID"]);
                        ExtraInfoKey key = DBHelper.GetData<ExtraInfoKey>(row["Key"]);
                        string value = DBHelper.GetData<String>(row["Value"]);
                        DateTime createTime = DBHelper.GetData<DateTime>(row["CreateDateTime"]);
                        DateTime modifyTime = DBHelper.GetData<DateTime>(row["ModifyDateTime"]);

                        // The record is identified by the row's type and ID, and the third
                        // IdentityGUID argument is fixed at 0 here.
                        IdentityGUID identity = new IdentityGUID(typeId, id, 0);

                        tmp.Identity = identity;
                        tmp.Key = key;
                        tmp.Value = value;
                        tmp.CreateTime = createTime;
                        tmp.ModifyTime = modifyTime;

                        // Uses the same grouping as Add: the first record for a key creates its
                        // list, and later records are appended in row order.
                        if (ExtraInfoDic.ContainsKey(key))
                        {
                            ExtraInfoDic[key].Add(tmp);
                        }
                        else
                        {
                            ExtraInfoDic.Add(key, new List<ExtraInfoRecord>{tmp});
                        }
                    }
                }
            }, false);
        }

        /// <summary>
        /// Records are not merged. Adding a record whose key and identity are already present keeps
        /// both entries in the list.
        /// </summary>
        public void Add(ExtraInfoRecord record)
        {
            if (ExtraInfoDic.ContainsKey(record.Key))
            {
                ExtraInfoDic[record.Key].Add(record);
            }
            else
            {
                ExtraInfoDic.Add(record.Key, new List<ExtraInfoRecord> { record });
            }
        }
        /// <summary>
        /// Removes only the first entry in the key's list whose identity equals the record's. An
        /// unknown key or identity does nothing, and a list that becomes empty stays in the
        /// dictionary.
        /// </summary>
        public void Remove(ExtraInfoRecord record)
        {
            if (ExtraInfoDic.ContainsKey(record.Key))
            {
                List<ExtraInfoRecord> list = ExtraInfoDic[record.Key];
                
                int findIndex = list.FindIndex(c=>c.Identity == record.Identity);
                if (findIndex != -1)
                {
                    ExtraInfoDic[record.Key].RemoveAt(findIndex);
                }
            }
        }
        /// <summary>
        /// Returns the identity of the first record under key whose Value equals value, or
        /// IdentityGUID.Empty when the key is absent or nothing matches. When two records share a
        /// value, the earlier one in the list wins.
        /// </summary>
        public IdentityGUID GetIdentity(ExtraInfoKey key,string value)
        {
            IdentityGUID ret = IdentityGUID.Empty;

            List<ExtraInfoRecord> list;
            if (ExtraInfoDic.TryGetValue(key, out list))
            {
                foreach (ExtraInfoRecord item in list)
                {
                    if (item.Value == value)
                    {
                        return item.Identity;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Works in the reverse direction of GetIdentity: the first record under key with an equal
        /// identity supplies its Value. Otherwise the result is string.Empty, so a missing entry
        /// and a stored empty value look the same.
        /// </summary>
        public string GetValue(ExtraInfoKey key, IdentityGUID identity)
        {
            string ret = string.Empty;
            if (ExtraInfoDic.TryGetValue(key, out List<ExtraInfoRecord> list))
            {
                ExtraInfoRecord find = list.Find(c => c.Identity == identity);
                if(find!=null)
                {
                    return find.Value;
                }
            }
            return ret;
        }

        /// <summary>
        /// Formats the values straight into the SQL text. Enums go in as their integer codes, a
        /// null Value is stored as empty, and single quotes are doubled so the value stays one
        /// literal; for example, it's becomes it''s. Both timestamps are taken from DateTime.Now in
        /// yyyy-MM-dd HH:mm:ss form.
        /// </summary>
        public virtual void Insert(ExtraInfoRecord record, Action<bool, string> resultAction)
        {
            string sql = string.Empty;

            DateTime dtNow = DateTime.Now;
            sql = string.Format(@"INSERT INTO [ExtraInfo]
           ([TypeID]
           ,[ID]
           ,[Key]
           ,[Value]
           ,[CreateDateTime]
           ,[ModifyDateTime])
     VALUES
           ({0}
           ,{1}
           ,{2}
           ,'{3}'
           ,'{4}'
           ,'{5}')"
         , (int)record.Identity.TypeID
         , record.Identity.ID
         , (int)record.Key
         , (record.Value ?? string.Empty).Replace("'", "''")
         , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
         , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            // The index changes only after the command succeeds, and before resultAction runs, so
            // a callback that reads the index already sees the new record.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    Add(record);
                }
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
        /// Finds the row by type, ID and key and rewrites only Value and ModifyDateTime.
        /// resultAction receives true and an empty string on success, or false and the exception
        /// message on failure.
        /// </summary>
        public virtual void Update(ExtraInfoRecord record, Action<bool, string> resultAction)
        {
            string sql = string.Empty;

            DateTime dtNow = DateTime.Now;
            sql = string.Format(@"UPDATE [ExtraInfo]
   SET [Value] = '{3}',
          [ModifyDateTime] = '{4}'
 WHERE [TypeID] = {0} and [ID] = {1} and [Key] = {2}"
         ,(int)record.Identity.TypeID
         ,record.Identity.ID
         , (int)record.Key
         , (record.Value ?? string.Empty).Replace("'", "''")
         , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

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
            }, false);
        }

        /// <summary>
        /// Deletes by the same type, ID and key that Update matches on. On success, Remove drops
        /// the cached entry before resultAction is called.
        /// </summary>
        public virtual void Delete(ExtraInfoRecord record, Action<bool, string> resultAction)
        {
            string sql = string.Empty;

            sql = string.Format("DELETE FROM [ExtraInfo] WHERE [TypeID] = {0} and [ID] = {1} and [Key] = {2}"
         , (int)record.Identity.TypeID
         , record.Identity.ID
         , (int)record.Key);

            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    Remove(record);
                }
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
        /// One ExtraInfo row. Identity holds TypeID and ID, Key and Value are the stored pair, and
        /// the two times mirror CreateDateTime and ModifyDateTime.
        /// </summary>
        public class ExtraInfoRecord
        {
            public ExtraInfoKey Key { get; set; }
            public IdentityGUID Identity { get; set; }
            public String Value { get; set; }
            public DateTime CreateTime { get; set; }
            public DateTime ModifyTime { get; set; }
        }
    }
}
