/*
 * Runs the old-database sync path end to end on MariaDB. SynDBHandler is pointed at a hand-built
 * old database, CorporationTableInfo reads its company row, and ObjectHanlder's internal object
 * methods, reached by reflection through Call, rename the organize and create a department and a
 * person in the new YKT database. The results are checked with direct SQL. Two more tests check
 * that a second Area with a name already used under the same parent returns DATADOUBLE and leaves
 * one row, also for a name ending in a backslash.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading;
using MySql.Data.MySqlClient;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using SyleFen;
using Xunit;
using YktDB = Selnetix.YKT.DBManager;

using static Selnetix.Tests.DataStructureTests;

namespace Selnetix.Tests
{
    /// <summary>
    /// 028's sync handlers against MariaDB: the old database is read through SynDBHandler (MySql
    /// type; of BaseInfoHelper's queries only the company one has a MySQL form, the others are
    /// Access/SQL Server text), the new YKT database is written through ObjectHanlder. A controller's
    /// doors (CreateObjectV2) are not run: the new controller is cached through its parent's
    /// manager (030 keeps one cache per manager), not NetDeviceManager, so its doors find no parent.
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class SyleFenTests
    {
        /// <summary>ObjectHanlder's object methods are internal (MainWindow calls them).</summary>
        static void Call(string method, params object[] args) =>
            typeof(ObjectHanlder).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ObjectHanlder.Single, args);

        /// <summary>
        /// Turns CreateObject's callback into a blocking call that returns the result code and the
        /// created object together.
        /// </summary>
        static Tuple<YKTResultCode, BaseObject> Create(IdentityGUID parent, BaseObject obj) =>
            Wait<Tuple<YKTResultCode, BaseObject>>(done => Call("CreateObject", parent, obj, new Action<YKTResultCode, BaseObject>((code, o) => done(Tuple.Create(code, o)))));

        [Fact]
        public void OldCompany_BecomesTheOrganize_WithDepartmentAndPerson()
        {
            // The factory database gets the Area and Personnel tables, which the create calls
            // below write to.
            string ykt = FactoryDatabase("sylefen", typeof(Area), typeof(Personnel));
            string old = MariaDb.CreateDatabase("sylefen_old");
            try
            {
                using (var conn = new MySqlConnection(MariaDb.ConnectionString(old)))
                {
                    conn.Open();
                    // The company name is padded with spaces, but the check below expects "Acme"
                    // in ObjectInfo, so the padding must be trimmed somewhere between this row and
                    // the saved organize.
                    new MySqlCommand("CREATE TABLE Corporation (CorName VARCHAR(50), CorEnName VARCHAR(50), Phone VARCHAR(20), Fax VARCHAR(20), Principal VARCHAR(20), CorDesc VARCHAR(50), CompanyAddr VARCHAR(50));" +
                        "INSERT INTO Corporation VALUES (' Acme ', 'Acme', '1', '2', 'Li', ' old HQ ', 'Road 1')", conn).ExecuteNonQuery();
                }
                SynDBHandler.Single.Info = new DBInfo { CurrentDBType = DataBaseType.MySql, DBServiceName = MariaDb.Host, DBName = old, UserName = MariaDb.User, Pwd = MariaDb.Password, IsUseUserName = true };
                SynDBHandler.Single.CurrentDBType = DataBaseType.MySql;
                // Confirms the old database is reachable before the company query runs against it.
                Assert.True(Wait<bool>(done => SynDBHandler.Single.IsExistByDataBase(done)));

                var corporation = new CorporationTableInfo();
                // Query's callback carries no result; the row is read from corporation.Info
                // afterwards.
                Wait<bool>(done => corporation.Query(() => done(true)));
                // Organize 1 comes from the factory data and is renamed after the old company.
                var organize = Wait<BaseObject>(done => Call("GetObject", new IdentityGUID(ObjectType.Organize, 1, 0), new Action<YKTResultCode, BaseObject>((code, o) => done(o))));
                organize.Name = corporation.Info.CorName;
                organize.Remark = corporation.Info.CorDesc;
                Assert.Equal(YKTResultCode.OK, Wait<YKTResultCode>(done => Call("ModifyObject", organize, new Action<YKTResultCode, BaseObject, BaseObject>((code, n, o) => done(code)), null)));

                var department = BaseObject.Create(ObjectType.Group);
                department.Name = "Sales";
                // The ID of the new department becomes the parent identity of the person created
                // next.
                var dept = Create(organize.Identity, department);
                var person = (Personnel)BaseObject.Create(ObjectType.Personnel);
                person.Name = "Wang";
                var created = Create(new IdentityGUID(ObjectType.Group, dept.Item2.ID, 0), person);

                Assert.Equal(YKTResultCode.OK, created.Item1);
                Assert.Equal("Acme", Query(ykt, "SELECT Name FROM ObjectInfo WHERE TypeID = 2 AND ID = 1").Rows[0][0]);
                Assert.Equal("Wang", Query(ykt, "SELECT Name FROM Personnel").Rows[0][0]);
                // Exactly one Relation row must link the department to the new person.
                Assert.Equal(1, Query(ykt, $"SELECT * FROM Relation WHERE ParentTypeID = 6 AND ParentID = {dept.Item2.ID} AND ChildTypeID = 1001 AND ChildID = {created.Item2.ID}").Rows.Count);
            }
            finally
            {
                // Both databases are dropped whether or not the asserts passed.
                MariaDb.DropDatabase(old);
                MariaDb.DropDatabase(ykt);
            }
        }

        [Fact]
        public void AreaName_AlreadyTaken_IsRefused()
        {
            string ykt = FactoryDatabase("sylefen", typeof(Area), typeof(Personnel));
            try
            {
                // Both Areas share this parent, which is what makes the second name a duplicate.
                var parent = new IdentityGUID(ObjectType.DeviceServer, 1, 0);
                var first = BaseObject.Create(ObjectType.Area); first.Name = "Hall";
                var second = BaseObject.Create(ObjectType.Area); second.Name = "Hall";

                Assert.Equal(YKTResultCode.OK, Create(parent, first).Item1);
                // The duplicate is refused with DATADOUBLE, and the row count below shows that
                // nothing was written for it.
                Assert.Equal(YKTResultCode.DATADOUBLE, Create(parent, second).Item1);
                Assert.Equal(1, Query(ykt, "SELECT * FROM ObjectInfo WHERE TypeID = 7").Rows.Count);
            }
            finally
            {
                MariaDb.DropDatabase(ykt);
            }
        }

        [Fact]
        public void AreaName_EndingInBackslash_IsCreated_AndThenTakenOnce()
        {
            string ykt = FactoryDatabase("sylefen", typeof(Area), typeof(Personnel));
            try
            {
                var parent = new IdentityGUID(ObjectType.DeviceServer, 1, 0);
                // A backslash is an escape character in MySQL string literals, so this name tests
                // both the insert and the duplicate lookup with a trailing backslash.
                var first = BaseObject.Create(ObjectType.Area); first.Name = @"Hall\";
                var second = BaseObject.Create(ObjectType.Area); second.Name = @"Hall\";

                Assert.Equal(YKTResultCode.OK, Create(parent, first).Item1);
                Assert.Equal(YKTResultCode.DATADOUBLE, Create(parent, second).Item1);
                Assert.Equal(1, Query(ykt, "SELECT * FROM ObjectInfo WHERE TypeID = 7").Rows.Count);
            }
            finally
            {
                MariaDb.DropDatabase(ykt);
            }
        }
    }
}
