/*
 * Runs MelnoNex platform requests end to end over loopback. WithPlatform picks a free port and
 * points MelnoNexConfig at it. It registers one accepted password, starts DHClientManager.Single
 * listening and connects a DHCommunication client whose every received bag goes into a blocking
 * queue. Each test logs in with MsgID 1 before other requests, sends bags built by Bag and waits
 * for the reply ID it names (request plus 0x10000). Tests that need data seed a MariaDB database
 * first, and the finally blocks close the service's connection and drop that database.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MySql.Data.MySqlClient;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.MelnoNex.Handler;
using Selnetix.MelnoNex.Protocol;
using Xunit;
using YktDB = Selnetix.YKT.DBManager;

namespace Selnetix.Tests
{
    /// <summary>
    /// 003's MelnoNex (DH platform) handler over a loopback socket: DHClientManager listens on
    /// MelnoNexConfig's port, gives each connection a DHClientHandler, and that hands each bag to the
    /// processor it found by MsgID through reflection; the replies come back on the same connection.
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class MelnoNexHandlerTests
    {
        /// <summary>
        /// The only key placed in UserInfoDic, so a login carrying it is accepted and any other
        /// string is refused.
        /// </summary>
        const string Password = "5f933566e6a228758725650790720349";

        /// <summary>Runs body with a platform client connected to the manager; send(bag, replyID) returns the reply with that ID, or null when three tries got none.</summary>
        internal static void WithPlatform(Action<Func<DHMessageBag, int, DHMessageBag>> body)
        {
            // Binding port 0 lets the system pick an unused port, which is read back and released
            // so the manager can listen on it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            MelnoNexConfig.Single.ListenPort = port;
            // Replaces the whole dictionary, so keys left by earlier tests are gone.
            MelnoNexConfig.Single.UserInfoDic = new Dictionary<string, DHPasswordInfo> { { Password, new DHPasswordInfo() } };
            // Runs the client's asynchronous dispatch as a direct invoke on the calling thread; it
            // is reset to null in finally because the field is static and shared with later tests.
            DHCommunication.AsyncProcessCommMethod = (m, a) => m.DynamicInvoke(a);
            var replies = new BlockingCollection<DHMessageBag>();
            var client = new DHCommunication(new ServerInfo("127.0.0.1", port)) { ShouldFireMessageBagReceivedOnMainThread = null };
            // Queues every bag regardless of ID; send filters by ID and drops the rest.
            client.MessageBagReceived += (s, e) => replies.Add(e.MessageBag);
            var manager = DHClientManager.Single;
            try
            {
                manager.StartListen();
                var connected = new ManualResetEventSlim();
                // connected.Set is the connect callback; the test fails after 5000 ms without it.
                client.BeginConnect(connected.Set);
                Assert.True(connected.Wait(5000), "not connected");
                body((bag, replyID) =>
                {
                    // the listener hands the connection to its handler as it starts reading it: a first bag may go unseen
                    for (int i = 0; i < 3; i++)
                    {
                        // Each try resends the whole bag. TryTake waits up to 700 ms per bag, and
                        // the loop keeps reading while bags arrive. With no reply at all, three
                        // tries take about 2.1 s.
                        client.SendMessageBag(bag);
                        DHMessageBag reply;
                        while (replies.TryTake(out reply, 700))
                            if (reply.Head.MsgID == replyID) return reply;
                    }
                    // A null here is what the refused-login test expects for the door list.
                    return null;
                });
            }
            finally
            {
                // Close the client before stopping the listener so the manager's handler sees the
                // connection end first.
                client.Close();
                manager.StopListen();
                DHCommunication.AsyncProcessCommMethod = null;
            }
        }

        /// <summary>
        /// Items are added to MessageData in argument order, which is the order the processor reads
        /// them.
        /// </summary>
        static DHMessageBag Bag(int msgID, params object[] data)
        {
            var bag = new DHMessageBag(msgID);
            bag.MessageData.AddRange(data);
            return bag;
        }

        [Fact]
        public void LoggedInPlatform_GetsTheDoorListFromTheDatabase()
        {
            string db = DataStructureTests.ServiceDatabase("dh");
            // Taken before try so finally can close its DB service even when seeding fails.
            var dbHandler = YktDB.DBHandler.Single;
            try
            {
                // Row 5 has type 101 and row 6 has type 102. Only the type-101 row may appear in
                // the reply.
                using (var conn = new MySqlConnection(MariaDb.ConnectionString(db)))
                using (var cmd = new MySqlCommand("INSERT INTO Door (ID, TypeID, ServiceID, Name) VALUES (5, 101, 0, @door), (6, 102, 0, 'panel')", conn))
                {
                    conn.Open();
                    cmd.Parameters.AddWithValue("@door", "东门");
                    cmd.ExecuteNonQuery();
                }

                WithPlatform(send =>
                {
                    // The login reply carries exactly one item: 0 for accepted.
                    Assert.Equal(0, Assert.Single(send(Bag(1, Password), 0x10001).MessageData));
                    // The door list reply carries a single dictionary item.
                    var doors = (Dictionary<string, string>)Assert.Single(send(Bag(3), 0x10003).MessageData);
                    // type ID then ID as the key; the device row (102) is not a door
                    Assert.Equal(new Dictionary<string, string> { { "1015", "东门" } }, doors);
                });
            }
            finally
            {
                dbHandler.DBService.Close();
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void WrongPassword_IsRefused_AndTheConnectionGetsNoDoorList()
        {
            WithPlatform(send =>
            {
                // A refused login is answered with 1.
                Assert.Equal(1, Assert.Single(send(Bag(1, "wrong"), 0x10001).MessageData));
                // Without a login, the door list request gets no 0x10003 reply within the three
                // tries.
                Assert.Null(send(Bag(3), 0x10003));
            });
        }

        [Fact]
        public void DoorCall_ByDeviceIP_WithNoDoorOnThatChannel_IsAnsweredDoorNotFound()
        {
            string db = DataStructureTests.ServiceDatabase("dhcall");
            var dbHandler = YktDB.DBHandler.Single;
            try
            {
                // Lets InstanceCreator build these object types when the managers load rows of
                // them.
                BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.BH804, typeof(BH804));
                BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.BHCommDoor, typeof(BHCommDoor));
                var device = new BH804 { ID = 41, Name = "BH804", IP = "192.168.5.41" };
                var door = new BHCommDoor { ID = 42, Name = "door 2", Parent = device.Identity, Tag = 2 };
                device.Childs.Add(door.Identity);
                // Wait blocks until the insert callback reports. The device goes in first, then
                // the door it lists as a child.
                Assert.True(DataStructureTests.Wait<bool>(done => device.Insert((ok, msg) => done(ok))));
                Assert.True(DataStructureTests.Wait<bool>(done => door.Insert((ok, msg) => done(ok))));
                // Loads the inserted objects into the instance managers, where the handler looks
                // devices up by IP.
                Assert.True(DataStructureTests.Wait<bool>(done => BaseObjectManager.InitInstanceManagers((ok, err) => done(ok))));

                WithPlatform(send =>
                {
                    Assert.Equal(0, Assert.Single(send(Bag(1, Password), 0x10001).MessageData));
                    // the device's only door (tag 2) is channel 1; channel 3 finds no door, and the last item 1 says so
                    var reply = send(Bag(4, "", "192.168.5.41", "3"), 0x10004);
                    Assert.NotNull(reply);
                    // Index 3 of the reply holds the result.
                    Assert.Equal(1, reply.MessageData[3]);
                });
            }
            finally
            {
                dbHandler.DBService.Close();
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void DoorCommand_ByDeviceIP_CallsTheDoorOnThatChannel_AndIsAnswered()
        {
            string db = DataStructureTests.ServiceDatabase("dhcmd");
            var dbHandler = YktDB.DBHandler.Single;
            // CallObjectAction is static, so the previous value is kept and restored in finally.
            var callObject = MJNetDevice.CallObjectAction;
            var called = new BlockingCollection<IdentityGUID>();
            try
            {
                BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.BH804, typeof(BH804));
                BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.BHCommDoor, typeof(BHCommDoor));
                var device = new BH804 { ID = 51, Name = "BH804", IP = "192.168.5.51" };
                var door = new BHCommDoor { ID = 52, Name = "door 2", Parent = device.Identity, Tag = 2 };
                device.Childs.Add(door.Identity);
                Assert.True(DataStructureTests.Wait<bool>(done => device.Insert((ok, msg) => done(ok))));
                Assert.True(DataStructureTests.Wait<bool>(done => door.Insert((ok, msg) => done(ok))));
                Assert.True(DataStructureTests.Wait<bool>(done => BaseObjectManager.InitInstanceManagers((ok, err) => done(ok))));
                // the device's open-door path, as 054's DeviceServerManager sets it
                MJNetDevice.CallObjectAction = (d, doorIdentity, done) => { called.Add(doorIdentity); done(true); };

                WithPlatform(send =>
                {
                    Assert.Equal(0, Assert.Single(send(Bag(1, Password), 0x10001).MessageData));
                    // channel 1 is the door with tag 2; command 1 with no delay runs at the timer's first tick, and the last item 0 says the call was made
                    var reply = send(Bag(5, "", "192.168.5.51", "1", "1", "0"), 0x10005);
                    Assert.NotNull(reply);
                    Assert.Equal(0, reply.MessageData[3]);
                    IdentityGUID doorCalled;
                    // The call arrives on the timer, so the test waits up to 1000 ms for it.
                    Assert.True(called.TryTake(out doorCalled, 1000));
                    Assert.Equal(door.Identity, doorCalled);
                });
            }
            finally
            {
                MJNetDevice.CallObjectAction = callObject;
                dbHandler.DBService.Close();
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void DoorCommand_WithATagThatIsNoDoorID_IsAnsweredDoorNotFound()
        {
            WithPlatform(send =>
            {
                Assert.Equal(0, Assert.Single(send(Bag(1, Password), 0x10001).MessageData));
                // "door" is no type and ID; the last item 1 says no door was found
                var reply = send(Bag(5, "door", "", "1", "1", "0"), 0x10005);
                Assert.NotNull(reply);
                Assert.Equal(1, reply.MessageData[3]);
            });
        }
    }
}
