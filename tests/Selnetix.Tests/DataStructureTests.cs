/*
 * Tests BaseObject types and their managers against a local MariaDB. ServiceDatabase makes a new
 * database, points YKTServiceConfig and DBHandler at it, runs the handler's table script and hands
 * the open service to DBServiceHelper. FactoryDatabase goes further: it inserts the two root
 * objects, then loads object IDs and the manager caches. Objects' Insert, Update and Delete run
 * through Run, which blocks on their (ok, message) callback. Tests check the stored rows directly
 * with Query. The tests share singletons, and the xunit collection keeps them from running in
 * parallel with other tests in the same collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using MySql.Data.MySqlClient;
using Selnetix.Config;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Xunit;
using YktDB = Selnetix.YKT.DBManager;

namespace Selnetix.Tests
{
    /// <summary>
    /// 030's objects and managers against the local MariaDB. The database is made and wired as 008's
    /// MainWindow does it: 069's DBHandler creates it from its embedded scripts, then
    /// DBServiceHelper takes DBHandler's service and type.
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class DataStructureTests
    {
        /// <summary>
        /// Also imported with using static by DBManagerTests. The result is written before Set, so
        /// it is visible once Wait returns. After 60 seconds without a callback the test fails
        /// instead of blocking.
        /// </summary>
        internal static T Wait<T>(Action<Action<T>> run)
        {
            T result = default(T);
            var done = new ManualResetEventSlim();
            run(r => { result = r; done.Set(); });
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "callback not called");
            return result;
        }

        /// <summary>
        /// Adapts operations whose callback is (bool ok, string message) into one blocking Tuple,
        /// so a failure message can be asserted on.
        /// </summary>
        static Tuple<bool, string> Run(Action<Action<bool, string>> op) =>
            Wait<Tuple<bool, string>>(done => op((ok, msg) => done(Tuple.Create(ok, msg))));

        /// <summary>A new YKT database made as the service makes it (069's DBHandler and its scripts), set as the service's database.</summary>
        internal static string ServiceDatabase(string prefix = "ds")
        {
            string db = MariaDb.CreateDatabase(prefix);
            var cfg = YKTServiceConfig.Single;
            // The config singleton is pointed at the new database as well, so code that reads
            // YKTServiceConfig sees the same settings as the handler.
            cfg.IP = MariaDb.Host; cfg.DBName = db; cfg.UserName = MariaDb.User; cfg.Pwd = MariaDb.Password;
            cfg.IsUseUserName = true; cfg.CurrentDBType = DataBaseType.MySql;
            var handler = YktDB.DBHandler.Single;
            handler.CurrentDBType = DataBaseType.MySql;
            Assert.True(handler.DBService.Open(MariaDb.Host, db, MariaDb.User, MariaDb.Password, true));
            // The script callback gets (total, current, next), and calling next moves on to the
            // next command. The bool passed to done only marks the end.
            Wait<bool>(done => handler.ExcuteScript((total, cur, next) => next(), () => done(true)));
            // DBServiceHelper shares the handler's open service and MySql type, so code that goes
            // through it uses this database.
            DBServiceHelper.DBService = handler.DBService;
            DBServiceHelper.CurrentDBType = handler.CurrentDBType;
            return db;
        }

        /// <summary>
        /// BaseObject's static constructor registers every BaseObject type by building one of each;
        /// under Mono that scan stops at the first type whose constructor needs WPF, so the device
        /// type used here is registered through the same public InstanceCreator.
        /// </summary>
        static BH804 NewBH804(int id)
        {
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.BH804, typeof(BH804));
            // Create builds the object from the type ID registered on the line above.
            var device = (BH804)BaseObject.Create(ObjectType.BH804);
            device.ID = id;
            return device;
        }

        /// <summary>
        /// Opens a new connection for each call; Fill opens and closes it itself. The test at 587
        /// also uses it for an INSERT by adding a trailing SELECT, which gives Fill a result set.
        /// </summary>
        internal static DataTable Query(string db, string sql)
        {
            using (var conn = new MySqlConnection(MariaDb.ConnectionString(db)))
            using (var adapter = new MySqlDataAdapter(sql, conn))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// A YKT database in factory state (device server 1 and organize 1), its IDs and caches loaded, as
        /// the sync tools' reset buttons leave it (their InitServiceObject/InitOrganizeObject name the two
        /// objects through GetString, which Mono cannot run, so they are inserted here). Under Mono
        /// BaseObject's own scan stops early (a WPF constructor), so the types used are registered.
        /// </summary>
        internal static string FactoryDatabase(string prefix, params Type[] types)
        {
            // Each type is built once with its parameterless constructor to read its TypeID, so
            // every type passed in needs one.
            foreach (var type in new[] { typeof(DeviceServer), typeof(Organize), typeof(Group) }.Concat(types))
                BaseObject.InstanceCreator.RegisterObjectType(((BaseObject)Activator.CreateInstance(type)).TypeID, type);
            string db = ServiceDatabase(prefix);
            // ObjectIDManager must have the service before InitObjectID runs at 466.
            ObjectIDManager.Single.DBService = YktDB.DBHandler.Single.DBService;
            foreach (var type in new[] { ObjectType.DeviceServer, ObjectType.Organize })
            {
                var root = BaseObject.Create(type);
                // Both roots get ID 1, and each is named after its ObjectType member.
                root.ID = 1; root.Name = type.ToString();
                Assert.True(Run(root.Insert).Item1);
            }
            // The order matters: IDs are loaded after the roots exist, and the manager caches are
            // filled last.
            Assert.True(Run(ObjectIDManager.Single.InitObjectID).Item1);
            Assert.True(Run(BaseObjectManager.InitInstanceManagers).Item1);
            return db;
        }

        [Fact]
        public void AreaManager_InsertUpdateDelete_KeepsNameAndDoors()
        {
            string db = ServiceDatabase();
            try
            {
                var door = new IdentityGUID(ObjectType.BHCommDoor, 7, 0);
                // A quote and a backslash in the name check that the text survives insert and
                // reload unchanged.
                var area = new AreaManagerObject { Name = @"A'1\b" };
                area.DoorList.Add(door);
                Assert.True(Run(area.Insert).Item1);

                var loaded = new AreaManagerObject();
                // FillObject rebuilds the object from the first stored row, so the door list must
                // survive its column encoding.
                loaded.FillObject(Query(db, "SELECT * FROM AreaManager").Rows[0]);
                Assert.Equal(@"A'1\b", loaded.Name);
                Assert.Equal(new[] { door }, loaded.DoorList);

                loaded.Name = "B";
                loaded.DoorList.Clear();
                Assert.True(Run(loaded.Update).Item1);
                var updated = new AreaManagerObject();
                updated.FillObject(Query(db, "SELECT * FROM AreaManager").Rows[0]);
                Assert.Equal("B", updated.Name);
                Assert.Empty(updated.DoorList);

                Assert.True(Run(updated.Delete).Item1);
                Assert.Equal(0, Query(db, "SELECT * FROM AreaManager").Rows.Count);
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void Managers_LoadBHDeviceAtStart_AndRefreshItAfterUpdate()
        {
            string db = ServiceDatabase();
            try
            {
                var device = NewBH804(5);
                device.Name = "gate"; device.Model = "FC-8940A"; device.SerialNumber = "12345678";
                device.Password = "12AB34CD";
                // Interlock starts with four entries; setting index 2 alone should read back as
                // false, false, true, false.
                device.Interlock[2] = true;
                Assert.True(Run(device.Insert).Item1);

                // The service's start: every registered manager loads its table into its cache.
                Assert.True(Wait<bool>(done => BaseObjectManager.InitInstanceManagers((ok, err) => done(ok))));
                Assert.True(BaseObjectManager.TryGetInstanceManager(ObjectType.BH804, out var manager));
                Func<BaseObject> cachedDevice = () =>
                    Wait<BaseObject>(done => manager.TryGetCacheItem(ObjectType.BH804, 5, (found, obj) => done(found ? obj : null)));
                var cached = (BH804)cachedDevice();
                // SN is expected to be Model followed by SerialNumber: "FC-8940A" + "12345678"
                // gives "FC-8940A12345678".
                Assert.Equal("FC-8940A12345678", cached.SN);
                Assert.Equal("12AB34CD", cached.Password);
                Assert.Equal(new List<bool> { false, false, true, false }, cached.Interlock);

                device.Name = "gate 2";
                Assert.True(Run(device.Update).Item1);
                // The cache entry for ID 5 is reloaded before the next read, so the read sees the
                // updated name.
                Wait<bool>(done => manager.RefreshCacheItem(ObjectType.BH804, 5, (t, id) => done(true)));
                Assert.Equal("gate 2", cachedDevice().Name);

                Assert.True(Run(device.Delete).Item1);
                Assert.Equal(0, Query(db, "SELECT * FROM NetDevice").Rows.Count);
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void Device_InsertedTwice_SecondInsertReportsTheError()
        {
            string db = ServiceDatabase();
            try
            {
                var device = NewBH804(9);
                Assert.True(Run(device.Insert).Item1);

                // The same ID 9 is inserted again. MySQL's duplicate-key message contains
                // "Duplicate", and the table still holds a single row.
                var second = Run(device.Insert);
                Assert.False(second.Item1);
                Assert.Contains("Duplicate", second.Item2);
                Assert.Equal(1, Query(db, "SELECT * FROM NetDevice").Rows.Count);
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void Personnel_UpdateWithEmptyPasswordCardAndFaceData_IsSavedOnMySql()
        {
            string db = ServiceDatabase();
            try
            {
                var person = new Personnel { ID = 4, Name = "p", Parent = new IdentityGUID(ObjectType.Organize, 1, 0) };
                Assert.True(Run(person.Insert).Item1);

                person.Name = "q";
                // All three byte-array fields are empty but not null, and the update is expected
                // to save on MySql anyway.
                person.PasswordData = new byte[0]; person.CardNoData = new byte[0]; person.FaceData = new byte[0];
                var updated = Run(person.Update);
                Assert.True(updated.Item1, updated.Item2);
                Assert.Equal("q", Query(db, "SELECT Name FROM Personnel").Rows[0][0]);
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void ObjectInfoManager_GetReletion_ReturnsTheContainersChildren()
        {
            string db = ServiceDatabase();
            try
            {
                // The values are positional and follow the Relation column order from the table
                // script. The expected result is Group 5 under Organize 1.
                Query(db, "INSERT INTO Relation VALUES (2, 1, 0, 6, 5, 0); SELECT 1");
                var children = Wait<HashSet<IdentityGUID>>(done => new ObjectInfoManager().GetReletion(new IdentityGUID(ObjectType.Organize, 1, 0), done));
                Assert.Equal(new[] { new IdentityGUID(ObjectType.Group, 5, 0) }, children);
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void ObjectInfoManager_GetAllEntity_ListsTheGroups()
        {
            string db = FactoryDatabase("ds", typeof(Group));
            try
            {
                var group = BaseObject.Create(ObjectType.Group);
                group.ID = 3; group.Name = "g";
                Assert.True(Run(group.Insert).Item1);
                Assert.True(BaseObjectManager.TryGetInstanceManager(ObjectType.Group, out var manager));
                var groups = Wait<List<BaseObject>>(done => manager.GetAllEntity(ObjectType.Group, (ok, list) => done(list), false));
                Assert.Equal(new[] { 3 }, groups.Select(g => g.ID));
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void TripRecord_OfOneAndAHalfHours_IsStoredUnderACommaDecimalCulture()
        {
            string db = ServiceDatabase();
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE formats 1.5 as "1,5". This checks that the value reaches the database as
                // 1.5 whatever the thread culture is.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                var trip = new TripRecord { PersonnelID = 3, BeginTime = new DateTime(2024, 5, 6, 8, 0, 0), EndTime = new DateTime(2024, 5, 6, 9, 30, 0), TimeDuration = 1.5, Cause = "visit" };
                Assert.True(Run(trip.Insert).Item1);
                Assert.Equal(1.5, Convert.ToDouble(Query(db, "SELECT TimeDuration FROM TripRecord").Rows[0][0]));
            }
            finally
            {
                // Restored in finally so later tests on this thread keep the original culture.
                Thread.CurrentThread.CurrentCulture = culture;
                MariaDb.DropDatabase(db);
            }
        }
    }
}
