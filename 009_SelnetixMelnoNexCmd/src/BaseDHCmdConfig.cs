/*
 * Shared base for the command message classes. It maps the root element's NAME, TYPE and SEQNO
 * attributes to Cmd, MsgType and OrderNo and leaves the message body to each subclass. On reading,
 * ReadConfig checks the three attributes, stores the sequence number and direction, then calls the
 * subclass Read. On writing, WriteConfig clears the root, sets the attributes and calls the
 * subclass Write. Subclasses also supply their message IDs and build whole documents through
 * CreateRequestXml and CreateResponseXml.
 */
using Selnetix.Comm;
using System;
using System.Xml.Linq;

namespace Selnetix.MelnoNex.Cmd
{
    /// <summary>
    /// 抽象类 大华命令基类
    /// </summary>
    public abstract class BaseDHCmdConfig : BaseXmlConfig
    {
        /// <summary>
        /// These are the values of the TYPE attribute; ReadConfig treats only REQ as a request.
        /// </summary>
        public const string RequstTag = "REQ";
        public const string ResponseTag = "RSP";

        /// <summary>
        /// 命令
        /// </summary>
        public abstract string Cmd { get; }

        /// <summary>
        /// 命令消息ID号
        /// </summary>
        public abstract int ReqMsgID { get; }

        /// <summary>
        /// 返回消息ID号
        /// </summary>
        public abstract int RspMsgID { get; }

        /// <summary>
        /// 子类实现从xml中读取
        /// </summary>
        /// <param name="xRoot"></param>
        protected abstract void Read(XElement xRoot);

        /// <summary>
        /// 子类实现写入xml配置
        /// </summary>
        /// <param name="xRoot"></param>
        protected abstract void Write(XElement xRoot);

        /// <summary>
        /// 创建请求xml 子类实现
        /// </summary>
        /// <returns></returns>
        public abstract string CreateRequestXml();

        /// <summary>
        /// 创建响应xml 子类实现
        /// </summary>
        /// <returns></returns>
        public abstract string CreateResponseXml();

        /// <summary>
        /// Does no loading; the buffer overload below passes buffer, encoding and root name
        /// straight to the base class.
        /// </summary>
        public BaseDHCmdConfig()
        {
        }

        /// <summary>
        /// 构造函数(加载数据)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="encoding"></param>
        /// <param name="rootName"></param>
        public BaseDHCmdConfig(byte[] buffer, System.Text.Encoding encoding, string rootName = "Config") : base(buffer, encoding, rootName)
        {
        }

        /// <summary>
        /// 命令类型
        /// </summary>
        public MsgType MsgType { get; set; }

        /// <summary>
        /// 命令顺序号
        /// </summary>
        public int OrderNo { get; set; }

        /// <summary>
        /// 处理结果
        /// </summary>
        public int Result { get; set; }





        /// <summary>
        /// 读取xml数据
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                int seqNo;
                // All three attributes must be present and SEQNO must parse as an int. Otherwise
                // nothing is set, Read is not called and nothing is logged. NAME is only checked
                // for presence and is not compared with Cmd.
                if ((xRoot != null) && (xRoot.Attribute("NAME") != null) && (xRoot.Attribute("NAME").Value != null) &&
                    (xRoot.Attribute("TYPE") != null) && (xRoot.Attribute("TYPE").Value != null) &&
                    (xRoot.Attribute("SEQNO") != null) && (xRoot.Attribute("SEQNO").Value != null) && (Int32.TryParse(xRoot.Attribute("SEQNO").Value, out seqNo)))
                {
                    OrderNo = seqNo;
                    // Any TYPE other than REQ, whether RSP or an unknown value, becomes Response.
                    // For example, TYPE="REQ" with SEQNO="12" gives Request and OrderNo 12.
                    MsgType = (xRoot.Attribute("TYPE").Value == RequstTag) ? MsgType.Request : MsgType.Response;
                    // OrderNo and MsgType are set before Read, so a subclass already has them
                    // while it reads the body.
                    Read(xRoot);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("解析大华命令配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 写入到XML
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // RemoveAll drops both attributes and child nodes, so a root written before starts
                // empty and nothing is duplicated.
                xRoot.RemoveAll();

                xRoot.SetAttributeValue("NAME", Cmd);
                // TYPE is set to RSP here whatever MsgType holds.
                xRoot.SetAttributeValue("TYPE", ResponseTag);
                xRoot.SetAttributeValue("SEQNO", OrderNo);

                // The body is added after the attributes. An exception that escapes Write is
                // logged here and leaves the root partly filled.
                Write(xRoot);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("写入大华命令配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

    }
}
