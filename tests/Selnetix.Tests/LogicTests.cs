/*
 * Copies device command-set assemblies beside the program and exercises three paths. The DK401
 * manager dials a TcpListener on loopback that plays the device; the test checks the exact
 * set-time bytes on the wire and decodes a time reply written back. Six protocol managers must
 * each answer null when nothing listens on the port. U20C bags are encoded and decoded by MsgID,
 * and an unknown MsgID produces nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using Selnetix.Mellatro.Logic;
using Selnetix.Mellatro.Protocol;
using Selnetix.U20C.Protocol;
using Selnetix.U20C.Struct;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>070 DK401 connection manager against a device simulated on 127.0.0.1; 067 U20C command set, found by MsgID through MsgParserManagerU20C.</summary>
    public class LogicTests
    {
        /// <summary>Writes a file beside the program once and whole: tests run in parallel and the parser managers read these files once.</summary>
        static void Place(string target, Action<string> write)
        {
            // A file already there, left by another test or an earlier run, is kept as is.
            if (File.Exists(target)) return;
            // The unique temporary name keeps concurrent writers from sharing one file.
            string temp = target + Guid.NewGuid().ToString("N");
            write(temp);
            // The move publishes the whole file at once; if another test moved its copy in first,
            // Move throws IOException and this copy is deleted.
            try { File.Move(temp, target); } catch (IOException) { File.Delete(temp); }
        }

        /// <summary>Puts a command set's dll in PathHelper.AppPath, where the parser managers load it from.</summary>
        internal static void Install(string assembly) =>
            Place(Path.Combine(Directory.CreateDirectory(PathHelper.AppPath).FullName, assembly + ".dll"), t => File.Copy(System.Reflection.Assembly.Load(assembly).Location, t));

        /// <summary>The 401 command set; the Config/MessageConfig.xml that names it ships with 029 (copied beside the tests).</summary>
        internal static void Install401() => Install("Selnetix.Mellatro.Command");

        [Fact]
        public void DK401_ManagerConnectsToDevice_SendsTimeAndDecodesDeviceReply()
        {
            Install401();
            var time = new Selnetix.Mellatro.Struct.DateTimeInfo { DTime = new DateTime(2024, 5, 6, 7, 8, 9) };
            // A factory rather than a single bag, so the expected bytes and the bag actually sent
            // come from separate but identical bags.
            Func<MessageBag401> setTime = () => { var b = new MessageBag401(0x11); b.MessageData.Add(time); return b; };
            byte[] expected = setTime().ToBytes();

            // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            ServerComHandlerDK401 handler = null;
            MessageBag401 reply = null;
            var connected = new ManualResetEventSlim();
            var received = new ManualResetEventSlim();
            try
            {
                // Both the accept and the handler callback must finish within 5 s.
                var accept = device.AcceptTcpClientAsync();
                ServerManagerDK401.Single.GetServerComHandler("127.0.0.1", ((IPEndPoint)device.LocalEndpoint).Port, h => { handler = h; connected.Set(); });
                Assert.True(accept.Wait(5000) && connected.Wait(5000), "manager did not connect");
                Assert.Equal("127.0.0.1", handler.IP);
                // This subscription is in place before anything is sent.
                handler.Client.MessageBagReceived += (s, e) => { reply = e.MessageBag; received.Set(); };
                handler.SendMessageBag(setTime());

                using (var sim = accept.Result)
                {
                    var stream = sim.GetStream();
                    // With a timeout, a short frame makes the read throw instead of blocking the
                    // test forever.
                    stream.ReadTimeout = 5000;
                    // Exactly expected.Length bytes are read, so the comparison checks both the
                    // content and the length.
                    byte[] frame = new BinaryReader(stream).ReadBytes(expected.Length);
                    Assert.Equal(expected, frame);

                    // The device answers with time reply 0x18 carrying the same body.
                    var answer = ProtocolTests.Sealed(new byte[] { MessageHead401.RND_HEAD, frame[1], frame[2], 0x18 }, frame.Skip(4).Take(frame.Length - 6));
                    stream.Write(answer, 0, answer.Length);
                    Assert.True(received.Wait(5000), "no message decoded");
                }
                // reply was set on the receiving thread, before received was signalled.
                Assert.Equal(0x18, reply.Head.MsgID);
                Assert.Equivalent(time, Assert.Single(reply.MessageData), strict: true);
            }
            finally
            {
                // Closing by IP keeps the singleton from holding the connection into other tests.
                ServerManagerDK401.Single.CloseComHandler("127.0.0.1");
                device.Stop();
            }
        }

        [Fact]
        public void ConnectionManagers_AnswerNullWhenTheDeviceRefusesTheConnect()
        {
            int port = CommunicationTests.FreePort();
            // One completion source per manager; TrySetResult ignores a second callback instead of
            // throwing.
            var got = Enumerable.Range(0, 6).Select(i => new System.Threading.Tasks.TaskCompletionSource<object>()).ToArray();
            Selnetix.BM.Protocol.ServerManagerBM.Single.GetServerComHandler("127.0.0.3", port, h => got[0].TrySetResult(h));
            ServerManagerDK401.Single.GetServerComHandler("127.0.0.3", port, h => got[1].TrySetResult(h));
            ServerManagerU20C.Single.GetServerComHandler("127.0.0.3", port, h => got[2].TrySetResult(h));
            Selnetix.FC8864.Protocol.ServerManagerFC8864.Single.GetServerComHandler("127.0.0.3", port, h => got[3].TrySetResult(h));
            Selnetix.F396.Protocol.ServerManagerF396.Single.GetServerComHandler("127.0.0.3", port, h => got[4].TrySetResult(h));
            Selnetix.S7.Protocol.ServerManagerS7.Single.GetServerComHandler("127.0.0.3", port, h => got[5].TrySetResult(h));
            // Every manager must call back within 5 s, and each must pass null instead of a
            // handler.
            Assert.All(got, t => { Assert.True(t.Task.Wait(5000), "a caller never heard back"); Assert.Null(t.Task.Result); });
        }

        [Fact]
        public void U20C_SetParamsRequestBody_ReadsBackThroughParamsReply()
        {
            Install("Selnetix.U20C.Command");
            var sent = new U20CParamInfo { Number = 2, WG = WiegandType.Wiegand34Byte4, Output = OutputType.DESC, Format = CardFormat.SN };
            var request = new MessageBagU20C(0x31);
            request.MessageData.Add(new byte[] { 9, 8, 7, 6 });
            request.MessageData.Add(sent);
            byte[] body = request.BodyToBytes();
            // The first four bytes are the raw array as given, followed by the param info's
            // leading bytes; only the first seven bytes are compared.
            Assert.Equal(new byte[] { 9, 8, 7, 6, 2, 0x11, 1 }, body.Take(7));

            var reply = new MessageBagU20C(0x32);
            // The reply body starts at the param info, so the four leading request bytes are
            // skipped; the result is compared by its Write output, not by object equality.
            reply.ToBody(body.Skip(4).ToArray());
            Assert.Equal(sent.Write(), Assert.IsType<U20CParamInfo>(Assert.Single(reply.MessageData)).Write());
        }

        /// <summary>The card number the reader reports (054 reads MessageData[0] as a uint).</summary>
        [Fact]
        public void U20C_CardReadReply_DecodesCardNumber()
        {
            Install("Selnetix.U20C.Command");
            var reply = new MessageBagU20C(0x63);
            // BitConverter uses this machine's byte order, so the decoder must read the uint in
            // the same order.
            reply.ToBody(BitConverter.GetBytes(123456u));
            Assert.Equal(123456u, Assert.Single(reply.MessageData));
        }

        [Fact]
        public void U20C_UnknownMsgID_SendsNoBody_AndDecodesNothing()
        {
            Install("Selnetix.U20C.Command");
            // MsgID 0x7E has no entry in the command set: sending writes no body, and receiving
            // decodes nothing, without throwing.
            var request = new MessageBagU20C(0x7E);
            request.MessageData.Add(new byte[] { 1, 2 });
            Assert.Empty(request.BodyToBytes());

            var reply = new MessageBagU20C(0x7E);
            reply.ToBody(new byte[] { 1, 2, 3, 4 });
            Assert.Empty(reply.MessageData);
        }
    }
}
