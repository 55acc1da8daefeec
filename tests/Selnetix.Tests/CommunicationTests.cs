/*
 * Runs a small framed protocol over loopback TCP and a named pipe to check how requests pair with
 * replies, how order IDs are handed out, how timeouts are reported and how a bad frame is
 * rejected. EchoHead packs MsgID, OrderID and BodyLength as three integers, and EchoBag carries
 * its text as UTF-8. The two client classes plug that head into the library's TCP and pipe clients
 * by giving the 12-byte head length and by building a bag from each parsed head. Each TCP test
 * starts an echo server on a port found free, connects a client and waits for Opened before
 * sending. In finally it closes the client, then clears and stops the server.
 */
using System;
using System.IO;
using System.Linq;
using System.IO.Pipes;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Communication.Pipes;
using Selnetix.Communication.Sockets;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>Minimal protocol for the tests: head MsgID|OrderID|BodyLength (12 bytes), UTF-8 text body, 4-byte sum.</summary>
    public class EchoHead : MessageBagHead
    {
        public EchoHead(int msgID) : base(msgID) { }
        /// <summary>
        /// Body length is the third integer of the head, 8 bytes in, after MsgID and OrderID.
        /// </summary>
        public override int BodyLengthOffSet => 8;
        /// <summary>
        /// Reports every head as succeeded, since the echo protocol carries no status field.
        /// </summary>
        public override bool IsSucceeded => true;

        /// <summary>
        /// Field order here must match Parse: MsgID, OrderID, then BodyLength.
        /// </summary>
        public override byte[] ToBytes()
        {
            var ms = new MemoryStream();
            ms.WriteObject(MsgID);
            ms.WriteObject(OrderID);
            ms.WriteObject(BodyLength);
            return ms.ToArray();
        }

        /// <summary>
        /// Reads the three integers in the order ToBytes writes them; pos advances by each read, so
        /// the fields must be taken in this sequence.
        /// </summary>
        public static EchoHead Parse(byte[] b)
        {
            int pos = 0;
            var head = new EchoHead(b.ReadInt32(ref pos));
            head.OrderID = b.ReadInt32(ref pos);
            head.BodyLength = b.ReadInt32(ref pos);
            return head;
        }
    }

    public class EchoBag : MessageBag<EchoHead>
    {
        public EchoBag() { }
        public EchoBag(EchoHead head) : base(head) { }
        /// <summary>
        /// Text bags always use MsgID 1, the ID the echo server registers its handler for.
        /// </summary>
        public EchoBag(string text) : base(new EchoHead(1)) { Text = text; }
        public string Text { get; set; }
        public override byte[] BodyToBytes() => Encoding.UTF8.GetBytes(Text);
        /// <summary>
        /// Decodes the whole body as UTF-8, so the bag's text is exactly the bytes BodyToBytes
        /// produced.
        /// </summary>
        public override void ToBody(byte[] body) => Text = Encoding.UTF8.GetString(body);
    }

    public class EchoTcpClient : TcpClient<EchoHead, EchoBag>
    {
        protected EchoTcpClient(Socket socket) : base(socket) { }
        public EchoTcpClient(string ip, int port) : base(ip, port) { }
        /// <summary>
        /// The client reads this many bytes before calling ParseHead, so it must equal the 12 bytes
        /// EchoHead.ToBytes writes.
        /// </summary>
        public override int MsgHeadLength => 12;
        /// <summary>
        /// Set below the 300 ms request timeout used in the timeout test.
        /// </summary>
        public override int TimeoutCheckInterval => 200;
        protected override EchoHead ParseHead(byte[] data) => EchoHead.Parse(data);
        /// <summary>
        /// Builds the bag for a received head; EchoBag(head) leaves Text unset until ToBody decodes
        /// the body.
        /// </summary>
        protected override EchoBag MessageBagByMsgHead(EchoHead head) => new EchoBag(head);
    }

    public class EchoPipeClient : NamePipeClient<EchoHead, EchoBag>
    {
        protected EchoPipeClient(NamedPipeServerStream stream) : base(stream) { }
        public EchoPipeClient(string pipeName) : base(pipeName) { }
        public override int MsgHeadLength => 12;
        protected override EchoHead ParseHead(byte[] data) => EchoHead.Parse(data);
        protected override EchoBag MessageBagByMsgHead(EchoHead head) => new EchoBag(head);
    }

    /// <summary>032: TCP server/client and named pipe exchanging framed, checksummed message bags on this machine.</summary>
    public class CommunicationTests
    {
        /// <summary>
        /// Upper bound in milliseconds for every wait on an event or callback, so a broken link
        /// fails the test instead of hanging it.
        /// </summary>
        private const int Wait = 5000;

        /// <summary>
        /// Binding to port 0 lets the OS pick an unused loopback port; the listener is stopped so
        /// the test can then listen on that port itself.
        /// </summary>
        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Starts a server whose handler answers every request with "echo:" + text; requests it got go to received.</summary>
        private static TcpClientManager<EchoHead, EchoBag, EchoTcpClient, TcpServer<EchoHead, EchoBag, EchoTcpClient>> StartEchoServer(int port, Action<string> received)
        {
            var manager = new TcpClientManager<EchoHead, EchoBag, EchoTcpClient, TcpServer<EchoHead, EchoBag, EchoTcpClient>>();
            // Each accepted connection gets its own handler; only MsgID 1 is registered, so bags
            // with other IDs get no answer, which the timeout test relies on.
            manager.TcpClientConnected += (s, e) =>
            {
                var handler = new TcpServerComHandler<EchoHead, EchoBag>(e.TcpClient);
                handler.RegisterMessageBagHandler(1, (sender, bag) =>
                {
                    // Reports the text before replying; the reply reuses the request's OrderID so
                    // the client can pair it with its pending callback.
                    received(bag.Text);
                    ((Communicator<EchoHead, EchoBag>)sender).SendResponseMessageBag(new EchoBag("echo:" + bag.Text), bag.OrderID);
                });
            };
            // Fails the test with the server's error text if listening cannot start.
            Assert.True(manager.StartListen("127.0.0.1", port, out string err), err);
            return manager;
        }

        [Fact]
        public void TcpClient_RequestToTcpServer_GetsResponseCallbackWithSameOrder()
        {
            int port = FreePort();
            var manager = StartEchoServer(port, t => { });
            var client = new EchoTcpClient("127.0.0.1", port);
            try
            {
                var opened = new ManualResetEventSlim();
                client.Opened += (s, e) => opened.Set();
                client.Connect();
                // Sending only after Opened makes sure the link is up before the request goes out.
                Assert.True(opened.Wait(Wait), "client did not connect");

                var done = new ManualResetEventSlim();
                string reply = null;
                bool timedOut = true;
                // The first request on a fresh client is expected to get order ID 1; the callback
                // receives the reply bag and a timeout flag.
                int orderID = client.SendMessageBag(new EchoBag("hi"), (c, rsp, req, isTimeout, u) =>
                {
                    reply = rsp?.Text;
                    timedOut = isTimeout;
                    done.Set();
                }, 3000);

                Assert.True(done.Wait(Wait), "no response callback");
                Assert.False(timedOut);
                Assert.Equal("echo:hi", reply);
                Assert.Equal(1, orderID);
            }
            finally
            {
                client.Close();
                manager.ClearTcpClient();
                manager.StopListen(out _);
            }
        }

        [Fact]
        public void TcpClient_UseLittleOrderID_TwoRequestsGetOwnIDsAndBothResponses()
        {
            int port = FreePort();
            var manager = StartEchoServer(port, t => { });
            // With UseLittleOrderID the IDs are expected to run -1, -2 rather than counting up
            // from 1.
            var client = new EchoTcpClient("127.0.0.1", port) { UseLittleOrderID = true };
            try
            {
                var opened = new ManualResetEventSlim();
                client.Opened += (s, e) => opened.Set();
                client.Connect();
                Assert.True(opened.Wait(Wait), "client did not connect");

                var replies = new System.Collections.Concurrent.BlockingCollection<string>();
                int first = client.SendMessageBag(new EchoBag("a"), (c, rsp, req, isTimeout, u) => replies.Add(isTimeout ? "timeout" : rsp.Text), 3000);
                int second = client.SendMessageBag(new EchoBag("b"), (c, rsp, req, isTimeout, u) => replies.Add(isTimeout ? "timeout" : rsp.Text), 3000);

                Assert.Equal(new[] { -1, -2 }, new[] { first, second });
                Assert.True(replies.TryTake(out string r1, Wait), "no response callback");
                Assert.True(replies.TryTake(out string r2, Wait), "second response callback missing");
                // Replies are sorted before comparing because the two callbacks may arrive in
                // either order.
                Assert.Equal(new[] { "echo:a", "echo:b" }, new[] { r1, r2 }.OrderBy(r => r).ToArray());
            }
            finally
            {
                client.Close();
                manager.ClearTcpClient();
                manager.StopListen(out _);
            }
        }

        [Fact]
        public void TcpClient_RequestNobodyAnswers_CallsBackAsTimeout()
        {
            int port = FreePort();
            var manager = StartEchoServer(port, t => { });
            var client = new EchoTcpClient("127.0.0.1", port);
            try
            {
                var opened = new ManualResetEventSlim();
                client.Opened += (s, e) => opened.Set();
                client.Connect();
                Assert.True(opened.Wait(Wait), "client did not connect");

                var done = new ManualResetEventSlim();
                bool timedOut = false;
                // MsgID 2 has no handler on the server, so no reply comes back; the callback must
                // then report a timeout and hand back this same request bag.
                var unanswered = new EchoBag(new EchoHead(2)) { Text = "x", ShouldInvokeCallbackAtWorkThread = true };
                client.SendMessageBag(unanswered, (c, rsp, req, isTimeout, u) => { timedOut = isTimeout && req == unanswered; done.Set(); }, 300);

                Assert.True(done.Wait(Wait), "no timeout callback");
                Assert.True(timedOut);
            }
            finally
            {
                client.Close();
                manager.ClearTcpClient();
                manager.StopListen(out _);
            }
        }

        [Fact]
        public void TcpServer_DropsFrameWhoseSumDoesNotMatch_AndTakesTheNextGoodOne()
        {
            int port = FreePort();
            var got = new System.Collections.Concurrent.BlockingCollection<string>();
            var manager = StartEchoServer(port, got.Add);
            try
            {
                using (var raw = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    raw.Connect(IPAddress.Loopback, port);
                    // The head takes bytes 0 to 11, so index 12 is the first byte of the body.
                    byte[] bad = new EchoBag("bad").ToBytes();
                    bad[12] ^= 0x01; // body byte changed, checksum kept
                    raw.Send(bad);
                    // A quiet 500 ms is taken as proof that the bad frame was dropped rather than
                    // delivered.
                    Assert.False(got.TryTake(out _, 500), "corrupted frame was delivered");

                    // The good frame on the same socket must still be delivered, so dropping the
                    // bad one does not stall the connection.
                    raw.Send(new EchoBag("good").ToBytes());
                    Assert.True(got.TryTake(out string text, Wait), "good frame not delivered");
                    Assert.Equal("good", text);
                }
            }
            finally
            {
                manager.ClearTcpClient();
                manager.StopListen(out _);
            }
        }

        [Fact]
        public void TcpClient_ConnectToClosedPort_RaisesClosed()
        {
            // FreePort's listener is already stopped, so nothing accepts on this port and the
            // connect fails.
            var client = new EchoTcpClient("127.0.0.1", FreePort());
            try
            {
                var closed = new ManualResetEventSlim();
                client.Closed += (s, e) => closed.Set();
                client.Connect();
                // The failed connect shows up as the Closed event, not as an exception from
                // Connect.
                Assert.True(closed.Wait(Wait), "Closed not raised");
                Assert.False(client.IsOpen);
            }
            finally
            {
                client.Close();
            }
        }

        private class HeadlessTcpClient : EchoTcpClient
        {
            public HeadlessTcpClient(string ip, int port) : base(ip, port) { }
            public override int MsgHeadLength => 0; // the default: no packager is made
        }

        [Fact]
        public void TcpClient_WithNoHeadLength_CloseClosesTheLink()
        {
            // The listener never accepts, yet the OS still completes the TCP handshake, so Opened
            // fires.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var client = new HeadlessTcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                var opened = new ManualResetEventSlim();
                client.Opened += (s, e) => opened.Set();
                client.Connect();
                Assert.True(opened.Wait(Wait), "client did not connect");
                // Close must still shut the link even though this client has no packager.
                client.Close();
                Assert.False(client.IsOpen);
            }
            finally { listener.Stop(); }
        }

        [Fact]
        public void NamePipeClient_RequestToNamePipeServer_GetsResponse()
        {
            // A GUID in the name keeps repeated or parallel runs from colliding on one pipe.
            string pipeName = "selnetix_test_" + Guid.NewGuid().ToString("N");
            var server = new NamePipeServer<EchoHead, EchoBag, EchoPipeClient>(pipeName, 1);
            Assert.True(server.Start(out string err), err);
            EchoPipeClient accepted = null;
            // The accept callback sets up the server side: every received bag is echoed back with
            // its OrderID, whatever its MsgID.
            server.BeginAcceptNamePipeClient(ar =>
            {
                accepted = server.EndAcceptNamePipeClient(ar);
                accepted.MessageBagReceived += (s, e) =>
                    accepted.SendResponseMessageBag(new EchoBag("echo:" + e.MessageBag.Text), e.MessageBag.OrderID);
            }, null);

            var client = new EchoPipeClient(pipeName);
            try
            {
                var opened = new ManualResetEventSlim();
                client.Opened += (s, e) => opened.Set();
                client.Connect();
                Assert.True(opened.Wait(Wait), "pipe client did not connect");

                var done = new ManualResetEventSlim();
                string reply = null;
                client.SendMessageBag(new EchoBag("pipe"), (c, rsp, req, isTimeout, u) =>
                {
                    reply = isTimeout ? "timeout" : rsp.Text;
                    done.Set();
                }, 3000);

                Assert.True(done.Wait(Wait), "no response callback");
                Assert.Equal("echo:pipe", reply);
            }
            finally
            {
                client.Close();
                // accepted stays null if the server never finished accepting, hence the null
                // check.
                accepted?.Close();
            }
        }
    }
}
