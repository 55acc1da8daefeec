/*
 * Loads SQL scripts embedded as assembly resources and turns them into command lists for
 * DBHandler. Resources are picked by suffix (.sql, .mysql, .access). The first resource whose name
 * contains the built-in database name token is the create-database script: GetCreateDBScript
 * serves it alone, and it is left out of the command lists. SQL Server scripts run tables first,
 * then files ending pk.sql, then tr.sql, and are split at GO lines; MySQL and Access scripts are
 * split at semicolons. In the command lists the built-in name is replaced with the configured
 * database name.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.DBManager
{
    public class DBScriptManager
    {
        private static DBScriptManager m_Single;
        public static DBScriptManager Single
        {
            get
            {
                if (null == m_Single)
                {
                    m_Single = new DBScriptManager();
                }

                return m_Single;
            }
        }

        /// <summary>
        /// Unknown types get an empty list.
        /// </summary>
        public List<string> GetScript(DataBaseType m_DataBaseType)
        {
            List<string> cmdList = new List<string>();

            switch (m_DataBaseType)
            {
                case DataBaseType.SqlServer:

                    // SQL Server pieces are cut at a line break followed by GO, and MySQL and
                    // Access pieces at each semicolon.
                    return GetSqlServerScript(".sql", "\r\nGO");

                case DataBaseType.MySql:
                    return GetScript(".mysql", ";");

                case DataBaseType.Access:

                    return GetScript(".access", ";");
            }

            return cmdList;
        }

        public string GetCreateDBScript(DataBaseType m_DataBaseType)
        {
            switch (m_DataBaseType)
            {
                case DataBaseType.SqlServer:
                    return GetSqlCreateDBScript(".sql");
                case DataBaseType.MySql:
                    return GetSqlCreateDBScript(".mysql");
                // Access has no create-database script, so the empty string below is returned.
                case DataBaseType.Access:
                    break;
            }

            return string.Empty;
        }

        private List<string> GetScript(string suffix,string splitStr)
        {
            List<string> cmdList = new List<string>();

            // Resources are read from the assembly that declares this class.
            var assembly = base.GetType().Assembly;

            var resultNames = assembly.GetManifestResourceNames();

            if(resultNames == null && resultNames.Length == 1)
            {
                Log.WriteLog("未获取数据库脚本", LogLevel.Error);

                return cmdList;
            }

            var manNames = resultNames.ToList().FindAll(c => c.Substring(c.LastIndexOf('.')) == suffix);

            //创建数据库脚本 需要单独处理
            var createDbIndex = manNames.FindIndex(c => c.Contains("SelnetixYKT"));

            if(createDbIndex != -1)
            {
                manNames.RemoveAt(createDbIndex);
            }

            if (manNames != null && manNames.Count > 0)
            {
                manNames.ForEach(c =>
                {
                    var stream = assembly.GetManifestResourceStream(c);

                    if (stream != null)
                    {
                        // The whole resource is read in one Read call and decoded with
                        // Encoding.Default, so a script's bytes must be in that encoding.
                        var buffers = new byte[stream.Length];

                        //读取数据流
                        stream.Read(buffers, 0, buffers.Length);

                        //重置
                        stream.Seek(0, SeekOrigin.Begin);

                        var scriptStr = Encoding.Default.GetString(buffers).Replace("go", "GO").Replace("Go", "GO").Replace("gO", "GO");

                        var splitStrs = scriptStr.Split(new[] { splitStr }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (var str in splitStrs)
                        {
                            // Each piece has the token replaced with the configured name, and
                            // whitespace-only pieces are dropped.
                            var trimStr = str.Replace("SelnetixYKT", $"{YKTServiceConfig.Single.DBName}");

                            if (!string.IsNullOrWhiteSpace(trimStr))
                            {
                                cmdList.Add(trimStr);
                            }
                        }

                        stream.Close();
                    }
                });
            }

            return cmdList;
        }
        private List<string> GetSqlServerScript(string suffix,string splitStr)
        {
            List<string> cmdList = new List<string>();

            var assembly = base.GetType().Assembly;
            var resultNames = assembly.GetManifestResourceNames();
            if (resultNames == null && resultNames.Length == 1)
            {
                Log.WriteLog("未获取数据库脚本", LogLevel.Error);

                return cmdList;
            }

            List<string> createTable = new List<string>();
            List<string> createKeys = new List<string>();
            List<string> createTriggers = new List<string>();
            var manNames = resultNames.ToList().FindAll(c => c.Substring(c.LastIndexOf('.')) == suffix);
            //创建数据库脚本 需要单独处理
            var createDbIndex = manNames.FindIndex(c => c.Contains("SelnetixYKT"));
            if (createDbIndex != -1)
            {
                manNames.RemoveAt(createDbIndex);
            }

            for (int i = 0; i < manNames.Count; i++)
            {
                // Grouping by the last six characters orders the run as tables, then names ending
                // pk.sql, then tr.sql, each group in manifest order, so keys and triggers come
                // after the tables they use. For example, a name ending Users.sql goes with the
                // tables and one ending UsersPK.sql with the keys.
                if (manNames[i].Substring(manNames[i].Length - 6).ToLower() == "pk.sql")
                {
                    createKeys.Add(manNames[i]);
                }
                else if (manNames[i].Substring(manNames[i].Length - 6).ToLower() == "tr.sql")
                {
                    createTriggers.Add(manNames[i]);
                }
                else
                {
                    createTable.Add(manNames[i]);
                }
            }
            manNames.Clear();
            manNames.AddRange(createTable);
            manNames.AddRange(createKeys);
            manNames.AddRange(createTriggers);
            if (manNames != null && manNames.Count > 0)
            {
                manNames.ForEach(c =>
                {
                    var stream = assembly.GetManifestResourceStream(c);

                    if (stream != null)
                    {
                        var buffers = new byte[stream.Length];

                        //读取数据流
                        stream.Read(buffers, 0, buffers.Length);

                        //重置
                        stream.Seek(0, SeekOrigin.Begin);

                        // Every case variant of go becomes GO anywhere in the text, including
                        // inside names and literals, so a lowercase separator line is also matched
                        // by the split below.
                        var scriptStr = Encoding.Default.GetString(buffers).Replace("go", "GO").Replace("Go", "GO").Replace("gO", "GO");
                        // Only the bracketed form of the token is replaced here, unlike the plain
                        // replacement in GetScript.
                        scriptStr = scriptStr.Replace("[SelnetixYKT]", $"[{YKTServiceConfig.Single.DBName}]");

                        var splitStrs = scriptStr.Split(new[] {splitStr }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (var str in splitStrs)
                        {
                            // Line breaks are stripped only for the blank test; the piece is added
                            // with its original text.
                            var trimStr = str.Replace("\r\n", "");

                            if (!string.IsNullOrWhiteSpace(trimStr))
                            {
                                cmdList.Add(str);
                            }
                        }

                        stream.Close();
                    }
                });
            }

            return cmdList;
        }

        /// <summary>
        /// Returns the full text of the create script with GO case fixed and nothing split or
        /// replaced, or an empty string when no resource name contains the token.
        /// </summary>
        private string GetSqlCreateDBScript(string suffixName)
        {
            string sqlStr = string.Empty;

            var assembly = base.GetType().Assembly;

            var resultNames = assembly.GetManifestResourceNames();

            if (resultNames == null && resultNames.Length == 1)
            {
                Log.WriteLog("未获取数据库脚本", LogLevel.Error);

                return sqlStr;
            }

            var manNames = resultNames.ToList().FindAll(c => c.Substring(c.LastIndexOf('.')) == suffixName);

            var findIndex = manNames.FindIndex(c => c.Contains("SelnetixYKT"));

            if (findIndex != -1)
            {
                sqlStr = manNames[findIndex];

                using (var stream = assembly.GetManifestResourceStream(sqlStr))
                {
                    if (stream != null)
                    {
                        var buffers = new byte[stream.Length];

                        //读取数据流

                        stream.Read(buffers, 0, buffers.Length);

                        //重置
                        stream.Seek(0, SeekOrigin.Begin);

                        sqlStr = Encoding.Default.GetString(buffers).Replace("go", "GO").Replace("Go", "GO").Replace("gO", "GO");

                        stream.Close();
                    }
                }
            }

            return sqlStr;
        }
    }
}
