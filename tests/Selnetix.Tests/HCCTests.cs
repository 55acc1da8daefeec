using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.FC8800.Struct;
using Selnetix.HCC;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// 033 HCC (住建委) jobs through HCCHanlder and its SOAP proxy, against a listener on 127.0.0.1
    /// that answers as the HCC web service would (document/literal, http://tempuri.org/).
    /// </summary>
    public class HCCTests : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        internal readonly string url;
        internal readonly List<string> requests = new List<string>();
        internal Func<string, string> answer; // web method -> inner XML of its response element, null for a SOAP fault

        public HCCTests()
        {
            // HttpListener needs a fixed port in its prefix. A TcpListener on port 0 finds a free
            // one and is stopped again so the HTTP listener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start(); int port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
            url = "http://127.0.0.1:" + port + "/InterFaceService.asmx";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Mono's HTTP client and listener complete on pool threads, which earlier tests' managers may hold.
            new Thread(() => { try { while (listener.IsListening) Serve(listener.GetContext()); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        void Serve(HttpListenerContext ctx)
        {
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            lock (requests) requests.Add(body);
            string method = ctx.Request.Headers["SOAPAction"].Trim('"').Replace("http://tempuri.org/", "");
            string inner = answer(method);
            // A SOAP 1.1 fault is sent with HTTP status 500; the fault body follows below.
            if (inner == null) ctx.Response.StatusCode = 500;
            byte[] reply = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + (inner == null ? "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>down</faultstring></soap:Fault>"
                : "<m:" + method + "Response xmlns:m=\"http://tempuri.org/\">" + inner + "</m:" + method + "Response>") + "</soap:Body></soap:Envelope>");
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.KeepAlive = false; // Mono's client and listener now and then stall on a kept-alive connection
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }

        public void Dispose() => listener.Close();

        /// <summary>
        /// Builds the schema followed by the DiffGram data, which is the form a DataSet result
        /// takes inside a SOAP response.
        /// </summary>
        static string Xml(DataSet ds)
        {
            var sw = new StringWriter();
            ds.WriteXmlSchema(sw);
            string schema = sw.ToString();
            sw = new StringWriter();
            ds.WriteXml(sw, XmlWriteMode.DiffGram);
            // The schema's XML declaration is cut off because the text is embedded inside the
            // response element.
            return schema.Substring(schema.IndexOf("?>") + 2) + sw;
        }

        static DataSet Table(params object[] row)
        {
            var table = new DataTable(HCCHanlder.TABLE_NAME);
            // DIRECTION, ATTEND_TYPE and VALID are int columns; all others are strings.
            foreach (string c in "ID ID_CARD CHECK_DATE DIRECTION ATTEND_TYPE SYS_PROJECTCODE VALID CJR CJDEPTID CJSJ XGR XGDEPTID XGSJ CheckCode".Split(' '))
                table.Columns.Add(c, c == "DIRECTION" || c == "ATTEND_TYPE" || c == "VALID" ? typeof(int) : typeof(string));
            // With no row, the result is an empty table, used as the structure reply.
            if (row.Length > 0) table.Rows.Add(row);
            var ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        HCCHanlder Handler()
        {
            var hcc = new HCCHanlder("user", "pwd", "S1", "name", url);
            hcc.IFS.Timeout = 20000;
            return hcc;
        }

        [Fact]
        public void Upload_FetchesTableStruct_AddsRecordRow_WithEncryptedLogin()
        {
            SystemSettingConfig.Single.HCCProjectCode = "P1";
            answer = m => m == "GetIServiceStruct" ? "<m:GetIServiceStructResult>" + Xml(Table()) + "</m:GetIServiceStructResult>"
                : "<m:AddDataResult>true</m:AddDataResult>";
            var hcc = Handler();

            DataSet ds = hcc.GetIServiceStruct();
            var record = new HCCKQRecord { ID_CARD = "110101199001011234", DIRECTION = AccessSignType.Out, ATTEND_TYPE = ATTEND_TYPE.FINGERPRINT,
                CHECK_DATE = new DateTime(2024, 5, 6, 7, 8, 9) };
            HCCKQRecord.ConvertToRows(ds.Tables[0], new List<HCCKQRecord> { record });

            Assert.True(hcc.AddData(ds));
            // The first request was GetIServiceStruct, so the upload is the second.
            string add = requests[1];
            // AccessSignType.Out is sent as 2, and CHECK_DATE carries milliseconds.
            foreach (string part in new[] { "<ID_CARD>110101199001011234</ID_CARD>", "<CHECK_DATE>2024-05-06 07:08:09.000</CHECK_DATE>",
                "<DIRECTION>2</DIRECTION>", "<ATTEND_TYPE>" + (int)ATTEND_TYPE.FINGERPRINT + "</ATTEND_TYPE>", "<SYS_PROJECTCODE>P1</SYS_PROJECTCODE>", "<serviceID>S1</serviceID>" })
                Assert.Contains(part, add);
            // The login name travels DES-encrypted. It is compared with the same library's output
            // rather than a fixed string.
            Assert.Contains("<userName>" + new Synergy.Common.DESCrypto().EncryptString("user") + "</userName>", add);
        }

        [Fact]
        public void PageQuery_ScopesToProjectCode_MapsRows_UnknownDirectionStaysIn()
        {
            // The quote checks that the project code is escaped when it is put into the query
            // condition.
            SystemSettingConfig.Single.HCCProjectCode = "P'1";
            Guid id = Guid.NewGuid();
            // The DIRECTION value 7 is one the test expects to come back as AccessSignType.IN.
            answer = m => "<m:PageQueryDataResult>" + Xml(Table(id.ToString(), "1101", "2024-05-06 07:08:09", 7, (int)ATTEND_TYPE.FINGERPRINT, "P'1", 1, "a", "b",
                "2024-05-06 07:08:10", "c", "d", "2024-05-06 07:08:11", "X")) + "</m:PageQueryDataResult><m:totalPage>1</m:totalPage>";

            DataSet ds = Handler().PageQueryData(new Selnetix.HCC.Struct.PageQueryDataStruct { pageIndex = 1, pageSize = 20, condition = " and ID_CARD = '1101'" });
            // The condition is prefixed with the project clause, with the quote doubled; the two
            // spaces come from the caller's condition starting with a space.
            Assert.Contains("<condition>SYS_PROJECTCODE = 'P''1'  and ID_CARD = '1101'</condition>", requests[0]);
            Assert.Contains("<tableName>KQ_DATA_2</tableName>", requests[0]);

            // the list goes to the client (message 0x3A) through Write/Read
            var ms = new MemoryStream();
            // The rows go through the same list serialisation the client message uses, so the
            // mapping is checked after a round trip.
            BaseParseUtility.WriteClassList<List<HCCKQRecord>, HCCKQRecord>(ms, HCCKQRecord.CreateRecordList(ds.Tables[0]));
            int pos = 0;
            HCCKQRecord r = BaseParseUtility.ReadClassList<List<HCCKQRecord>, HCCKQRecord>(ms.ToArray(), ref pos)[0];
            Assert.Equal(new object[] { id, "1101", new DateTime(2024, 5, 6, 7, 8, 9), AccessSignType.IN, ATTEND_TYPE.FINGERPRINT, "P'1", 1, "X" },
                new object[] { r.ID, r.ID_CARD, r.CHECK_DATE, r.DIRECTION, r.ATTEND_TYPE, r.SYS_PROJECTCODE, r.VALID, r.CheckCode });
        }

        [Fact]
        public void SoapFault_IsCaught_CallsReturnNullOrFalse()
        {
            answer = m => null;
            var hcc = Handler();
            // The fault is caught inside the handler: a query returns null and an upload returns
            // false instead of throwing.
            Assert.Null(hcc.GetIServiceStruct());
            Assert.False(hcc.AddData(Table()));
        }
    }
}
