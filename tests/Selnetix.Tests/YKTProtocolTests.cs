/*
 * Tests message framing and the TCP link with a test command whose analyzer is added to the
 * manager by hand. The static constructor puts that analyzer into the manager's private dictionary
 * and makes AsyncProcessCommMethod run methods at once on the caller's thread, before any test
 * runs. NewBag builds a bag in the test command's body layout. One test connects a client to a
 * listener on loopback whose handler answers each request; the others cover a changed body byte, a
 * command with no analyzer, sending on a link never opened, and listening on a taken port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>Body of the test command: a string then an int.</summary>
    public class YKTTestAnalyze : IMsgAnalyze
    {
        public const int ID = 0x7E010001;
        public int MsgID => ID;
        public MsgType MsgType => MsgType.Request;
        /// <summary>
        /// Writes a string then an int; the casts throw if data does not hold those types in that
        /// order.
        /// </summary>
        public void ToBytes(Stream stream, List<object> data) { stream.WriteObject((string)data[0]); stream.WriteObject((int)data[1]); }
        /// <summary>
        /// Reads back in the same order ToBytes writes, each read moving offSet past what it
        /// consumed, so the two methods must change together.
        /// </summary>
        public void ToBody(List<object> data, byte[] body, ref int offSet) { data.Add(body.ReadString(ref offSet)); data.Add(body.ReadInt32(ref offSet)); }
    }

    /// <summary>040: YKT message bag framing and YKTCommunication between a listener and a client on 127.0.0.1.</summary>
    public class YKTProtocolTests
    {
        /// <summary>
        /// Milliseconds a test waits for a connect or reply callback before failing.
        /// </summary>
        private const int Wait = 5000;

        static YKTProtocolTests()
        {
            // The manager only loads analyzers from Selnetix.YKT.Cmd.dll beside the program; register the test command.
            var dic = (Dictionary<int, IMsgAnalyze>)typeof(YKTMsgAnalyzeManager)
                .GetField("m_lbMessageBagParserDic", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(YKTMsgAnalyzeManager.SingleInstance);
            // The indexer overwrites rather than throws if the ID is already present, so a second
            // run of this code is harmless.
            dic[YKTTestAnalyze.ID] = new YKTTestAnalyze();
            // DynamicInvoke runs the method before returning, so callbacks passed this way are no
            // longer queued to the pool.
            YKTCommunication.AsyncProcessCommMethod = (method, args) => method.DynamicInvoke(args);
        }

        private static YKTMessageBag NewBag(string text, int number)
        {
            var bag = new YKTMessageBag(YKTTestAnalyze.ID);
            bag.MessageData.Add(text);
            bag.MessageData.Add(number);
            return bag;
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port; stopping the listener releases it so the
            // test can bind it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void MessageBag_ToBytesThenParse_KeepsHeadAndBody_AndRefusesWrongCheckCode()
        {
            var bag = NewBag("card", 42);
            bag.Head.OrderID = 7;
            bag.Head.MsgOrder = 3;
            byte[] bytes = bag.ToBytes();

            var parsed = YKTMessageBag.ParseMessageBag(bytes);
            Assert.NotNull(parsed);
            Assert.Equal(YKTTestAnalyze.ID, parsed.Head.MsgID);
            Assert.Equal(7, parsed.Head.OrderID);
            Assert.Equal(3, parsed.Head.MsgOrder);
            Assert.Equal(YKTResultCode.OK, parsed.Head.ResultCode);
            // The body length in the head counts only the body, excluding both the head and the
            // trailing check code.
            Assert.Equal(bytes.Length - YKTMessageHead.MSG_HEAD_LENGTH - YKTMessageHead.CHECK_CODE_LENGTH, parsed.Head.BodyLength);
            Assert.Equal(new List<object> { "card", 42 }, parsed.MessageData);

            // The body starts right after the head, so this flips the lowest bit of the first body
            // byte.
            bytes[YKTMessageHead.MSG_HEAD_LENGTH] ^= 0x01; // a body byte changed, check code kept
            // A check code mismatch gives null rather than an exception.
            Assert.Null(YKTMessageBag.ParseMessageBag(bytes));
        }

        [Fact]
        public void MessageBag_ForCommandWithoutAnalyzer_IsMarkedMsgError()
        {
            // No analyzer is registered for this ID.
            var bag = new YKTMessageBag(YKTTestAnalyze.ID + 1);
            bag.MessageData.Add("x");
            // ToBytes marks the head with MsgError instead of throwing; the bytes themselves are
            // not used.
            bag.ToBytes();
            Assert.Equal(YKTResultCode.MsgError, bag.Head.ResultCode);
        }

        [Fact]
        public void Communication_ConnectsToListener_AndHandsReplyToRequestCallback()
        {
            int port = FreePort();
            var server = new YKTCommunication(new ServerInfo("server", "127.0.0.1", port));
            YKTCommunication accepted = null;
            server.ClientConnected += (s, e) =>
            {
                accepted = e.ClientCommunicator;
                accepted.MessageBagReceived += (s2, e2) =>
                {
                    var request = e2.MessageBag;
                    // The reply repeats the request's OrderID, which is how the client ties it to
                    // its pending callback.
                    accepted.SendResponseMessageBag(NewBag("re:" + request.MessageData[0], (int)request.MessageData[1] + 1), request.Head.OrderID);
                };
            };
            server.BeginListen();
            var client = new YKTCommunication(new ServerInfo("client", "127.0.0.1", port));
            try
            {
                var opened = new ManualResetEventSlim();
                client.BeginConnect(() => opened.Set());
                Assert.True(opened.Wait(Wait), "client did not connect");
                // A fresh connection is open but not logged in.
                Assert.Equal(CommunicationState.UnLogin, client.State);

                var done = new ManualResetEventSlim();
                YKTMessageBag reply = null;
                int orderID = client.SendMessageBag(NewBag("hi", 1), (c, rnd, rst) => { reply = rnd; done.Set(); }, null, 3000);

                Assert.True(done.Wait(Wait), "no reply callback");
                // The reply reaches the callback under the same order ID that SendMessageBag
                // returned.
                Assert.Equal(orderID, reply.Head.OrderID);
                Assert.Equal(new List<object> { "re:hi", 2 }, reply.MessageData);
            }
            finally
            {
                // The client, the accepted side and the listener are all closed even when an
                // assertion failed.
                client.Close();
                accepted?.Close();
                server.EndListen();
            }
        }

        [Fact]
        public void Communication_SendOnClosedLink_CallsBackAtOnceWithConnectionNotOpen()
        {
            var comm = new YKTCommunication(new ServerInfo("client", "127.0.0.1", FreePort()));
            YKTMessageBag reply = null;
            // Nothing was connected, so the send returns 0 and the callback has already run by the
            // time it returns, carrying ConnectionNotOpen.
            Assert.Equal(0, comm.SendMessageBag(NewBag("x", 0), (c, rnd, rst) => reply = rnd));
            Assert.Equal(YKTResultCode.ConnectionNotOpen, reply.Head.ResultCode);
        }

        [Fact]
        public void Communication_ListenOnPortInUse_RaisesErrored()
        {
            // A listener holds the port, so the second bind must fail.
            var busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            try
            {
                var server = new YKTCommunication(new ServerInfo("server", "127.0.0.1", ((IPEndPoint)busy.LocalEndpoint).Port));
                CommunicationErrorEventArgs error = null;
                server.Errored += (s, e) => error = e;
                server.BeginListen();
                // Errored has already fired by the time BeginListen returns, so no wait is needed.
                Assert.NotNull(error);
            }
            finally
            {
                busy.Stop();
            }
        }
    }
}
