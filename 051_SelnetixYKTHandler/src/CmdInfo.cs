/*
 * Maps a PublicCmdInfo row into a command object and writes its status, result code and
 * description back to the row with the same ID. Create fills the properties from the row, and
 * Update builds an UPDATE statement from them. Update runs that statement through the shared
 * database service and reports the outcome to a callback supplied by the caller.
 */
using System;
using System.Data;
using System.Globalization;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 消费窗命令信息类
    /// </summary> 
    public class CmdInfo
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 命令键码
        /// </summary>
        public PublicCmdKey Key { get; set; }

        /// <summary>
        /// 命令参数
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 命令状态
        /// </summary>
        public CmdStatus Status { get; set; }

        /// <summary>
        /// 命令处理结果
        /// </summary>
        public YKTResultCode ResultCode { get; set; }

        /// <summary>
        /// 命令处理描述
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDateTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifyDateTime { get; set; }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static CmdInfo Create(DataRow row)
        {
            // A null row still yields an object whose properties all keep their defaults: ID 0,
            // null strings and DateTime.MinValue for both times.
            CmdInfo model = null;
            model = new CmdInfo();
            if (row != null)
            {
                // Columns are read by name, so a row without any of these eight columns throws
                // from the DataRow indexer. Conversion to int, the enums, string and DateTime is
                // left to DBHelper.GetData.
                model.ID = DBHelper.GetData<int>(row["ID"]);
                model.Key = DBHelper.GetData<PublicCmdKey>(row["Key"]);
                model.Value = DBHelper.GetData<string>(row["Value"]);
                model.Status = DBHelper.GetData<CmdStatus>(row["Status"]);
                model.ResultCode = DBHelper.GetData<YKTResultCode>(row["ResultCode"]);
                model.Description = DBHelper.GetData<string>(row["Description"]);
                model.CreateDateTime = DBHelper.GetData<DateTime>(row["CreateDateTime"]);
                model.ModifyDateTime = DBHelper.GetData<DateTime>(row["ModifyDateTime"]);
            }
            return model;
        }

        /// <summary>
        /// 更新消费任务结果
        /// </summary>
        /// <param name="resultAction">结果回调</param>
        public void Update(Action<bool, String> resultAction)
        {
            // The time is taken once, so the value written to the row and the value later kept in
            // ModifyDateTime are identical.
            DateTime curTime = DateTime.Now;
            // Single quotes are doubled so the text stays inside the quoted SQL literal: O'Neil
            // becomes O''Neil. A null Description formats as nothing and is stored as an empty
            // string.
            string safeDescription = Description == null ? null : Description.Replace("'", "''");
            // Status and ResultCode are written as their integer enum values. The time is
            // formatted as yyyy-MM-dd HH:mm:ss whatever the machine's culture.
            string sqlStr = string.Format(@"
UPDATE [PublicCmdInfo]
   SET [Status] = {0}
      ,[ResultCode] = {1}
      ,[Description] = '{2}'
      ,[ModifyDateTime] = '{3}'
 WHERE [ID] = {4}", (int)Status, (Int32)ResultCode, safeDescription, curTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), ID);
            // Update returns nothing itself. Success or failure reaches the caller only through
            // this lambda, which receives the exception from the service.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sqlStr,
                (erc, exception) =>
                {
                    // With no callback the outcome is dropped, and the in-memory ModifyDateTime is
                    // not changed even when the write succeeds.
                    if (resultAction != null)
                    {
                        if (exception == null)
                        {
                            this.ModifyDateTime = curTime;
                            resultAction.Invoke(true, "");
                        }
                        else
                        {
                            // On failure the exception message is passed on, and ModifyDateTime
                            // keeps its previous value.
                            resultAction.Invoke(false, exception.Message);
                        }
                    }
                }, false);
        }
    }
}
