using System;
using MySql.Data.MySqlClient;

namespace Selnetix.Tests
{
    /// <summary>
    /// Test helper for the MariaDB server that .ci/run starts. Reads SELNETIX_DB_HOST, SELNETIX_DB_PORT,
    /// SELNETIX_DB_USER and SELNETIX_DB_PASSWORD (defaults: 127.0.0.1, 3306, selnetix, selnetix).
    /// </summary>
    public static class MariaDb
    {
        public static string Host => Env("SELNETIX_DB_HOST", "127.0.0.1");
        public static string Port => Env("SELNETIX_DB_PORT", "3306");
        public static string User => Env("SELNETIX_DB_USER", "selnetix");
        public static string Password => Env("SELNETIX_DB_PASSWORD", "selnetix");

        /// <summary>Connection string for the server, and for <paramref name="database"/> when given.</summary>
        public static string ConnectionString(string database = null)
        {
            var cs = $"Server={Host};Port={Port};Uid={User};Pwd={Password};SslMode=None;AllowPublicKeyRetrieval=true;CharSet=utf8mb4";
            return string.IsNullOrEmpty(database) ? cs : cs + ";Database=" + database;
        }

        /// <summary>Creates a fresh database named prefix + random suffix and returns its name.</summary>
        public static string CreateDatabase(string prefix)
        {
            var name = (prefix + "_" + Guid.NewGuid().ToString("N").Substring(0, 12)).ToLowerInvariant();
            Execute("CREATE DATABASE `" + name.Replace("`", "``") + "` CHARACTER SET utf8mb4");
            return name;
        }

        public static void DropDatabase(string name)
        {
            Execute("DROP DATABASE IF EXISTS `" + name.Replace("`", "``") + "`");
        }

        private static void Execute(string sql)
        {
            using (var conn = new MySqlConnection(ConnectionString()))
            {
                conn.Open();
                using (var cmd = new MySqlCommand(sql, conn))
                    cmd.ExecuteNonQuery();
            }
        }

        private static string Env(string name, string fallback)
        {
            var v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }
    }
}
