using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Selnetix.DataStructure;
using Selnetix.F396.Protocol;
using Selnetix.F396.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>054's F396ServerHandler as DeviceServerManager joins it, with 076's analyzers (Selnetix.F396.Command.dll, loaded by 047), against a fake F396 on 127.0.0.1.</summary>
    [Collection("YKTServiceConfig")]
    public class F396Tests
    {
        /// <summary>Takes the one connection the handler makes, cuts its stream into frames (a 32-byte head whose first int is the body's length, then the JSON body) and answers each request through Answer.</summary>
        sealed class FakeF396 : IDisposable
        {
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            TcpClient client;
            public readonly BlockingCollection<JObject> Requests = new BlockingCollection<JObject>();
            public Func<JObject, string> Answer = request => null;

            public FakeF396() { listener.Start(); }
            public ushort Port => (ushort)((IPEndPoint)listener.LocalEndpoint).Port;

            public void Serve() => listener.AcceptTcpClientAsync().ContinueWith(t =>
            {
                client = t.Result;
                var s = client.GetStream();
                var r = new BinaryReader(s);
                try
                {
                    for (byte[] head; (head = r.ReadBytes(32)).Length == 32;)
                    {
                        var request = JObject.Parse(Encoding.UTF8.GetString(r.ReadBytes(BitConverter.ToInt32(head, 0))));
                        Requests.Add(request);
                        string reply = Answer(request);
                        if (reply == null) continue;
                        byte[] body = Encoding.UTF8.GetBytes(reply), frame = BitConverter.GetBytes(body.Length).Concat(new byte[28]).Concat(body).ToArray();
                        s.Write(frame, 0, frame.Length);
                    }
                }
                catch (IOException) { }
            });

            /// <summary>The first request the handler sent with this cmd.</summary>
            public JObject Received(string cmd)
            {
                JObject request;
                while (Requests.TryTake(out request, 5000))
                    if ((string)request["cmd"] == cmd) return request;
                throw new Xunit.Sdk.XunitException("the fake F396 received no " + cmd);
            }

            public void Dispose() { client?.Close(); listener.Stop(); }
        }

        /// <summary>Adds the F396 through DeviceServerManager.AddDevice, as the service does; the handler the manager made.</summary>
        static F396ServerHandler Join(F396Device device, FakeF396 fake)
        {
            LogicTests.Install("Selnetix.F396.Command");
            device.IP = "127.0.0.1";
            device.TcpListenPort = fake.Port;
            fake.Serve();
            var joined = new ManualResetEventSlim();
            bool ok = false;
            DeviceServerManager.Single.StopPingTime();
            DeviceServerManager.Single.AddDevice(device, r => { ok = r; joined.Set(); });
            Assert.True(joined.Wait(10000) && ok, "the handler did not connect to the fake F396");
            return DeviceServerManager.Single.GetServerHander<F396ServerHandler>(device.IP);
        }

        [Fact]
        public void GetDeviceInfo_CarriesItsCmd_AndTheReplyReachesTheCallback()
        {
            var device = new F396Device { Name = "F396" };
            using (var fake = new FakeF396())
            {
                var h = Join(device, fake);
                try
                {
                    fake.Answer = r => (string)r["cmd"] == "GetDeviceInfo" ? "{\"cmd\":\"GetDeviceInfo\",\"result_code\":0,\"result_data\":{\"name\":\"F396\",\"userCount\":5}}" : null;
                    var got = new BlockingCollection<Tuple<YKTResultCode, DevBaseInfoRecordF396>>();
                    h.MsgF396001Handler((code, info) => got.Add(Tuple.Create(code, info)));
                    fake.Received("GetDeviceInfo");
                    Tuple<YKTResultCode, DevBaseInfoRecordF396> r;
                    Assert.True(got.TryTake(out r, 5000), "no callback");
                    Assert.Equal(YKTResultCode.OK, r.Item1);
                    Assert.Equal(new object[] { "F396", 5 }, new object[] { r.Item2.Name, r.Item2.UserCount });
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        [Fact]
        public void SetUserInfo_CarriesThePersonItWasGiven()
        {
            var device = new F396Device { Name = "F396" };
            using (var fake = new FakeF396())
            {
                var h = Join(device, fake);
                try
                {
                    // The device takes the person: no result_data (054 reads any result_data as a refusal).
                    fake.Answer = r => (string)r["cmd"] == "SetUserInfo" ? "{\"cmd\":\"SetUserInfo\",\"result_code\":0}" : null;
                    var got = new BlockingCollection<YKTResultCode>();
                    h.MsgF396014Handler(new PersonnelRecordF396 { UserId = 7, Name = "Ann", Card = "12345678" }, got.Add);
                    var user = (JObject)Assert.Single((JArray)fake.Received("SetUserInfo")["data"]["users"]);
                    Assert.Equal(new[] { "7", "Ann", "12345678" }, new[] { (string)user["userId"], (string)user["name"], (string)user["card"] });
                    YKTResultCode code;
                    Assert.True(got.TryTake(out code, 5000), "no callback");
                    Assert.Equal(YKTResultCode.OK, code);
                }
                finally { DeviceServerManager.Single.DeleteDevice(device); }
            }
        }

        [Fact]
        public void GetLogData_UnansweredFourTimes_EndsWithTimeout_AndClearsBusy()
        {
            var device = new F396Device { Name = "F396" };
            using (var fake = new FakeF396())
            {
                var h = Join(device, fake);
                var dispatcher = TcpClientF396.AsyncProcessCommMethod; // 047 hands a timeout to the WPF dispatcher, which Mono lacks: a task stands in
                TcpClientF396.AsyncProcessCommMethod = (method, args) => System.Threading.Tasks.Task.Run(() => method.DynamicInvoke(args));
                try
                {
                    // The fake never answers GetLogData: the page and its 3 retries time out.
                    var got = new BlockingCollection<YKTResultCode>();
                    h.MsgF396006Handler(1, new GetLogDataRecord { BeginTime = DateTime.Today, EndTime = DateTime.Now }, (code, logs, done) => got.Add(code));
                    YKTResultCode c;
                    Assert.True(got.TryTake(out c, 40000), "no callback"); // the timeout check runs every 6 s
                    Assert.Equal(YKTResultCode.Timeout, c);
                    Assert.False(h.IsBusy);
                }
                finally { TcpClientF396.AsyncProcessCommMethod = dispatcher; DeviceServerManager.Single.DeleteDevice(device); }
            }
        }
    }
}
