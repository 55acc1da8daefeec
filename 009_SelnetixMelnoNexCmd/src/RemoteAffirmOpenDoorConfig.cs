/*
 * Handles the OPENDOOR remote-confirm exchange: the request names a door by DoorNo, DoorIP and
 * ChannelNo, and the response repeats these with a Result code. Read fills DoorTag, DoorIP,
 * ChannelNo and Result from those child elements. Write adds nothing, so a root written through
 * the base WriteConfig holds only the attributes. The ID pair is 0x00000004 and 0x00010004.
 */
using Selnetix.Comm;
using System;
using System.Text;
using System.Xml.Linq;

namespace Selnetix.MelnoNex.Cmd
{
    /// <summary>
    ///远程确认开门【0x00000004】命令和响应配置
    /// </summary>
    public class RemoteAffirmOpenDoorConfig : BaseDHCmdConfig
    {
        /// <summary>
        /// ChannelNo and Result start at 0, and the strings start as null until they are set or
        /// read.
        /// </summary>
        public RemoteAffirmOpenDoorConfig()
        {
        }

        /// <summary>
        /// 构造函数(加载数据)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="encoding"></param>
        /// <param name="rootName"></param>
        public RemoteAffirmOpenDoorConfig(byte[] buffer, System.Text.Encoding encoding, string rootName = "Config") : base(buffer, encoding, rootName)
        {

        }

        public override string Cmd
        {
            get { return "OPENDOOR"; }
        }

        public override int ReqMsgID
        {
            get { return DHMessageID.DH_0x00000004; }
        }

        public override int RspMsgID
        {
            get { return DHMessageID.DH_0x00010004; }
        }

        /// <summary>
        /// 门编号
        /// </summary>
        public string DoorTag { get; set; }

        /// <summary>
        /// 门所在ip
        /// </summary>
        public string DoorIP { get; set; }

        /// <summary>
        /// 门通道编号
        /// </summary>
        public int ChannelNo { get; set; }

        /// <summary>
        /// 子类实现从xml中读取
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void Read(XElement xRoot)
        {
            try
            {
                // DoorTag is filled from the DoorNo element; the property name and the element
                // name differ.
                var xDoorNo = xRoot.Element("DoorNo");
                var xDoorIP = xRoot.Element("DoorIP");
                var xChannelNo = xRoot.Element("ChannelNo");
                var xResult = xRoot.Element("Result");
                // Each element is optional; a missing one leaves its property unchanged.
                if (xDoorNo != null)
                {
                    DoorTag = xDoorNo.Value;
                }
                if (xDoorIP != null)
                {
                    DoorIP = xDoorIP.Value;
                }
                if (xChannelNo != null)
                {
                    // int.Parse throws on text such as an empty string or A1. The catch then logs
                    // and stops, so Result, which is read after this, is not set even when it is
                    // present.
                    ChannelNo = int.Parse(xChannelNo.Value);
                }
                if (xResult != null)
                {
                    Result = int.Parse(xResult.Value);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("解析门列表配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 子类实现写入xml配置
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void Write(XElement xRoot)
        {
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

            // A null DoorTag or DoorIP gives an empty element, because null content is ignored.
            // ChannelNo is always written, as 0 when unset.
            var xDoorNo = new XElement("DoorNo", DoorTag);
            var xDoorIP = new XElement("DoorIP", DoorIP);
            var xChannelNo = new XElement("ChannelNo", ChannelNo);

            xConfig.Add(xDoorNo);
            xConfig.Add(xDoorIP);
            xConfig.Add(xChannelNo);

            xDoc.Add(xConfig);
            // XDocument.ToString() leaves out the declaration, so it is added in front, with a
            // CRLF after each part.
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

            // The response repeats the door fields and adds Result, so a parsed request can be
            // answered by setting Result and calling this.
            var xDoorNo = new XElement("DoorNo", DoorTag);
            var xDoorIP = new XElement("DoorIP", DoorIP);
            var xChannelNo = new XElement("ChannelNo", ChannelNo);
            var xResult = new XElement("Result", Result);

            xConfig.Add(xDoorNo);
            xConfig.Add(xDoorIP);
            xConfig.Add(xChannelNo);
            xConfig.Add(xResult);

            xDoc.Add(xConfig);
            return xDoc.Declaration.ToString() + "\r\n" + xDoc.ToString() + "\r\n";
        }
    }
}
