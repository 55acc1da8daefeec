/*
 * Exports every base table of the connected MySQL database to a UTF-8 SQL script and runs such a
 * script back, all through one MySqlCommand whose connection must already be open. ExportToFile
 * lists the tables and writes, for each one, a DROP, its CREATE statement and one INSERT per row,
 * with values rendered by ToSqlValue. ImportFromFile splits a script at semicolons outside quotes
 * and passes each piece to Execute. Dispose releases nothing, so the caller keeps ownership of the
 * command.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using MySql.Data.MySqlClient;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// MySql数据库备份: 经由命令对象的连接(须已打开), 把当前库全部表的建表语句与数据导出为SQL脚本, 或执行这样的脚本导入
    /// </summary>
    public class MySqlBackup : IDisposable
    {
        /// <summary>
        /// Query and Execute both overwrite CommandText on this one command, so an instance runs
        /// one operation at a time.
        /// </summary>
        private readonly MySqlCommand m_Command;

        public MySqlBackup(MySqlCommand cmd)
        {
            m_Command = cmd;
        }

        /// <summary>
        /// 导出到文件(目录不存在时创建); 每张表先删后建, 再逐行INSERT
        /// </summary>
        public void ExportToFile(string filePath)
        {
            string dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // The false argument overwrites an existing file; UTF8Encoding(false) writes no byte
            // order mark.
            using (var writer = new StreamWriter(filePath, false, new UTF8Encoding(false)))
            {
                // With foreign key checks off, tables can be dropped, created and filled in the
                // order SHOW FULL TABLES returns them, whatever their references.
                writer.WriteLine("SET FOREIGN_KEY_CHECKS=0;");
                foreach (DataRow tableRow in Query("SHOW FULL TABLES WHERE Table_type = 'BASE TABLE'").Rows)
                {
                    // A backtick inside a name is doubled before quoting, so a`b becomes `a``b`.
                    string table = "`" + tableRow[0].ToString().Replace("`", "``") + "`";
                    writer.WriteLine("DROP TABLE IF EXISTS {0};", table);
                    // Column 1 of SHOW CREATE TABLE holds the CREATE statement, which has no
                    // trailing semicolon of its own.
                    writer.WriteLine("{0};", Query("SHOW CREATE TABLE " + table).Rows[0][1]);
                    foreach (DataRow row in Query("SELECT * FROM " + table).Rows)
                    {
                        var values = new string[row.ItemArray.Length];
                        for (int i = 0; i < values.Length; i++)
                        {
                            values[i] = ToSqlValue(row[i]);
                        }
                        // The INSERT names no columns, so its values follow the column order of
                        // the CREATE statement just written.
                        writer.WriteLine("INSERT INTO {0} VALUES ({1});", table, string.Join(",", values));
                    }
                }
                writer.WriteLine("SET FOREIGN_KEY_CHECKS=1;");
            }
        }

        /// <summary>
        /// 从SQL脚本文件导入: 按引号外的分号逐条执行语句
        /// </summary>
        public void ImportFromFile(string filePath)
        {
            string script = File.ReadAllText(filePath, Encoding.UTF8);
            var statement = new StringBuilder();
            char quote = '\0';
            // A semicolon ends a statement only outside quotes, so 'a;b' stays inside one
            // statement.
            for (int i = 0; i < script.Length; i++)
            {
                char c = script[i];
                if (quote != '\0')
                {
                    statement.Append(c);
                    // Inside quotes or double quotes a backslash carries the next character along
                    // unchecked, so \' does not close the string.
                    if (c == '\\' && quote != '`' && i + 1 < script.Length)
                    {
                        statement.Append(script[++i]);
                    }
                    else if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == ';')
                {
                    // The semicolon itself is not added to the statement text.
                    Execute(statement.ToString());
                    statement.Clear();
                }
                else
                {
                    if (c == '\'' || c == '"' || c == '`')
                    {
                        quote = c;
                    }
                    statement.Append(c);
                }
            }
            // Text after the last semicolon is run too; a trailing newline alone is skipped by
            // Execute.
            Execute(statement.ToString());
        }

        private void Execute(string sql)
        {
            if (string.IsNullOrWhiteSpace(sql))
            {
                return;
            }
            m_Command.CommandText = sql;
            m_Command.ExecuteNonQuery();
        }

        private DataTable Query(string sql)
        {
            m_Command.CommandText = sql;
            var table = new DataTable();
            using (var adapter = new MySqlDataAdapter(m_Command))
            {
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// 值转SQL字面量: 空值为NULL, 二进制为十六进制, 时间为'yyyy-MM-dd HH:mm:ss', 字符串转义引号与反斜杠
        /// </summary>
        private static string ToSqlValue(object value)
        {
            if (value == null || value is DBNull) return "NULL";
            // An empty array becomes '' because 0x alone is not a literal; {0x0A, 0xFF} becomes
            // 0x0AFF.
            if (value is byte[] bytes) return bytes.Length == 0 ? "''" : "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
            if (value is bool flag) return flag ? "1" : "0";
            // The format has no fraction of a second.
            if (value is DateTime time) return "'" + time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            // Numbers use the invariant culture, so 1.5 is written with a point. TimeSpan is
            // IFormattable but is sent on to the quoted form.
            if (value is IFormattable number && !(value is TimeSpan)) return number.ToString(null, CultureInfo.InvariantCulture);
            return "'" + MySqlHelper.EscapeString(value.ToString()) + "'";
        }

        public void Dispose()
        {
        }
    }
}
