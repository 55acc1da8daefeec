using System;
using System.Threading;
using MySql.Data.MySqlClient;
using Selnetix.Config;
using Selnetix.DataBase;
using Xunit;
using CloudDB = Selnetix.Cloud.DBManager;
using YktDB = Selnetix.YKT.DBManager;

using static Selnetix.Tests.DataStructureTests;

namespace Selnetix.Tests
{
    /// <summary>
    /// 069 and 019 against the local MariaDB. The service database is made as 008's database setting
    /// makes it for MySQL: CreateMySqlDatabase (embedded create script), open, ExcuteScript (embedded
    /// table script). Each test uses its own database and drops it.
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class DBManagerTests
    {
        static string NewName() => "dbm_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>Runs sql with @db set to db, connected to database (none by default).</summary>
        static object Scalar(string sql, string db, string database = null)
        {
            using (var conn = new MySqlConnection(MariaDb.ConnectionString(database)))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                conn.Open();
                cmd.Parameters.AddWithValue("@db", db);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>The service's settings point at db; 069's handler is switched to MySQL as the service does at start.</summary>
        static YktDB.DBHandler Configure(string db)
        {
            var cfg = YKTServiceConfig.Single;
            cfg.IP = MariaDb.Host; cfg.DBName = db; cfg.UserName = MariaDb.User; cfg.Pwd = MariaDb.Password;
            cfg.IsUseUserName = true; cfg.CurrentDBType = DataBaseType.MySql;
            YktDB.DBHandler.Single.CurrentDBType = DataBaseType.MySql;
            return YktDB.DBHandler.Single;
        }

        static void CreateServiceDatabase(string db)
        {
            var handler = Configure(db);
            string err = null;
            Assert.True(handler.CreateMySqlDatabase(MariaDb.Host, db, MariaDb.User, MariaDb.Password, true, ref err), err);
            Assert.True(handler.DBService.Open(MariaDb.Host, db, MariaDb.User, MariaDb.Password, true));
            Wait<bool>(done => handler.ExcuteScript((total, cur, next) => next(), () => done(true)));
        }

        [Fact]
        public void CreateDatabase_RunsEveryEmbeddedTableScript()
        {
            string db = NewName();
            try
            {
                CreateServiceDatabase(db);

                // Every command of the table script made one table; the create-database script is not among them.
                int commands = YktDB.DBScriptManager.Single.GetScript(DataBaseType.MySql).Count;
                Assert.Equal(commands, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = @db", db)));
                Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = @db AND table_name = 'system'", db)));
                Assert.True(Wait<bool>(YktDB.DBHandler.Single.IsExistByDataBase));
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void CreateDatabase_WrongPassword_ReportsErrorAndCreatesNothing()
        {
            string db = NewName();
            var handler = Configure(db);
            string err = null;

            Assert.False(handler.CreateMySqlDatabase(MariaDb.Host, db, MariaDb.User, MariaDb.Password + "x", true, ref err));
            Assert.False(string.IsNullOrEmpty(err));
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM information_schema.schemata WHERE schema_name = @db", db)));
        }

        const string Version = "SELECT `Value` FROM System WHERE `Key` = 'Version'";

        [Fact]
        public void CloudUpdateVersion_MySql_InsertsThenUpdatesTheVersionRow()
        {
            string db = NewName();
            var service = MySqlDataBaseService.NewInstance();
            try
            {
                CreateServiceDatabase(db);
                Assert.True(service.Open(MariaDb.Host, db, MariaDb.User, MariaDb.Password, true));
                var cloud = CloudDB.DBHandler.Single;
                cloud.DBService = service;
                cloud.CurrentDBType = DataBaseType.MySql;

                CloudServiceConfig.Single.Version = @"2.0'a\b";
                Assert.Null(Wait<Exception>(done => cloud.UpdateVersion((n, ex) => done(ex))));
                Assert.Equal(@"2.0'a\b", Scalar(Version, db, db));
                CloudServiceConfig.Single.Version = "2.1";
                Assert.Null(Wait<Exception>(done => cloud.UpdateVersion((n, ex) => done(ex))));

                Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM System", db, db)));
                Assert.Equal("2.1", Scalar(Version, db, db));
            }
            finally
            {
                service.Close();
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void CloudCreateDatabase_NoCreateScriptForType_ReturnsFalseWithMessage()
        {
            // 019 looks for a create script only for SQL Server (none ships); for MySQL it stops before connecting.
            string err = null;

            Assert.False(CloudDB.DBHandler.Single.CreateDatabase("127.0.0.1", NewName(), MariaDb.User, MariaDb.Password, true, ref err));
            Assert.Equal("未获取创建数据库脚本", err);
        }
    }
}
