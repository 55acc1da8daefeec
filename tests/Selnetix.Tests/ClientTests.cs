using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NPOI.HSSF.UserModel;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>052: the client's commands to the service and the export path of its dialogs (the parts that load without WPF).</summary>
    public class ClientTests
    {
        static ClientTests()
        {
            YKTCommunication.AsyncProcessCommMethod = (method, args) => method.DynamicInvoke(args);
        }

        /// <summary>
        /// Runs send with YKTCmdHelper connected to a service listening on 127.0.0.1 and returns the
        /// request it received. Only the request half: Excute's reply callback logs through
        /// LanguageManager, which needs WPF, so under Mono it cannot run.
        /// </summary>
        internal static YKTMessageBag RequestAtService(Action send)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            var server = new YKTCommunication(new ServerInfo("server", "127.0.0.1", port));
            YKTCommunication accepted = null;
            YKTMessageBag request = null;
            var received = new ManualResetEventSlim();
            server.ClientConnected += (s, e) =>
            {
                accepted = e.ClientCommunicator;
                accepted.MessageBagReceived += (s2, e2) => { request = e2.MessageBag; received.Set(); };
            };
            server.BeginListen();
            var client = new YKTCommunication(new ServerInfo("client", "127.0.0.1", port));
            try
            {
                var opened = new ManualResetEventSlim();
                client.BeginConnect(() => opened.Set());
                Assert.True(opened.Wait(5000), "client did not connect");
                YKTCmdHelper.Communication = client;
                send();
                Assert.True(received.Wait(5000), "no request at the service");
                return request;
            }
            finally
            {
                YKTCmdHelper.Communication = null;
                client.Close();
                accepted?.Close();
                server.EndListen();
            }
        }

        [Fact]
        public void CmdHelper_GetObject_SendsCommandWithIdentityToService()
        {
            var request = RequestAtService(() => YKTCmdHelper.Cmd0x0006(o => { }, new IdentityGUID(ObjectType.PrivilegeObject, 3)));
            Assert.Equal(YKTMessageID.YKT_0x00000006, request.Head.MsgID);
            Assert.Equal(new object[] { new IdentityGUID(ObjectType.PrivilegeObject, 3) }, request.MessageData);
        }

        /// <summary>The check UsbDogHelper runs every two hours (052 and 008): with no key present it refuses.</summary>
        [Fact]
        public void LicenceCheck_WithNoKeyPresent_Refuses()
        {
            Assert.False(USBDogTool.USBDog.CheckUsbDog());
        }

        /// <summary>F398 face terminal: a person read without a photo (savePhoto false) still becomes a personnel, with the default photo.</summary>
        [Fact]
        public void PersonnelRecordF398_CreatePersonnel_WithNoPhoto_KeepsDefaultPhotoBuffer()
        {
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.Personnel, typeof(Personnel));
            var personnel = new PersonnelRecordF398 { ID = "7", Name = "张三" }.CreatePersonnel();
            Assert.Equal("7", personnel.FaceID);
            Assert.Equal(new byte[1], personnel.HeadPortraitBuff);
        }

        [Fact]
        public void ExportDTtoExcel_AsTheExportDialogsCallIt_WritesTitleHeaderAndRowsThatNPOIReadsBack()
        {
            var table = new DataTable();
            table.Columns.Add("姓名");
            table.Columns.Add("次数", typeof(int));
            table.Rows.Add("张三", 3);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            try
            {
                NPOIHelper.ExportDTtoExcel(table, "人员出行记录", file);
                using (var fs = File.OpenRead(file))
                {
                    var sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                    Assert.Equal("人员出行记录", sheet.GetRow(0).GetCell(0).StringCellValue);
                    Assert.Equal("次数", sheet.GetRow(1).GetCell(1).StringCellValue);
                    Assert.Equal("张三", sheet.GetRow(2).GetCell(0).StringCellValue);
                    Assert.Equal(3, sheet.GetRow(2).GetCell(1).NumericCellValue);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
