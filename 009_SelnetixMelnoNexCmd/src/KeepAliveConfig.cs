/*
 * Handles the ACTIVE keep-alive exchange, whose messages carry no data besides the NAME, TYPE and
 * SEQNO attributes. The Create methods build request and response documents with an empty root.
 * Write, reached through the base WriteConfig, puts the text NULL in the root. The ID pair is
 * 0x00000002 and 0x00010002.
 */
using Selnetix.Comm;
using System;
using System.Text;
using System.Xml.Linq;

namespace Selnetix.MelnoNex.Cmd
{
    /// <summary>
    /// 保活【0x00000002】命令和响应配置
    /// </summary>
    public class KeepAliveConfig : BaseDHCmdConfig
    {
        /// <summary>
        /// Set OrderNo before building a message; it is the only value here that changes from one
        /// keep-alive to the next.
        /// </summary>
        public KeepAliveConfig()
        {
        }

        /// <summary>
        /// 构造函数(加载数据)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="encoding"></param>
        /// <param name="rootName"></param>
        public KeepAliveConfig(byte[] buffer, System.Text.Encoding encoding, string rootName = "Config") : base(buffer, encoding, rootName)
        {

        }

        public override string Cmd
        {
            get { return "ACTIVE"; }
        }

        public override int ReqMsgID
        {
            get { return DHMessageID.DH_0x00000002; }
        }

        public override int RspMsgID
        {
            get { return DHMessageID.DH_0x00010002; }
        }

        /// <summary>
        /// 子类实现从xml中读取
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void Read(XElement xRoot)
        {
            try
            {
                var xData = xRoot.Value;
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
                // Assigning Value removes child nodes but not attributes, so the NAME, TYPE and
                // SEQNO set by WriteConfig just before this call are kept.
                xRoot.Value = "NULL";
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
            xDoc.Declaration = new XDeclaration("1.0", "gb2312", null);

            var xConfig = new XElement(RootName);
            xConfig.SetAttributeValue("NAME", Cmd);
            xConfig.SetAttributeValue("TYPE", RequstTag);
            xConfig.SetAttributeValue("SEQNO", OrderNo);

            // An empty string is used here instead of NULL, so the root is written with separate
            // open and close tags rather than as a self-closing tag.
            xConfig.Value = "";

            xDoc.Add(xConfig);
            // The declaration is added in front by hand, because XDocument.ToString() leaves it
            // out.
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

            // Same as the request apart from TYPE, which is RSP.
            xConfig.Value = "";

            xDoc.Add(xConfig);
            return xDoc.Declaration.ToString() + "\r\n" + xDoc.ToString() + "\r\n";
        }
    }
}
