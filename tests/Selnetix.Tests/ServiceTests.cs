/*
 * Exercises the service-side ClientManager over real loopback TCP. A subclass registers one
 * handler and records the connection it accepts. WithClient picks a free port, starts listening,
 * connects a YKTCommunication client and waits until both ends see the connection before it runs
 * the test body. The tests cover dispatch by MsgID with a reply, sending to clients filtered by
 * login type, close counts on Release, listening again after a busy port, and a child lookup
 * against a MariaDB factory database. AsyncProcessCommMethod is set to call each delegate directly
 * with DynamicInvoke, on the calling thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Selnetix.Communication;
using Selnetix.Service;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using MySql.Data.MySqlClient;
using Selnetix.DataStructure;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// 073: ClientManager listens on its port, keeps every accepted YKTCommunication, and hands each
    /// bag to the CommonMessageBagHandler (051's delegate) registered for its MsgID. 051's processors
    /// cannot answer under Mono: their reply path (YKTClientHandler.SendRespondMessageBag) needs WPF
    /// through 061's LanguageManager, so the handler here answers on the connection itself.
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class ServiceTests
    {
        /// <summary>
        /// Overrides two hooks: one registers the single 0x15 handler, the other stores the
        /// accepted connection for the tests.
        /// </summary>
        class ServiceInfoManager : Selnetix.Service.ClientManager
        {
            /// <summary>
            /// Written on whichever thread opens the connection; the tests poll it until it is set.
            /// </summary>
            public YKTCommunication Accepted;
            public ServiceInfoManager(int port) : base(port) { }
            protected override void RegisterMessageBagHandler()
            {
                // 0x15 is the only MsgID registered, so bags with any other MsgID reach no
                // handler.
                RegisterMessageBagHandler(0x15, (comm, bag) =>
                {
                    var reply = new YKTMessageBag(0x10015); // service address and account
                    reply.MessageData.AddRange(new object[] { "192.168.1.20", "yktsvc", "pw" });
                    // The request's OrderID goes back with the reply, so the client can match it
                    // to the callback of its pending send.
                    comm.SendResponseMessageBag(reply, bag.Head.OrderID);
                });
            }
            protected override void ClientCommunicationOpened(YKTCommunication communicator) { Accepted = communicator; }
        }

        /// <summary>
        /// Data layout is the phone number first, then the list of device IDs; the tests read index
        /// 1 to tell which bag arrived.
        /// </summary>
        static YKTMessageBag PhoneBag(params string[] devIDs)
        {
            var bag = new YKTMessageBag(0x1013); // open a door by phone number
            bag.MessageData.Add("13800000000");
            bag.MessageData.Add(new List<string>(devIDs));
            return bag;
        }

        /// <summary>Runs body with a client connected to a listening manager.</summary>
        static void WithClient(Action<ServiceInfoManager, YKTCommunication> body)
        {
            // Binding to port 0 makes the OS choose a free port. It is read and then released, so
            // the manager can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            YKTCommunication.AsyncProcessCommMethod = (m, a) => m.DynamicInvoke(a);
            var manager = new ServiceInfoManager(port);
            var client = new YKTCommunication(new ServerInfo("client", "127.0.0.1", port));
            try
            {
                manager.StartListen();
                var opened = new ManualResetEventSlim();
                client.BeginConnect(() => opened.Set());
                Assert.True(opened.Wait(5000), "not connected");
                // The client's connect callback and the server's accept hook fire on their own, so
                // the test waits for both before going on.
                Assert.True(SpinWait.SpinUntil(() => manager.Accepted != null, 5000), "not accepted");
                body(manager, client);
            }
            finally
            {
                // Teardown order: close the client, then let the manager release its connections,
                // then stop the listener.
                client.Close();
                manager.Release();
                manager.StopListen();
            }
        }

        /// <summary>
        /// No overrides; its listen port comes from SystemSettingConfig.ListenPort, which the
        /// busy-port test sets first.
        /// </summary>
        class YKTHandlerManager : Selnetix.YKT.Handler.ClientManager { } // 051's twin; its port is SystemSettingConfig's

        /// <summary>
        /// The first StartListen meets a taken port (the listener reports it as 10048); once the port is
        /// free, StartListen again listens on it. 073's ClientManager and 051's twin.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void StartListen_OnceATakenPortIsFreed_Listens(bool yktHandler)
        {
            // The held listener takes the port, so the first StartListen meets a port that is in
            // use.
            var busy = new TcpListener(IPAddress.Any, 0);
            busy.Start();
            int port = ((IPEndPoint)busy.LocalEndpoint).Port;
            YKTCommunication.AsyncProcessCommMethod = (m, a) => m.DynamicInvoke(a);
            Selnetix.Config.SystemSettingConfig.Single.ListenPort = port;
            var twin = yktHandler ? new YKTHandlerManager() : null;
            var manager = yktHandler ? null : new ServiceInfoManager(port);
            // One delegate covers both managers, so the steps below are the same for each
            // InlineData case.
            Action startListen = yktHandler ? (Action)twin.StartListen : manager.StartListen;
            var client = new YKTCommunication(new ServerInfo("client", "127.0.0.1", port));
            try
            {
                // This call must return without throwing even though the port is taken; otherwise
                // the test fails here.
                startListen();
                busy.Stop();
                // The second call comes after the port is freed, and the client connecting below
                // proves that it listens.
                startListen();
                var opened = new ManualResetEventSlim();
                client.BeginConnect(() => opened.Set());
                Assert.True(opened.Wait(5000), "not connected");
            }
            finally
            {
                client.Close();
                if (yktHandler) { twin.Release(); twin.StopListen(); } else { manager.Release(); manager.StopListen(); }
            }
        }

        [Fact]
        public void Listener_HandsEachBagToTheHandlerForItsMsgID_AndTheReplyComesBack()
        {
            WithClient((manager, client) =>
            {
                YKTMessageBag unhandled = null;
                // 0x1013 has no handler. It is sent before 0x15, so by the time the 0x15 reply
                // arrives it has had its chance to be answered.
                client.SendMessageBag(PhoneBag("1"), (c, rnd, rst) => unhandled = rnd);
                var done = new ManualResetEventSlim();
                YKTMessageBag reply = null;
                // The reply callback is given a 3000 ms timeout; the test itself waits up to 5 s
                // for it.
                client.SendMessageBag(new YKTMessageBag(0x15), (c, rnd, rst) => { reply = rnd; done.Set(); }, null, 3000);
                Assert.True(done.Wait(5000), "no reply");
                Assert.Null(unhandled); // 0x1013, sent first, has no handler: dropped unanswered
                Assert.Equal(0x10015, reply.Head.MsgID);
                Assert.Equal(new List<object> { "192.168.1.20", "yktsvc", "pw" }, reply.MessageData);
            });
        }

        [Fact]
        public void SendMessageToClients_SkipsConnectionsOutsideTheLoginTypeFilter()
        {
            WithClient((manager, client) =>
            {
                var received = new BlockingCollection<YKTMessageBag>();
                client.MessageBagReceived += (s, e) => received.Add(e.MessageBag);
                // The filter looks at the server-side connection's LoginType, so it is set there
                // and not on the client.
                manager.Accepted.LoginType = YKTLoginType.YKT;
                YKTMessageBag bag;
                manager.SendMessageToClients(PhoneBag("other"), new HashSet<YKTLoginType> { YKTLoginType.MelnoNex });
                // A 700 ms wait without any bag shows that the MelnoNex-only send skipped this YKT
                // connection.
                Assert.False(received.TryTake(out bag, 700));
                manager.SendMessageToClients(PhoneBag("mine"), new HashSet<YKTLoginType> { YKTLoginType.YKT });
                Assert.True(received.TryTake(out bag, 5000));
                // Index 1 is the device list, which tells the second bag from the first.
                Assert.Equal(new List<string> { "mine" }, bag.MessageData[1]);
            });
        }

        [Fact]
        public void ManagerClosingAConnection_DoesNotCloseItOverAndOver()
        {
            WithClient((manager, client) =>
            {
                int closed = 0;
                // Closed is counted on the server-side connection, the one the manager owns.
                manager.Accepted.Closed += (s, e) => Interlocked.Increment(ref closed);
                manager.Release();
                Assert.True(SpinWait.SpinUntil(() => closed > 0, 5000), "not closed");
                // The pause gives any repeated close time to happen before the count is checked.
                Thread.Sleep(500);
                // the Close of Release, then the manager's own Close of the closed connection: no more
                Assert.InRange(closed, 1, 2);
            });
        }

        /// <summary>
        /// 051's YKTClientHandler.GetObjectToChilds, MsgHandler_000D's job (a client asks for a container's
        /// children of some types): with a type filter it reads the container's Relation rows of those types.
        /// </summary>
        [Fact]
        public void ChildrenOfAContainer_WithATypeFilter_AreTheContainersChildrenOfThatType()
        {
            // Creates a factory-filled YKT database; the finally block closes DBHandler's
            // connection and then drops it.
            string db = DataStructureTests.FactoryDatabase("svc");
            try
            {
                var group = BaseObject.Create(ObjectType.Group);
                group.ID = 5; group.Name = "north";
                // The Group is given ID 5 so that the Relation row inserted next can point at it.
                Assert.True(DataStructureTests.Wait<bool>(done => group.Insert((ok, msg) => done(ok))));
                // Two children of Organize 1 are inserted: Group 5 and Door 8. The Door gives the
                // type filter something to leave out.
                using (var conn = new MySqlConnection(MariaDb.ConnectionString(db)))
                using (var cmd = new MySqlCommand("INSERT INTO Relation VALUES (@o, 1, 0, @g, 5, 0), (@o, 1, 0, @d, 8, 0)", conn))
                {
                    conn.Open();
                    cmd.Parameters.AddWithValue("@o", (int)ObjectType.Organize);
                    cmd.Parameters.AddWithValue("@g", (int)ObjectType.Group);
                    cmd.Parameters.AddWithValue("@d", (int)ObjectType.Door);
                    cmd.ExecuteNonQuery();
                }
                var r = DataStructureTests.Wait<Tuple<YKTResultCode, Dictionary<ObjectType, List<BaseObject>>>>(done =>
                    Selnetix.YKT.Handler.YKTClientHandler.GetObjectToChilds(new IdentityGUID(ObjectType.Organize, 1, 0), new HashSet<ObjectType> { ObjectType.Group },
                        (code, children) => done(Tuple.Create(code, children))));
                Assert.Equal(YKTResultCode.OK, r.Item1);
                // Only the filtered type may appear as a key, so the Door child must not.
                Assert.Equal(new[] { ObjectType.Group }, r.Item2.Keys.ToArray());
                Assert.Equal(new[] { "north" }, r.Item2[ObjectType.Group].Select(c => c.Name));
            }
            finally
            {
                // The handler's connection is closed before the database is dropped.
                Selnetix.YKT.DBManager.DBHandler.Single.DBService.Close();
                MariaDb.DropDatabase(db);
            }
        }
    }
}
