/*
 * Tests MySqlDataBaseService against a local MariaDB. WithService gives each test a new database,
 * opens the service on it, runs the body, then closes the service and drops the database. Work is
 * queued through ExcuteSqlNonQuery, ExcuteSqlQuery and ExcuteReader, and their callbacks run on
 * the executor threads. Wait turns each callback into a blocking result. The tests cover
 * parameters, errors reported through the callback, a non-query queued next to a pending reader,
 * and rollback of a statement list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;
using Selnetix.DataBase;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// 043 MySql path as 069's DBHandler uses it: Open on the service, then queued
    /// ExcuteSqlNonQuery / ExcuteSqlQuery with callbacks run by the executor threads.
    /// </summary>
    public class DataBaseTests
    {
        /// <summary>
        /// Packs the callback's (result, exception) pair into a Tuple so a test can check both.
        /// TrySetResult keeps the first call and ignores any later one. The 30-second wait fails
        /// the test instead of letting it hang when the callback never comes.
        /// </summary>
        private static Tuple<T, Exception> Wait<T>(Action<Action<T, Exception>> run)
        {
            var tcs = new TaskCompletionSource<Tuple<T, Exception>>();
            run((r, e) => tcs.TrySetResult(Tuple.Create(r, e)));
            Assert.True(tcs.Task.Wait(TimeSpan.FromSeconds(30)), "callback not called");
            return tcs.Task.Result;
        }

        private static void WithService(string prefix, Action<MySqlDataBaseService> body)
        {
            // The database is made before the service opens it, so Open connects to a schema that
            // already exists.
            string db = MariaDb.CreateDatabase(prefix);
            var service = MySqlDataBaseService.NewInstance();
            try
            {
                // The port is kept as a string and parsed here, so a non-numeric value throws
                // before anything is opened.
                Assert.True(service.Open(MariaDb.Host, db, MariaDb.User, MariaDb.Password, int.Parse(MariaDb.Port), true));
                body(service);
            }
            finally
            {
                // Runs in finally even when an assert in body throws. The service is closed before
                // the drop so it holds no connection to the database being removed.
                service.Close();
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void NonQueryAndQueryRunWithParameters()
        {
            WithService("dbt_param", s =>
            {
                Assert.Null(Wait<int>(cb => s.ExcuteSqlNonQuery("CREATE TABLE Card (Id INT, Name VARCHAR(20))", cb)).Item2);
                // The name holds a quote, a parenthesis and a comment marker. Reading it back
                // unchanged later shows it went in as a parameter value and was not spliced into
                // the SQL text.
                var insert = s.GetDbDbParameterArrayFrom(new List<ParamsInfo> { new ParamsInfo("@id", 7), new ParamsInfo("@name", "张三'); --") });
                var inserted = Wait<int>(cb => s.ExcuteSqlNonQuery("INSERT INTO Card (Id, Name) VALUES (@id, @name)", insert, cb));
                Assert.Null(inserted.Item2);
                Assert.Equal(1, inserted.Item1);

                // The third ParamsInfo argument is a MySqlDbType cast to int, so this parameter
                // carries an explicit type.
                var select = s.GetDbDbParameterArrayFrom(new List<ParamsInfo> { new ParamsInfo("@id", 7, (int)MySqlDbType.Int32) });
                var rows = Wait<DataTable>(cb => s.ExcuteSqlQuery("SELECT Name FROM Card WHERE Id = @id", select, cb));
                Assert.Null(rows.Item2);
                Assert.Equal(1, rows.Item1.Rows.Count);
                Assert.Equal("张三'); --", rows.Item1.Rows[0]["Name"]);
            });
        }

        [Fact]
        public void BadSqlReportsErrorThroughCallback()
        {
            WithService("dbt_bad", s =>
            {
                var result = Wait<int>(cb => s.ExcuteSqlNonQuery("INSERT INTO NoSuchTable VALUES (1)", cb));
                // A failing statement is reported through the callback, with -1 as the count and
                // the MySqlException as the error. The call itself does not throw.
                Assert.Equal(-1, result.Item1);
                Assert.IsType<MySqlException>(result.Item2);

                // The executor keeps running after the failure.
                Assert.Null(Wait<DataTable>(cb => s.ExcuteSqlQuery("SELECT 1", cb)).Item2);
            });
        }

        [Fact]
        public void NonQueryWithTheTextOfAPendingReader_RunsAsNonQuery_AndTheReaderStillReads()
        {
            WithService("dbt_kind", s =>
            {
                var busy = new System.Threading.ManualResetEventSlim();
                var go = new System.Threading.ManualResetEventSlim();
                s.ExcuteSqlNonQuery("DO 0", (n, e) => { busy.Set(); go.Wait(30000); }); // holds the executor while both are queued
                // busy is set only once the executor has picked up the first job, so the later
                // calls surely queue behind it.
                Assert.True(busy.Wait(30000), "executor not started");
                var read = new TaskCompletionSource<bool>();
                s.ExcuteReader("SELECT 1", (rd, e) => { read.TrySetResult(rd != null && rd.Read()); rd?.Close(); });
                // go is released only after this non-query is queued. The reader and a non-query
                // with the same "SELECT 1" text are therefore pending together. The non-query must
                // finish without error, and the reader must still return its row.
                Assert.Null(Wait<int>(cb => { s.ExcuteSqlNonQuery("SELECT 1", cb, true); go.Set(); }).Item2);
                Assert.True(read.Task.Wait(30000) && read.Task.Result, "the reader got no row");
            });
        }

        [Fact]
        public void FailedStatementInTransactionListRollsBackTheEarlierOnes()
        {
            WithService("dbt_tran", s =>
            {
                // InnoDB is needed because MyISAM tables ignore rollback, and the check at the end
                // depends on it.
                Assert.Null(Wait<int>(cb => s.ExcuteSqlNonQuery("CREATE TABLE Card (Id INT) ENGINE=InnoDB", cb)).Item2);
                // The list callback receives (sql, count, ex) for each statement. Only a failure
                // is passed on, so Wait returns the failing statement's text.
                var failed = Wait<string>(cb => s.ExcuteSqlNonQuery(
                    new List<string> { "INSERT INTO Card (Id) VALUES (1)", "INSERT INTO NoSuchTable VALUES (1)" },
                    (sql, count, ex) => { if (ex != null) cb(sql, ex); }, null));
                Assert.Equal("INSERT INTO NoSuchTable VALUES (1)", failed.Item1);

                var rows = Wait<DataTable>(cb => s.ExcuteSqlQuery("SELECT Id FROM Card", cb));
                Assert.Null(rows.Item2);
                // No rows means the first INSERT, which ran before the failure, was rolled back.
                Assert.Equal(0, rows.Item1.Rows.Count);
            });
        }
    }
}
