using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>Device handlers (054).</summary>
    public class DeviceServiceTests
    {
        [Fact]
        public void F390CardEnrollData_BuiltByGetCard_DecodesBackToCardNo()
        {
            byte[] data = F370_390_Util.getCard("4294967295"); // what F372/F392 upload as BACKUP_CARD
            Assert.Equal(40, data.Length);
            Assert.Equal("4294967295", new F390ServerHandler(new F390CommDevice()).showCardorPasswd(data));
        }

        [Fact]
        public void F390CardEnrollData_WithNonNumericText_DecodesToEmpty()
        {
            byte[] data = F370_390_Util.getCard("12AB"); // a card entry of an imported file whose text is no number
            Assert.Equal("", new F390ServerHandler(new F390CommDevice()).showCardorPasswd(data));
        }

        [Fact]
        public void F398RequestAfterTheKeyIsSet_SendsTheNewKey()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start(); int port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string deviceKey = "abc"; // a terminal as shipped: setDeviceKey changes the key every other call must carry
            new Thread(() =>
            {
                try
                {
                    while (listener.IsListening)
                    {
                        var ctx = listener.GetContext();
                        var form = new NameValueCollection(ctx.Request.QueryString);
                        foreach (string pair in new StreamReader(ctx.Request.InputStream).ReadToEnd().Split('&'))
                            if (pair.Contains("=")) form.Add(Uri.UnescapeDataString(pair.Split('=')[0]), Uri.UnescapeDataString(pair.Split('=')[1]));
                        int status = 103; // KeyVerificationFailed
                        if (ctx.Request.Url.AbsolutePath == "/setDeviceKey" && form["oldKey"] == deviceKey) { deviceKey = form["newKey"]; status = 0; }
                        else if (form["key"] == deviceKey) status = 0;
                        byte[] reply = Encoding.UTF8.GetBytes("{\"Msg\":\"\",\"Status\":" + status + ",\"Data\":{\"ts\":\"1577836800\"}}");
                        ctx.Response.KeepAlive = false;
                        ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            try
            {
                var handler = new F398ServerHandler(new F398CommDevice { IP = "127.0.0.1", TcpListenPort = (ushort)port });
                var set = new TaskCompletionSource<YKTResultCode>();
                handler.Msg0x00000001Handler("abc", "k2", code => set.TrySetResult(code));
                Assert.True(set.Task.Wait(20000));
                Assert.Equal(YKTResultCode.OK, set.Task.Result);

                var time = new TaskCompletionSource<YKTResultCode>();
                handler.Msg0x00000005Handler((code, dTime) => time.TrySetResult(code));
                Assert.True(time.Task.Wait(20000));
                Assert.Equal(YKTResultCode.OK, time.Task.Result);
            }
            finally { listener.Close(); }
        }

        [Fact]
        public void F398TimeQueryThatFailsOnTheNetwork_ClearsBusy()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start(); int port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop(); // nothing listens: the request fails
            var handler = new F398ServerHandler(new F398CommDevice { IP = "127.0.0.1", TcpListenPort = (ushort)port });
            var time = new TaskCompletionSource<YKTResultCode>();
            handler.Msg0x00000005Handler((code, dTime) => time.TrySetResult(code));
            Assert.True(time.Task.Wait(20000));
            Assert.Equal(YKTResultCode.RequestError, time.Task.Result);
            Assert.False(handler.IsBusy); // else the heartbeat never pings again
        }
    }
}
