/*
 * Copies all rows of a DataTable into a named SQL Server table with SqlBulkCopy, matching columns
 * by name and sending rows in batches.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace Selnetix.Comm
{
    /// <summary>
    /// SQL大数据批量插入工具类,大量数据更新数据库请使用:SqlBulkCopy!
    /// </summary>
    public static class SqlBulkCopyHelper
    {
        /// <summary>
        /// DataTable批量插入SQL Server表
        /// </summary>
        /// <param name="connectionStr">数据库链接</param>
        /// <param name="dataTableName">表名称</param>
        /// <param name="sourceDataTable">DataTable</param>
        /// <param name="batchSize">批处理个数,默认:100000</param>
        public static void SqlBulkCopyByDataTable(string connectionStr, string dataTableName, System.Data.DataTable sourceDataTable, int batchSize = 100000)
        {
            using (SqlConnection conn = new SqlConnection(connectionStr))
            {
                // The bulk copy opens its own connection from the connection string, and
                // UseInternalTransaction commits each batch separately, so a failure rolls back
                // only the current batch.
                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(connectionStr, SqlBulkCopyOptions.UseInternalTransaction))
                {
                    try
                    {
                        bulkCopy.DestinationTableName = dataTableName;
                        // With the default 100000, a 250000-row table goes as batches of 100000,
                        // 100000 and 50000 rows.
                        bulkCopy.BatchSize = batchSize;
                        for (int i = 0; i < sourceDataTable.Columns.Count; i++)
                        {
                            // Each source column maps to the same-named destination column, so a
                            // name missing from the destination makes WriteToServer fail.
                            bulkCopy.ColumnMappings.Add(sourceDataTable.Columns[i].ColumnName, sourceDataTable.Columns[i].ColumnName);
                        }
                        bulkCopy.WriteToServer(sourceDataTable);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }
    }
}
