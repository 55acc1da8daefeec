/*
 * Builds a throwaway MariaDB database holding one row in table mid, points the shared SynDBHandler
 * at it, and follows that row through to a SchoolPersonnelRecord. IsExistByDataBase and
 * ExcuteSqlQuery both answer through callbacks, so the test collects their results and spins until
 * they arrive. The finally block closes the singleton's connection and drops the database whether
 * or not the asserts pass.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using MySql.Data.MySqlClient;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Interop.School;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// 026: the school's middle database that SchoolHelper polls, reached through SynDBHandler, and
    /// its rows read into SchoolPersonnelRecord.
    /// </summary>
    public class InteropSchoolTests
    {
        [Fact]
        public void SynDBHandler_OpensMiddleDatabase_AndItsRowsBecomePersonnelRecords()
        {
            // CreateDatabase appends a random 12-character suffix, so parallel runs never share a
            // database.
            string db = MariaDb.CreateDatabase("school");
            try
            {
                // The row holds raw values whose cleanup the asserts check: a trailing NUL after
                // the card number, a padded job number, a blank bj2, NULL in bj3, bj5 and bj6, and
                // a padded class in bj4.
                using (var conn = new MySqlConnection(MariaDb.ConnectionString(db)))
                using (var cmd = new MySqlCommand("CREATE TABLE mid (cardid varchar(20), jobnumber varchar(20), name varchar(20), xb varchar(4), bj1 varchar(20), bj2 varchar(20), bj3 varchar(20), bj4 varchar(20), bj5 varchar(20), bj6 varchar(20));" +
                    "INSERT INTO mid VALUES (@card, ' S001 ', @name, @sex, @grade, '  ', NULL, @class, NULL, NULL)", conn))
                {
                    conn.Open();
                    cmd.Parameters.AddWithValue("@card", "00123\0");
                    cmd.Parameters.AddWithValue("@name", "李雷");
                    cmd.Parameters.AddWithValue("@sex", "女");
                    cmd.Parameters.AddWithValue("@grade", "初一");
                    cmd.Parameters.AddWithValue("@class", " 二班 ");
                    cmd.ExecuteNonQuery();
                }

                // Single is shared by every caller, so the settings made here stay after the test.
                var handler = SynDBHandler.Single;
                handler.Info = new DBInfo { CurrentDBType = DataBaseType.MySql, DBServiceName = MariaDb.Host, DBName = db, UserName = MariaDb.User, Pwd = MariaDb.Password, IsUseUserName = true };
                handler.CurrentDBType = DataBaseType.MySql; // opens it
                Assert.True(handler.DBService.IsOpened);

                var exists = new List<bool>();
                // SpinUntil returns false on timeout instead of throwing, so a missing answer only
                // shows up in the Assert.Equal below.
                handler.IsExistByDataBase(exists.Add);
                SpinWait.SpinUntil(() => exists.Count == 1, 5000);
                // The rename waits until the first answer is in, so the list reads true, then
                // false.
                handler.Info.DBName = db + "_gone";
                handler.IsExistByDataBase(exists.Add);
                SpinWait.SpinUntil(() => exists.Count == 2, 5000);
                Assert.Equal(new List<bool> { true, false }, exists);

                DataTable table = null;
                handler.DBService.ExcuteSqlQuery("SELECT * FROM mid", (t, e) => table = t);
                SpinWait.SpinUntil(() => table != null, 5000);
                // Assert.Single fails unless the query returned exactly one row.
                var record = SchoolPersonnelRecord.Create(Assert.Single(table.Rows.Cast<DataRow>()));
                Assert.Equal("00123", record.CardNo);
                Assert.Equal("S001", record.PCode);
                Assert.Equal("李雷", record.Name);
                // bj1 "初一" and the trimmed bj4 "二班" are joined with "/".
                Assert.Equal("初一/二班", record.Organize); // blank levels leave no segment
                Assert.Equal(SexType.Woman, record.Sex);
            }
            finally
            {
                // The ?. skips Close when no DBService was ever created.
                SynDBHandler.Single.DBService?.Close();
                MariaDb.DropDatabase(db);
            }
        }
    }
}
