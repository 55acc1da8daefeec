/*
 * Tests for the cloud service's connection handling and several of its message processors, run
 * against a throwaway MySQL database. WithConnection creates and seeds the database, points the
 * listener at a free loopback port and connects one raw socket. It then gives each test a login
 * action and the YKTServiceHandler the manager registered for that connection; its finally block
 * undoes all the shared state it changed. Tests either write login bags through the socket and
 * poll the handler, or call a processor's ProcessMessageBag directly and poll the database, the
 * cloud cache or a fill counter. Every wait is bounded, so a missing effect fails instead of
 * hanging.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MySql.Data.MySqlClient;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Handler;
using Selnetix.Cloud.Protocol;
using Selnetix.Config;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Xunit;
using CloudDB = Selnetix.Cloud.DBManager;
using YktDB = Selnetix.YKT.DBManager;

namespace Selnetix.Tests
{
    /// <summary>
    /// 031's cloud handler over a loopback socket: YKTServiceManager listens on CloudServiceConfig's
    /// port and gives each connection a YKTServiceHandler, which hands every bag to the processor it
    /// found for the bag's MsgID. Under Mono a processor's reply is not sent (SendRespondMessageBag
    /// logs the result through 061's WPF-based LanguageManager), so the tests read the handler's state.
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class CloudHandlerTests
    {
        /// <summary>
        /// Runs body with a fresh database (made by 069's DBHandler) holding the services 3 "north gate"
        /// (guid-3) and 4 (guid-4), and one socket connected to the manager; login(guid) writes a login
        /// bag (0x00000001) on it and returns once the connection has dispatched it.
        /// </summary>
        static void WithConnection(Action<Action<string>, YKTServiceHandler> body)
        {
            LogicTests.Install("Selnetix.Cloud.Cmd");
            // The database named here is dropped in the finally block, so each test starts from an
            // empty schema.
            string db = DataStructureTests.ServiceDatabase("cloud");
            // Binding to port 0 lets the OS pick a free port; the listener is stopped at once so
            // the manager can listen on that port later.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var manager = YKTServiceManager.Single;
            CloudCommunication accepted = null;
            // Counts bags received on the accepted connection; the login action compares it before
            // and after writing to learn that its bag arrived.
            int dispatched = 0;
            // Runs on the manager's connect event. The counter is attached before accepted is
            // published, so by the time the test sees accepted, no bag it writes can go uncounted.
            EventHandler<YKTServiceManager.ConnectStateEventArgs> onConnect = (s, e) =>
            {
                e.Comm.MessageBagReceived += (s2, e2) => Interlocked.Increment(ref dispatched);
                accepted = e.Comm;
            };
            // Comm callbacks run inline on the calling thread; the hook is reset to null in the
            // finally block.
            CloudCommunication.AsyncProcessCommMethod = (m, a) => m.DynamicInvoke(a);
            manager.ClientConnect += onConnect;
            var socket = new TcpClient();
            // Taken before the try so the finally block can close the connection this handler
            // opened during the test.
            var dbHandler = YktDB.DBHandler.Single;
            try
            {
                // Seeds services 3 and 4 with known guids, so login("guid-3") should resolve to ID
                // 3 named "north gate".
                using (var conn = new MySqlConnection(MariaDb.ConnectionString(db)))
                using (var cmd = new MySqlCommand("INSERT INTO YKTService (ID, Name, ServiceGuid, ParentID) VALUES (3, @n3, 'guid-3', 0), (4, @n4, 'guid-4', 0)", conn))
                {
                    conn.Open();
                    cmd.Parameters.AddWithValue("@n3", "north gate");
                    cmd.Parameters.AddWithValue("@n4", "south gate");
                    cmd.ExecuteNonQuery();
                }

                // The manager listens on CloudServiceConfig's port, so this must be set before
                // StartListen.
                CloudServiceConfig.Single.ListenPort = port;
                manager.StartListen();
                socket.Connect(IPAddress.Loopback, port);
                // Blocks up to 5 s until the connect event has fired and the handler for this
                // connection exists.
                Assert.True(SpinWait.SpinUntil(() => accepted != null, 5000), "connection not accepted");
                // The login action builds a login bag whose only data item is the guid, writes its
                // bytes on the socket, and waits until the counter grows. This shows only that the
                // bag was received; callers still poll the handler's state for the processor's
                // effect.
                body(guid =>
                {
                    int before = dispatched;
                    var bag = new CloudMessageBag(CloudMessageID.Cloud_0x00000001);
                    bag.MessageData.Add(guid);
                    byte[] frame = bag.ToBytes();
                    socket.GetStream().Write(frame, 0, frame.Length);
                    Assert.True(SpinWait.SpinUntil(() => dispatched > before, 5000), "login not dispatched");
                }, manager.m_yktClientHandlerDic[accepted]);
            }
            finally
            {
                // Teardown runs in reverse order of setup. The database is dropped last, after its
                // connection is closed.
                socket.Close();
                manager.StopListen();
                manager.ClientConnect -= onConnect;
                CloudCommunication.AsyncProcessCommMethod = null;
                dbHandler.DBService.Close();
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void Login_ReachesTheLoginProcessor_WhichLogsTheServiceInFromTheDatabase()
        {
            WithConnection((login, handler) =>
            {
                login("guid-3");
                // The processor updates the handler asynchronously after dispatch, hence the poll
                // instead of an immediate check.
                Assert.True(SpinWait.SpinUntil(() => handler.LoginService != null, 5000), "service not logged in");
                Assert.Equal(3, handler.LoginService.ID);
                Assert.Equal("north gate", handler.LoginService.Name);
                Assert.Equal(CloudLoginType.YKTService, handler.LoginType);
                // The communicator takes the service ID too, not just the handler.
                Assert.Equal(3, handler.Communicator.ServiceID);
            });
        }

        [Fact]
        public void SecondLogin_OnALoggedInConnection_IsRefused()
        {
            WithConnection((login, handler) =>
            {
                login("guid-3");
                Assert.True(SpinWait.SpinUntil(() => handler.LoginService != null, 5000), "service not logged in");
                login("guid-4");
                // SpinUntil returns false only if the ID stays 3 for the whole second. Had guid-4
                // been accepted, the ID would become 4 and the assertion fails.
                Assert.False(SpinWait.SpinUntil(() => handler.LoginService.ID != 3, 1000), "second login taken");
            });
        }

        /// <summary>
        /// A stored object that counts the rows it is filled from; its type ID is one no other object has,
        /// so a query for that type reads only the rows a test stores for it.
        /// </summary>
        class CountedObject : BaseObject
        {
            /// <summary>
            /// No other object uses this type ID. The INSERTs below write the literal 47001, which
            /// must match.
            /// </summary>
            internal const int TypeNumber = 47001;
            /// <summary>
            /// Static and shared by tests, so each test compares against its own before value
            /// rather than zero.
            /// </summary>
            internal static int Filled;
            public override ObjectType ObjectType { get { return (ObjectType)TypeNumber; } }
            /// <summary>
            /// Reports success without reading the row; only the count matters.
            /// </summary>
            public override void FillObject(System.Data.DataRow dataRow, Action<bool, string> resultAction)
            {
                Interlocked.Increment(ref Filled);
                resultAction(true, string.Empty);
            }
        }

        [Fact]
        public void AllObjectsOfAType_AreNotReadForAConnectionThatHasNotLoggedIn()
        {
            WithConnection((login, handler) =>
            {
                // The cloud DBHandler is pointed at the YKT handler's connection, as MySql, so the
                // processor queries this test's database.
                var cloud = CloudDB.DBHandler.Single;
                cloud.DBService = YktDB.DBHandler.Single.DBService;
                cloud.CurrentDBType = DataBaseType.MySql;
                BaseObject.InstanceCreator.RegisterObjectType(CountedObject.TypeNumber, typeof(CountedObject));
                DataStructureTests.Query(YKTServiceConfig.Single.DBName, "INSERT INTO ObjectCloud (TypeID, ID, Name) VALUES (47001, 1, 'one'); SELECT 0");
                int before = CountedObject.Filled;
                var bag = new CloudMessageBag(CloudMessageID.Cloud_0x00050006);
                bag.MessageData.Add((ObjectType)CountedObject.TypeNumber);
                // Called directly with no login bag sent, so handler.LoginService is still null
                // when the processor runs.
                new Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_5006().ProcessMessageBag(handler, handler.Communicator, bag, new Selnetix.Comm.OperatorLog());
                // Any fill within 2 s means the processor read the row for a connection that never
                // logged in.
                Assert.False(SpinWait.SpinUntil(() => CountedObject.Filled != before, 2000), "objects read before login");
            });
        }

        [Fact]
        public void ObjectsOfServices_AreNotReadForAConnectionThatHasNotLoggedIn()
        {
            WithConnection((login, handler) =>
            {
                var cloud = CloudDB.DBHandler.Single;
                cloud.DBService = YktDB.DBHandler.Single.DBService;
                cloud.CurrentDBType = DataBaseType.MySql;
                BaseObject.InstanceCreator.RegisterObjectType(CountedObject.TypeNumber, typeof(CountedObject));
                DataStructureTests.Query(YKTServiceConfig.Single.DBName, "INSERT INTO ObjectInfo (TypeID, ID, ServiceID, Name) VALUES (47001, 1, 3, 'one'); SELECT 0");
                int before = CountedObject.Filled;
                var bag = new CloudMessageBag(CloudMessageID.Cloud_0x0000000A);
                bag.MessageData.Add((ObjectType)CountedObject.TypeNumber);
                // The second data item, the service ID, is passed as a string.
                bag.MessageData.Add("3");
                new Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_000A().ProcessMessageBag(handler, handler.Communicator, bag, new Selnetix.Comm.OperatorLog());
                Assert.False(SpinWait.SpinUntil(() => CountedObject.Filled != before, 2000), "objects read before login");
            });
        }

        [Fact]
        public void ModifyUser_LeavesTheModifiedUserInTheCloudCache()
        {
            WithConnection((login, handler) =>
            {
                BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.Operator, typeof(Operator));
                string db = YKTServiceConfig.Single.DBName;
                // Operator 47 starts with one BindingService row; the null second data item below
                // means no binding points, so that row should be gone afterwards.
                DataStructureTests.Query(db, "INSERT INTO Operator (ID, TypeID, ServiceID, Name) VALUES (47, 20, 0, 'old name'); INSERT INTO BindingService VALUES (20, 47, 6, 1); SELECT 0");
                login("guid-3");
                Assert.True(SpinWait.SpinUntil(() => handler.LoginService != null, 5000), "service not logged in");
                // LKEditOperatorDialog's modify (Cmd0x500C): the edited operator and its binding points (none here).
                var edited = new Operator { ID = 47, Name = "new name", Password = "pw", HeadPortraitBuff = new byte[1] };
                Assert.Equal(ObjectType.Operator, edited.ObjectType);
                var bag = new CloudMessageBag(CloudMessageID.Cloud_0x0005000C);
                bag.MessageData.Add(edited);
                bag.MessageData.Add(null);
                new Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_500C().ProcessMessageBag(handler, handler.Communicator, bag, new Selnetix.Comm.OperatorLog());
                // The bindings are replaced after the row and the cache were written.
                Assert.True(SpinWait.SpinUntil(() => DataStructureTests.Query(db, "SELECT * FROM BindingService WHERE ID = 47").Rows.Count == 0, 5000), "user not modified");
                Assert.Equal("new name", DataStructureTests.Query(db, "SELECT Name FROM Operator WHERE ID = 47").Rows[0][0]);
                Assert.True(BaseObjectManagerCloud.TryGetInstanceManager(ObjectType.Operator, out var manager));
                // Wait turns the callback into a value. A cache miss gives null, which then fails
                // at cached.Name.
                var cached = DataStructureTests.Wait<BaseObject>(done => manager.TryGetCacheItem(ObjectType.Operator, 47, (bool found, BaseObject obj) => done(found ? obj : null)));
                Assert.Equal("new name", cached.Name);
            });
        }

        [Fact]
        public void UpdateOperator_SavesTheClientsValues()
        {
            WithConnection((login, handler) =>
            {
                BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.Operator, typeof(Operator));
                string db = YKTServiceConfig.Single.DBName;
                DataStructureTests.Query(db, "INSERT INTO Operator (ID, TypeID, ServiceID, Name) VALUES (48, 20, 0, 'old name'); SELECT 0");
                login("guid-3");
                Assert.True(SpinWait.SpinUntil(() => handler.LoginService != null, 5000), "service not logged in");
                var bag = new CloudMessageBag(CloudMessageID.Cloud_0x00000012);
                bag.MessageData.Add(new Operator { ID = 48, Name = "new name", Password = "pw", HeadPortraitBuff = new byte[1] });
                new Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001.MsgHandler_0012().ProcessMessageBag(handler, handler.Communicator, bag, new Selnetix.Comm.OperatorLog());
                // Equals is called on the literal, so the column's object value needs no cast.
                Assert.True(SpinWait.SpinUntil(() => "new name".Equals(DataStructureTests.Query(db, "SELECT Name FROM Operator WHERE ID = 48").Rows[0][0]), 5000), "operator not updated");
            });
        }

        [Fact]
        public void AddRelation_OnMySql_StoresTheLink()
        {
            WithConnection((login, handler) =>
            {
                var cloud = CloudDB.DBHandler.Single;
                cloud.DBService = YktDB.DBHandler.Single.DBService;
                cloud.CurrentDBType = DataBaseType.MySql;
                bool? added = null;
                var done = new ManualResetEventSlim();
                // Group 7 and Door 8 both belong to service 3. The query below expects them stored
                // with type IDs 6 and 101.
                handler.AddRelation(new IdentityGUID(ObjectType.Group, 7, 3), new IdentityGUID(ObjectType.Door, 8, 3), ok => { added = ok; done.Set(); });
                Assert.True(done.Wait(5000), "no result");
                // added is a bool?, so a null left by a missing callback also fails here.
                Assert.True(added);
                Assert.Equal(1, DataStructureTests.Query(YKTServiceConfig.Single.DBName,
                    "SELECT * FROM Relation WHERE ParentTypeID = 6 AND ParentID = 7 AND ChildTypeID = 101 AND ChildID = 8 AND ChildServiceID = 3").Rows.Count);
            });
        }
    }
}
