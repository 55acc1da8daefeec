/*
 * Builds and parses the AUTH handshake message: the request carries a password in a PWD element
 * and the response carries a Result code. The base ReadConfig checks the NAME, TYPE and SEQNO
 * attributes and sets OrderNo and MsgType, then calls Read here to fill Password and Result. Both
 * Create methods return the XML declaration followed by the document as text. The ID pair is
 * 0x00000001 for the request and 0x00010001 for the response.
 */
using Selnetix.Comm;
using System;
using System.Text;
using System.Xml.Linq;

namespace Selnetix.MelnoNex.Cmd
{
    /// <summary>
    /// 握手【0x00000001】命令和响应配置
    /// </summary>
    public class AuthConfig: BaseDHCmdConfig
    {
        /// <summary>
        /// Does no loading; set OrderNo and Password before calling CreateRequestXml.
        /// </summary>
        public AuthConfig()
        {
        }

        /// <summary>
        /// 构造函数(加载数据)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="encoding"></param>
        /// <param name="rootName"></param>
        public AuthConfig(byte[] buffer, System.Text.Encoding encoding, string rootName = "Config") : base(buffer, encoding, rootName)
        {

        }

        public override string Cmd
        {
            get { return "AUTH"; }
        }

        public override int ReqMsgID
        {
            get { return DHMessageID.DH_0x00000001; }
        }

        public override int RspMsgID
        {
            get { return DHMessageID.DH_0x00010001; }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 子类实现从xml中读取
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void Read(XElement xRoot)
        {
            try
            {
                // Both elements are optional, since a request built here has only PWD and a
                // response only Result; a missing one leaves its property unchanged.
                var xPwd = xRoot.Element("PWD");
                var xResult = xRoot.Element("Result");
                if (xPwd != null)
                {
                    Password = xPwd.Value;
                }
                if (xResult != null)
                {
                    // int.Parse throws on text such as "OK" or a number beyond int range; the
                    // catch below logs it and Result keeps its previous value.
                    Result = int.Parse(xResult.Value);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("解析密码认证配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 子类实现写入xml配置
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void Write(XElement xRoot)
        {
            try
            {
                // Only Result goes into the element; the password is sent only by
                // CreateRequestXml.
                var xResult = new XElement("Result", Result);
                xRoot.Add(xResult);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("写入大华密码认证配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 创建请求xml 子类实现
        /// </summary>
        /// <returns></returns>
        public override string CreateRequestXml()
        {
            XDocument xDoc = new XDocument();
            // The encoding named in the declaration is just text in the output; the returned
            // string is a .NET string, and its bytes depend on how the caller encodes it.
            xDoc.Declaration = new XDeclaration("1.0", "gb2312", null);

            var xConfig = new XElement(RootName);
            xConfig.SetAttributeValue("NAME", Cmd);
            xConfig.SetAttributeValue("TYPE", RequstTag);
            xConfig.SetAttributeValue("SEQNO", OrderNo);

            // A null Password gives an empty <PWD /> element, because LINQ to XML ignores null
            // content.
            var xPassword = new XElement("PWD", Password);

            xConfig.Add(xPassword);

            xDoc.Add(xConfig);
            // XDocument.ToString() leaves the declaration out, so it is added in front by hand.
            // With root name Config, OrderNo 7 and Password abc, the result is the declaration,
            // CRLF, then <Config NAME="AUTH" TYPE="REQ" SEQNO="7"> holding <PWD>abc</PWD>, then
            // CRLF.
            return xDoc.Declaration.ToString() + "\r\n" + xDoc.ToString() + "\r\n";
        }

        /// <summary>
        /// 创建响应xml 子类实现
        /// </summary>
        /// <returns></returns>
        public override string CreateResponseXml()
        {
            XDocument xDoc = new XDocument();
            xDoc.Declaration = new XDeclaration("1.0", "gb2312", null);

            var xConfig = new XElement(RootName);
            xConfig.SetAttributeValue("NAME", Cmd);
            xConfig.SetAttributeValue("TYPE", ResponseTag);
            xConfig.SetAttributeValue("SEQNO", OrderNo);

            // Result is 0 unless it was set or read.
            var xResult = new XElement("Result", Result);

            xConfig.Add(xResult);

            xDoc.Add(xConfig);
            return xDoc.Declaration.ToString() + "\r\n" + xDoc.ToString() + "\r\n";
        }
    }
}
