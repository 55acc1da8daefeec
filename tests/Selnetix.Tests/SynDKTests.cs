/*
 * Tests object-handler writes against a fresh database and checks the stored rows with plain SQL.
 * Each test builds the database, acts through ObjectHanlder.Single, then asserts both the result
 * code the callback delivers and what the tables hold. Every test drops its database in finally,
 * so a failed assertion still removes it. Create wraps object creation and is shared by the tests
 * that add groups or devices.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using MySql.Data.MySqlClient;
using Selnetix.Config;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using SynDKDataBaseTool;
using Xunit;
using YktDB = Selnetix.YKT.DBManager;

using static Selnetix.Tests.DataStructureTests;

namespace Selnetix.Tests
{
    /// <summary>
    /// 074's writes into the new YKT database (MariaDB, made by 069's DBHandler). The old DK
    /// database it reads is an Access file or a SQL Server database; neither can exist here, so
    /// the reads are not run. The database is brought to factory state as 074's reset button does.
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class SynDKTests
    {
        /// <summary>
        /// CreateObjectV2 reports through a callback; Wait hands in done, and the code and created
        /// object come back as one tuple, so a test reads Item1 for the result and Item2 for the
        /// new object.
        /// </summary>
        static Tuple<YKTResultCode, BaseObject> Create(IdentityGUID parent, BaseObject obj, List<DoorInfo> doors = null) =>
            Wait<Tuple<YKTResultCode, BaseObject>>(done => ObjectHanlder.Single.CreateObjectV2(parent, obj, doors, (code, o) => done(Tuple.Create(code, o))));

        [Fact]
        public void CompanyName_IsWrittenToTheOrganize()
        {
            // The returned name is the database that every later Query and the final drop use.
            string db = FactoryDatabase("syndk", typeof(DK402), typeof(DK402Door));
            try
            {
                // The handler's own copy of organize 1 is read and renamed, because ModifyObject
                // takes the whole object rather than a name alone.
                var organize = Wait<BaseObject>(done => ObjectHanlder.Single.GetObject(new IdentityGUID(ObjectType.Organize, 1, 0), (code, o) => done(o)));
                organize.Name = "DK Corp";
                var code2 = Wait<YKTResultCode>(done => ObjectHanlder.Single.ModifyObject(organize, (code, n, old) => done(code)));

                Assert.Equal(YKTResultCode.OK, code2);
                // Reading the row back proves the change reached the table, not only the object in
                // memory.
                Assert.Equal("DK Corp", Query(db, "SELECT Name FROM ObjectInfo WHERE TypeID = 2 AND ID = 1").Rows[0][0]);
            }
            finally
            {
                // This runs even when an assertion throws, so no test database is left behind.
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void Department_IsCreatedUnderTheOrganize_WithRelationAndParentLink()
        {
            string db = FactoryDatabase("syndk", typeof(DK402), typeof(DK402Door));
            try
            {
                var group = BaseObject.Create(ObjectType.Group);
                group.Name = "Sales";
                var result = Create(new IdentityGUID(ObjectType.Organize, 1, 0), group);

                Assert.Equal(YKTResultCode.OK, result.Item1);
                var id = result.Item2.ID;
                // The child ID is taken from the object the callback returned; exactly one
                // relation row must link it under organize 1.
                Assert.Equal(1, Query(db, $"SELECT * FROM Relation WHERE ParentTypeID = 2 AND ParentID = 1 AND ChildTypeID = 6 AND ChildID = {id}").Rows.Count);
                var organize = Wait<BaseObject>(done => ObjectHanlder.Single.GetObject(new IdentityGUID(ObjectType.Organize, 1, 0), (code, o) => done(o)));
                // Organize is fetched again so the child list comes from the handler after the
                // write, not from the group object the test built.
                Assert.Contains(new IdentityGUID(ObjectType.Group, id, 0), ((Container)organize).Childs);
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void NetController_GetsItsDoorsNamedFromTheOldRecord()
        {
            string db = FactoryDatabase("syndk", typeof(DK402), typeof(DK402Door));
            try
            {
                var device = (DK402)BaseObject.Create(ObjectType.DK402);
                device.Name = "CU-DK402(12345678)"; device.IP = "192.168.1.150"; device.SerialNumber = "12345678";
                var doors = new List<DoorInfo> { new DoorInfo { Name = "Front", PortNum = 1 }, new DoorInfo { Name = "Back", PortNum = 2 } };
                // The doors list goes in with the device, so creation writes the device and its
                // doors together.
                var result = Create(new IdentityGUID(ObjectType.DeviceServer, 1, 0), device, doors);

                Assert.Equal(YKTResultCode.OK, result.Item1);
                Assert.Equal("192.168.1.150", Query(db, "SELECT IP FROM NetDevice").Rows[0][0]);
                // Ordering by ID returns the doors in creation order, which must match the list
                // order, Front before Back.
                var doorRows = Query(db, "SELECT Name FROM Door WHERE TypeID = 501 ORDER BY ID");
                Assert.Equal(new object[] { "Front", "Back" }, new[] { doorRows.Rows[0][0], doorRows.Rows[1][0] });
                // Two relation rows under the new device, one for each door passed in.
                Assert.Equal(2, Query(db, $"SELECT * FROM Relation WHERE ParentTypeID = 201 AND ParentID = {result.Item2.ID}").Rows.Count);
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void EmptyName_IsRefusedAndNothingIsWritten()
        {
            string db = FactoryDatabase("syndk", typeof(DK402), typeof(DK402Door));
            try
            {
                var group = BaseObject.Create(ObjectType.Group);
                group.Name = "";
                var result = Create(new IdentityGUID(ObjectType.Organize, 1, 0), group);

                // An empty name is refused with NameIsNull rather than written.
                Assert.Equal(YKTResultCode.NameIsNull, result.Item1);
                // No group row at all may exist, so a refused create leaves nothing half written.
                Assert.Equal(0, Query(db, "SELECT * FROM ObjectInfo WHERE TypeID = 6").Rows.Count);
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }
    }
}
