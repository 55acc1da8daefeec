/*
 * Handles request 32, which replaces the rows of one database table inside a time window with the
 * rows of a supplied DataTable. It first deletes the existing rows whose time column falls on the
 * requested days, then inserts the new rows. MySql gets one generated multi-row INSERT statement;
 * every other database type goes through the bulk copy helper. QuoteIdentifier quotes names for
 * the current database type, and ProcessMySqlData with IsLiteralValue decides how each cell is
 * written as SQL text. A single reply reports OK or DBError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Protocol;
using MySql.Data.MySqlClient;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0020 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 32;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2094);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            int rndMsgID = YKTMessageID.YKT_0x00010020;

            if (!yktClientHandler.HasLogin)
                return;

            // MessageData layout: the DataTable, whose TableName names the target table and whose
            // rows are the new data; the window start; the window end; and the name of the time
            // column to filter on.
            var dataTable = (DataTable)messageBag.MessageData[0];
            var startTime = (DateTime)messageBag.MessageData[1];
            var endTime = (DateTime)messageBag.MessageData[2];
            var timeColumnName = (string)messageBag.MessageData[3];

            // The window is widened to whole days. Time parts are dropped and the end bound moves
            // to midnight of the following day, exclusive. For example, a start of day D at 14:00
            // and an end of day E at 09:30 delete rows from D 00:00:00 up to but not including E+1
            // 00:00:00. The configured database is selected first, in the same command.
            string deleteSql = string.Format("use {4};delete from {0} where {1} >= '{2}' and {1} < '{3}'", QuoteIdentifier(dataTable.TableName), QuoteIdentifier(timeColumnName), startTime.Date.ToString("yyyy-MM-dd HH:mm:ss"), endTime.Date.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"),YKTServiceConfig.Single.DBName);
            DBHandler.Single.DBService.ExcuteSqlNonQuery(deleteSql, (count, exception) =>
            {
                if (exception == null)
                {
                    // The insert starts only from the delete callback, so old rows are gone before
                    // new ones are written. A delete error skips the insert and replies DBError.
                    switch (DBHandler.Single.CurrentDBType)
                    {
                        case DataBaseType.SqlServer:
                        case DataBaseType.Access:
                        // SqlServer, Access and any unlisted type share the bulk copy path; only
                        // MySql is matched separately.
                        default:
                            {
                                DBHandler.Single.SqlBulkCopyByDataTable(dataTable, 100000, (isOK, errStr) =>
                                {
                                    if (isOK)
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                                    else
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, null, 0);
                                });
                            }
                            break;
                        case DataBaseType.MySql:
                            {
                                //拼接sql
                                var sql = ProcessMySqlData(dataTable);
                                // The whole table is sent as one statement, so MySql reports a
                                // single result or error for all rows.
                                DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (count2, exception2) =>
                                {
                                    if (exception2 == null)
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                                    else
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, null, 0);
                                }, false);
                            }
                            break;
                    }
                }
                else
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, null, 0);
            }, false);
        }

        /// <summary>
        /// Wraps a name in the current database type's delimiters and doubles any closing delimiter
        /// inside it. For MySql, a`b becomes `a``b`. A null name becomes an empty quoted
        /// identifier.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            var text = name ?? string.Empty;
            switch (DBHandler.Single.CurrentDBType)
            {
                case DataBaseType.MySql:
                    return "`" + text.Replace("`", "``") + "`";
                case DataBaseType.SqlServer:
                    return "[" + text.Replace("]", "]]") + "]";
                default:
                    return "\"" + text.Replace("\"", "\"\"") + "\"";
            }
        }

        /// <summary>
        /// Returns true for DBNull, Boolean and the numeric type codes SByte through Decimal, which
        /// the insert writes unquoted. The value must not be null; DataRow cells hold DBNull for
        /// missing values.
        /// </summary>
        private static bool IsLiteralValue(object value)
        {
            var typeCode = Type.GetTypeCode(value.GetType());
            return typeCode == TypeCode.DBNull || typeCode == TypeCode.Boolean || (typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal);
        }

        /// <summary>
        /// 获取mysql插入sql
        /// </summary>
        private string ProcessMySqlData(DataTable dataTable)
        {
            StringBuilder stringBuilder = new StringBuilder();

            if (dataTable != null)
            {
                // The column list is built once, in DataTable column order, and every row's values
                // below follow that same order.
                stringBuilder.Append(string.Format("INSERT INTO {0}(", QuoteIdentifier(dataTable.TableName)));
                for (int j = 0; j < dataTable.Columns.Count; j++)
                {
                    if (j != dataTable.Columns.Count - 1)
                    {
                        stringBuilder.Append(string.Format("{0},", QuoteIdentifier(dataTable.Columns[j].ColumnName)));
                    }
                    else
                    {
                        stringBuilder.Append(string.Format("{0}) VALUES", QuoteIdentifier(dataTable.Columns[j].ColumnName)));
                    }
                }
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    var dataRow = dataTable.Rows[i];
                    //拼接values
                    StringBuilder insertValues = new StringBuilder();
                    insertValues.Append("(");
                    for (int j = 0; j < dataTable.Columns.Count; j++)
                    {
                        // String columns are always quoted and escaped, so a DBNull in a string
                        // column becomes '' rather than NULL.
                        if (dataTable.Columns[j].DataType == typeof(string))
                        {
                            insertValues.Append(string.Format("'{0}',", MySqlHelper.EscapeString(Convert.ToString(dataRow[j]))));
                        }
                        else if (dataTable.Columns[j].DataType == typeof(byte[]))
                        {
                            // byte[] cells become a MySql hex literal. For example, bytes 1A 2B
                            // give the BitConverter text 1A-2B and then 0x1A2B.
                            var bytes = DBHelper.GetData<byte[]>(dataRow[j]);
                            var str = BitConverter.ToString(bytes).Replace("-", "");
                            insertValues.Append(string.Format("0x{0},", str));
                        }
                        else
                        {
                            var value = dataRow[j];
                            // Numbers, booleans and DBNull go in bare, with DBNull written as
                            // NULL. Any other type, such as DateTime, is written as quoted,
                            // escaped text from Convert.ToString.
                            if (IsLiteralValue(value))
                                insertValues.Append(string.Format("{0},", value is DBNull ? "NULL" : value));
                            else
                                insertValues.Append(string.Format("'{0}',", MySqlHelper.EscapeString(Convert.ToString(value))));
                        }
                    }
                    insertValues.Remove(insertValues.Length - 1, 1);
                    insertValues.Append("),");
                    stringBuilder.Append(insertValues.ToString());
                }
                // Each value and each row is followed by a comma, and the last comma is trimmed
                // each time. For columns a and b with rows (1,'x') and (2,'y'), the result is
                // INSERT INTO `t`(`a`,`b`) VALUES(1,'x'),(2,'y');
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                stringBuilder.Append(";");
            }
            return stringBuilder.ToString();
        }
    }
}
