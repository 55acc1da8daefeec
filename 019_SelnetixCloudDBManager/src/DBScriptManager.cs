/*
 * Reads the database scripts embedded as manifest resources in this assembly and turns them into
 * commands for DBHandler. For SQL Server, the embedded .sql resources are split on GO lines; for
 * Access, .access resources are split on semicolons. The resource whose name contains the
 * configured DBName is the create-database template. GetScript leaves it out of the command list,
 * and GetSqlCreateDBScript returns it whole.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Selnetix.Cloud.DBManager
{
    /// <summary>
    /// 数据库脚本管理
    /// </summary>
    public class DBScriptManager
    {
        #region 单例

        /// <summary>
        /// 单例
        /// </summary>
        private static DBScriptManager m_Single;

        /// <summary>
        /// 单例
        /// </summary>
        public static DBScriptManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DBScriptManager();
                }

                return m_Single;
            }
        }
        #endregion


        /// <summary>
        /// 从资源文件获取创建数据库脚本
        /// </summary>
        /// <returns>脚本命令集合</returns>
        public List<string> GetScript(DataBaseType m_DataBaseType)
        {
            var cmdList = new List<string>();
            // Only SQL Server and Access have scripts; any other type yields an empty list.
            switch (m_DataBaseType)
            {
                case DataBaseType.SqlServer:
                    return GetScript(".sql", "\r\nGO");
                case DataBaseType.Access:
                    return GetScript(".access", ";");
                default:
                    break;
            }
            return cmdList;
        }

        /// <summary>
        /// 获取创建数据库脚本
        /// </summary>
        /// <returns>脚本命令</returns>
        public string GetCreateDBScript(DataBaseType m_DataBaseType)
        {
            // Only SQL Server has a create-database template. Every other type gets an empty
            // string, which CreateDatabase reports as an error.
            switch (m_DataBaseType)
            {
                case DataBaseType.SqlServer:
                    return GetSqlCreateDBScript();
                default:
                    break;
            }
            return string.Empty;
        }

        #region 帮助方法
        /// <summary>
        /// 获取资源文件中脚本文件
        /// </summary>
        /// <param name="suffix">后缀名</param>
        /// <param name="splitStr">分隔符</param>
        /// <returns>脚本集合</returns>
        private List<string> GetScript(string suffix, string splitStr)
        {
            var cmdList = new List<string>();
            var assembly = GetType().Assembly;
            var manifestResourceNames = assembly.GetManifestResourceNames();
            if (manifestResourceNames == null && manifestResourceNames.Length == 1)
            {
                Log.WriteLog("未获取数据库脚本");
                return cmdList;
            }

            // The extension is taken from the last dot, so a resource named Setup.Tables.sql
            // matches .sql. The comparison is case-sensitive.
            var filterList = manifestResourceNames.ToList().FindAll((c) => c.Substring(c.LastIndexOf('.')) == suffix);

            // Only the first name containing DBName is removed, the same one GetSqlCreateDBScript
            // picks, so the template is not run as a schema command.
            int clearIndex = filterList.FindIndex((c) => c.Contains(CloudServiceConfig.Single.DBName));
            if (clearIndex != -1)
            {
                filterList.RemoveAt(clearIndex);
            }

            if (filterList != null && filterList.Count > 0)
            {
                // Resources are read in the order the assembly lists them, and their commands are
                // appended in that order.
                filterList.ForEach((c) =>
                {
                    var stream = assembly.GetManifestResourceStream(c);
                    if (stream != null)
                    {
                        // The whole resource is read into one buffer with a single Read call sized
                        // to the stream length.
                        byte[] byts = new byte[stream.Length];
                        stream.Read(byts, 0, byts.Length);
                        stream.Seek(0, System.IO.SeekOrigin.Begin);

                        // The text is decoded with the system ANSI code page. Only lines that hold
                        // nothing but a case variant of "go" are uppercased, before the split on GO.
                        var cmd = Regex.Replace(Encoding.Default.GetString(byts), @"^[ \t]*go[ \t]*(?=\r?$)", "GO", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        // When the separator ends in a letter (the GO case), a split also needs a
                        // line end or the end of the text right after it, so a line beginning with
                        // GOTO is not a separator. Example: A\r\nGO\r\nB splits into A and \r\nB.
                        var cmds = Regex.Split(cmd, Regex.Escape(splitStr) + (char.IsLetter(splitStr[splitStr.Length - 1]) ? @"(?=\r?\n|$)" : ""));

                        foreach (var item in cmds)
                        {
                            // Pieces that hold only line breaks or whitespace are dropped; kept
                            // pieces keep their original line breaks and leading text.
                            var noneCmd = item.Replace("\r\n", "");
                            if (!string.IsNullOrWhiteSpace(noneCmd))
                            {
                                cmdList.Add(item);
                            }
                        }
                        stream.Close();
                    }
                });
            }

            return cmdList;
        }

        /// <summary>
        /// 获取MSSQL创建数据库脚本
        /// </summary>
        /// <returns></returns>
        private string GetSqlCreateDBScript()
        {
            string cmd = string.Empty;

            var assembly = GetType().Assembly;
            var manifestResourceNames = assembly.GetManifestResourceNames();
            if (manifestResourceNames == null && manifestResourceNames.Length == 1)
            {
                Log.WriteLog("未获取数据库脚本");
                return cmd;
            }

            var filterList = manifestResourceNames.ToList().FindAll((c) => c.Substring(c.LastIndexOf('.')) == ".sql");
            // The template is matched by DBName with the same rule GetScript uses to leave this
            // resource out.
            var index = filterList.FindIndex((c) => c.Contains(CloudServiceConfig.Single.DBName));

            if (index != -1)
            {
                var name = filterList[index];
                cmd = name;

                using (var stream = assembly.GetManifestResourceStream(name))
                {
                    if (stream != null)
                    {
                        byte[] byts = new byte[stream.Length];
                        stream.Read(byts, 0, byts.Length);
                        stream.Seek(0, System.IO.SeekOrigin.Begin);

                        // The template is returned unsplit, with lowercase and mixed-case go
                        // turned into GO, for CreateDatabase to fill with string.Format.
                        cmd = Encoding.Default.GetString(byts).Replace("go", "GO").Replace("Go", "GO").Replace("gO", "GO");
                    }
                }
            }

            // Without a matching resource the result is empty.
            return cmd;
        }

        #endregion
    }
}
